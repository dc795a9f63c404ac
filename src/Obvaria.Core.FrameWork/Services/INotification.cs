/*
 * Declares creating notifications, reading a user's notifications (unread only, or filtered by an
 * optional read flag), and marking one or all of them as read, with MessageResult outcomes.
 */
using Obvaria.Core.FrameWork.Models;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Obvaria.Core.FrameWork.Services
{
    public interface INotification
    {
        Task<MessageResult> Create(Notification notification);
        Task<IEnumerable<Notification>> GetUnreadAsync(int? iUsuario);
        Task<IEnumerable<Notification>> GetNotifications(int iUsuario, bool? leido);
        Task<MessageResult> MarkAsRead(int iNotificacion);
        Task<MessageResult> MarkAllAsRead(int? iUsuario);
    }
}
