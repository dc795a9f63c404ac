/*
 * Declares an asynchronous inventory query for one id between two dates given as strings.
 */
using Obvaria.Core.FrameWork.Models;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Obvaria.Core.FrameWork.Services
{
    public interface IInventory
    {
        Task<List<Inventory>> ObtenerInventario(long Id, string FechaDesde, string FechaHasta);
    }
}
