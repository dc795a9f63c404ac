/*
 * Declares top-product rankings between two date strings, either across a given array of
 * pharmacies or for one pharmacy id.
 */
using Obvaria.Core.FrameWork.Models;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Obvaria.Core.FrameWork.Services
{
    public interface IProductReview
    {
        Task<List<Producto>> TopProductosAdminFarmacias(Pharmacy[] Pharmacy, string FechaDesde, string FechaHasta);
        Task<List<Producto>> TopProductosPorFarmacia(long IdPharmacy, string FechaDesde, string FechaHasta);
    }      
        
    }
