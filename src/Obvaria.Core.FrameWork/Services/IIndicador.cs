/*
 * Declares asynchronous indicator queries: all indicators, those of one pharmacy, a pharmacy
 * review set, and product statistics for one pharmacy grouped by day, week or month.
 */
using Obvaria.Core.FrameWork.Models;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Obvaria.Core.FrameWork.Services
{
    public interface IIndicador
    {
        Task<List<Indicador>> GetAll();
        Task<List<Indicador>> GetAllByPharmacy(long IdPharmacy);
        Task<List<Indicador>> GetIndicadorPharmacyReview(long IdPharmacy);
        Task<List<DayIndicator>> GetProductEstadisticByDay(long IdPharmacy);
        Task<List<WeekIndicator>> GetProductEstadisticByWeek(long IdPharmacy);
        Task<List<MonthIndicator>> GetProductEstadisticByMonth(long IdPharmacy);

    }
}
