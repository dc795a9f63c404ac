/*
 * Mirrors ICadena for Corporacion: lookup by id, full listing, and add, update and delete, with
 * the writes returning a MessageResult.
 */
using Obvaria.Core.FrameWork.Models;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Obvaria.Core.FrameWork.Services
{
    public interface ICorporacion
    {
        Task<Corporacion> ObtenerPorId(long IdCorporacion);
        Task<List<Corporacion>> ObtenerCorporaciones();
        Task<MessageResult> Add(Corporacion corporacion);
        Task<MessageResult> Update(Corporacion corporacion);
        Task<MessageResult> Delete(long Id);
    }
}
