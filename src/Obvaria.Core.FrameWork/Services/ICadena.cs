/*
 * Declares async lookup by id, full listing, and add, update and delete for Cadena; the writes
 * return a MessageResult, not the record.
 */
using Obvaria.Core.FrameWork.Models;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Obvaria.Core.FrameWork.Services
{
    public interface ICadena
    {
        Task<Cadena> ObtenerPorId(long IdCadena);
        Task<List<Cadena>> ObtenerCadenas();
        Task<MessageResult> Add(Cadena cadena);
        Task<MessageResult> Update(Cadena cadena);
        Task<MessageResult> Delete(long Id);
    }
}
