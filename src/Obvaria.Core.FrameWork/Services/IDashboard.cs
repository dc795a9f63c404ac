/*
 * Declares four parameterless admin dashboard reads: a widget summary, recent orders, the top five
 * products and recent pharmacies.
 */
using Obvaria.Core.FrameWork.Models;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Obvaria.Core.FrameWork.Services
{
    public interface IDashboard
    {
        Task<DashboardWidgetDto> GetWidgetsAdmin();
        Task<List<RecentOrderDto>> GetRecentOrders();
        Task<List<TopProductDto>> GetTop5Products();
        Task<List<RecentPharmacyDto>> GetRecentPharmacies();
    }
}
