/*
 * Declares one async Compras query by id, with both range dates passed as strings, not DateTime.
 */
using Obvaria.Core.FrameWork.Models;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Obvaria.Core.FrameWork.Services
{
    public interface ICompra
    {

        Task<List<Compras>> ObtenerCompras(long Id, string FechaDesde, string FechaHasta);
    }
}
