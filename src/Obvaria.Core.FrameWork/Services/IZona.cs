/*
 * Declares asynchronous zone management: lookup by id, full listing, and add, update and delete
 * calls returning MessageResult.
 */
using Obvaria.Core.FrameWork.Models;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Obvaria.Core.FrameWork.Services
{
    public interface IZona
    {
        Task<Zone> ObtenerPorId(long IdZona);
        Task<List<Zone>> ObtenerZonas();
        Task<MessageResult> Add(Zone zona);
        Task<MessageResult> Update(Zone zona);
        Task<MessageResult> Delete(long Id);
    }
}
