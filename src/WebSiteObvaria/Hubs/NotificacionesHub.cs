/*
 * A SignalR hub that adds each authenticated connection to the "GrupoDelivery" group when it
 * connects, so server code can broadcast to signed-in users. Anonymous connections stay open but
 * outside the group.
 */
using System.Threading.Tasks;
using Microsoft.AspNetCore.SignalR;

namespace WebSiteObvaria.Hubs
{
    public class NotificacionesHub : Hub
    {
        public override async Task OnConnectedAsync()
        {
            if (Context.User?.Identity?.IsAuthenticated == true)
            {
                await Groups.AddToGroupAsync(Context.ConnectionId, "GrupoDelivery");
            }
            await base.OnConnectedAsync();
        }
    }
}
