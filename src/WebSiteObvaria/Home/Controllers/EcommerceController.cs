/*
 * Serves an ecommerce dashboard: a page of indicators, a partial view of top reviewed products,
 * and three JSON chart feeds of product statistics by day, week and month. Each action reads the
 * pharmacy id from the current user's "IFARMACIA" claim. Index and the top-products action choose
 * pharmacy-scoped or global queries through the session helper. The chart feeds pass 0 when the
 * claim is missing, empty or "0". Each chart feed pairs a per-period statistics list from the
 * indicator store with the top products from the review store, matched by the product GTIN as a
 * string. It emits one point per product per period, plus a share-of-total summary entry per
 * product.
 */
using Helpers;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Logging;
using Obvaria.Core.FrameWork.Enum;
using Obvaria.Core.FrameWork.Helpers;
using Obvaria.Core.FrameWork.Models;
using Obvaria.Core.FrameWork.Services;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Security.Claims;
using System.Threading.Tasks;
using WebSiteObvaria.Base.Controllers;

namespace WebSiteObvaria.Home.Controllers
{
    /// <summary>
    /// MVC controller on BaseController; every collaborator is injected through the constructor,
    /// and the actions share no state beyond these services.
    /// </summary>
    public class EcommerceController : BaseController
    {
        private readonly ILogger _logger;
        private readonly IPharmacy _pharmacyRepository;
        private readonly IReview _reviewStore;
        private readonly IIndicador _indicadorStore;
        /// <summary>
        /// Gives access to the current request's user, whose claims supply the pharmacy id in every
        /// action.
        /// </summary>
        private readonly IHttpContextAccessor _httpContextAccessor;
        /// <summary>
        /// Decides whether the user is a pharmacy user, which picks the scoped or global query in
        /// Index and OnGetTopProductsReview.
        /// </summary>
        private readonly SessionHelper _sessionHelper;

        public EcommerceController(ILogger<EcommerceController> logger,
            IPharmacy pharmacyRepository, IHttpContextAccessor httpContextAccessor, IReview reviewRepository, IIndicador indicadorRepository, SessionHelper sessionHelper)
        {
            _logger = logger;
            _pharmacyRepository = pharmacyRepository;
            _reviewStore = reviewRepository;
            _indicadorStore = indicadorRepository;
            _httpContextAccessor = httpContextAccessor;
            _sessionHelper = sessionHelper;
        }
        /// <summary>
        /// Renders the dashboard with indicators for the user's pharmacy or for all pharmacies, and
        /// sets ViewBag.IsUserFarmacia so the view knows which case it received.
        /// </summary>
        public async Task<IActionResult> Index()
        {
            var indicadores = new List<Indicador>();
            var IsFarmacia = _sessionHelper.IsUserFarmacia();

            if (IsFarmacia)
            {
                // For pharmacy users the IFARMACIA claim must exist and hold a number; a null or
                // non-numeric value makes long.Parse throw and the request fails.
                long idFarmacia = long.Parse(_httpContextAccessor.HttpContext.User?
                      .Claims
                      .Where(x => x.Type == "IFARMACIA")
                      .FirstOrDefault()?.Value);
                indicadores = await _indicadorStore.GetAllByPharmacy(idFarmacia);
            }
            else
            {
                indicadores = await _indicadorStore.GetAll();
            }

            ViewBag.IsUserFarmacia = IsFarmacia;
            return View(indicadores);
        }

        [ProducesResponseType(200)]
        [ProducesResponseType(500)]
        public async Task<IActionResult> OnGetTopProductsReview()
        {
            // Any exception is logged as a warning with only its message, then thrown again so the
            // request still fails.
            try
            {
                var _response = new List<Product>();
                var IsFarmacia = _sessionHelper.IsUserFarmacia();
                if (IsFarmacia)
                {
                    long idFarmacia = long.Parse(_httpContextAccessor.HttpContext.User?
                        .Claims
                        .Where(x => x.Type == "IFARMACIA")
                        .FirstOrDefault()?.Value);
                    _response = await _reviewStore.GetTopProductReviewByPharmacy(idFarmacia).ConfigureAwait(false);
                }
                else
                {
                    _response = await _reviewStore.GetTopProductReview().ConfigureAwait(false);
                }
                // PartialView renders the _TopProductReview markup without a layout, so the result
                // can be placed inside another page.
                return PartialView("_TopProductReview", _response);
            }
            catch (Exception ex)
            {
                _logger.LogWarning("Method: {0}, Message: {1}", nameof(OnGetTopProductsReview), ex.Message);
                throw ex;
            }
        }
        /// <summary>
        /// Builds the daily chart for the current month: one point per day per top product, plus
        /// each product's share of all reviews.
        /// </summary>
        public async Task<IActionResult> GetProductEstadisticByDay()
        {
            var idFarmacia = _httpContextAccessor.HttpContext.User?.Claims.Where(x => x.Type == "IFARMACIA").FirstOrDefault()?.Value;
            long IdPharmacy = 0;
            // Here a missing, empty or "0" claim does not throw; the id stays 0 and is passed to
            // both stores as is, while a non-numeric value still makes long.Parse throw.
            if (!String.IsNullOrEmpty(idFarmacia) && idFarmacia != "0")
            {
                IdPharmacy = long.Parse(idFarmacia);
            }

            // Daily rows are matched below by day of month and GTIN; the products come from the
            // review store ranked for the Day frequency.
            List<DayIndicator> _response = await _indicadorStore.GetProductEstadisticByDay(IdPharmacy).ConfigureAwait(false);
            var products = await _reviewStore.GetTopProductSocialFeedByPharmacy(IdPharmacy, EnumTypeFrecuency.Day).ConfigureAwait(false);
            var indicator = new GraphicIndicator
            {
                Indicators = new List<Indicador>(),
                Sumary = new List<Indicador>()
            };
            // The total covers every returned product, so the summary shares add up to about 100.
            // If the total is 0, the share is 0 instead of a division. With reviews 30 and 10,
            // the shares are 75.00 and 25.00.
            var sumTotal = products.Sum(x => x.ProductReview);
            foreach (var product in products)
            {
                // Labels is rebuilt for every product, and every product yields the same labels,
                // so the list left after the loop lines up with each product's run of points; with
                // no products, Labels is never set.
                indicator.Labels = new List<string>();
                int index = 1;
                // Runs from the 1st to today's day of month, so on the 3rd it makes points for
                // days 1, 2 and 3; a day with no matching row gets value and percent 0.
                while (index <= DateTime.Now.Day)
                {
                    var model = _response.Where(x => x.Day == index && x.Type == product.GTIN.ToString()).FirstOrDefault();
                    // Label is the day number, the Spanish name of the current month and the
                    // current year.
                    string label = index.ToString() + " " + DateTime.Now.ToString("MMMM", CultureInfo.CreateSpecificCulture("es")) + " " + DateTime.Now.Year.ToString();
                    indicator.Labels.Add(label);
                    Indicador i = new Indicador
                    {
                        Id = index,
                        Frecuencia = product.GTIN.ToString(),
                        Name = label,
                        Porcentaje = model == null ? 0 : model.Percent,
                        Valor = model == null ? 0 : model.Value
                    };
                    // Points of all products go into one flat list and are told apart by
                    // Frecuencia, which holds the GTIN.
                    indicator.Indicators.Add(i);
                    index++;
                }
                var valor = product.ProductReview;
                var porcentaje = sumTotal == 0 ? 0 : Math.Round((decimal.Parse(valor.ToString()) / sumTotal) * 100, 2);
                // Every summary entry uses Id 2; Frecuencia carries the GTIN so the client can
                // pair it with that product's points.
                indicator.Sumary.Add(new Indicador
                {
                    Id = 2,
                    Frecuencia = product.GTIN.ToString(),
                    Name = product.Description,
                    Porcentaje = porcentaje,
                    Valor = valor
                });
            }
            return Json(indicator);
        }
        /// <summary>
        /// Builds the weekly chart from the week containing the date three months back up to the
        /// current week, with the same summary as the daily feed.
        /// </summary>
        public async Task<IActionResult> GetProductEstadisticByWeek()
        {
            var idFarmacia = _httpContextAccessor.HttpContext.User?.Claims.Where(x => x.Type == "IFARMACIA").FirstOrDefault()?.Value;
            long IdPharmacy = 0;
            if (!String.IsNullOrEmpty(idFarmacia) && idFarmacia != "0")
            {
                IdPharmacy = long.Parse(idFarmacia);
            }

            List<WeekIndicator> _response = await _indicadorStore.GetProductEstadisticByWeek(IdPharmacy).ConfigureAwait(false);
            var products = await _reviewStore.GetTopProductSocialFeedByPharmacy(IdPharmacy, EnumTypeFrecuency.Week).ConfigureAwait(false);
            var indicator = new GraphicIndicator
            {
                Indicators = new List<Indicador>()
            };
            var date = Util.FirstDateOfWeek(DateTime.Now.AddMonths(-3));
            // Whole weeks from that week's start to now, plus one. With 95 days, 95 / 7 + 1 = 14,
            // and the loop below runs index 0 to 14 inclusive, giving 15 points per product.
            var totalweek = (DateTime.Now - date.Date).Days / 7 + 1;
            indicator.Sumary = new List<Indicador>();
            var sumTotal = products.Sum(x => x.ProductReview);
            foreach (var product in products)
            {
                // Starts at the week number of the date three months back, using the current UI
                // culture's calendar with weeks starting Monday and week 1 being the one that
                // holds January 1.
                int week = CultureInfo.CurrentUICulture.Calendar.GetWeekOfYear(DateTime.Now.AddMonths(-3), CalendarWeekRule.FirstDay, DayOfWeek.Monday);

                // date is reset for each product so that every product walks the same weeks.
                date = Util.FirstDateOfWeek(DateTime.Now.AddMonths(-3));
                indicator.Labels = new List<string>();
                for (var index = 0; index <= totalweek; index++)
                {
                    var monthDate = date.Month;
                    var yearDate = date.Year;

                    DateTime FirstDateOfWeek = Util.FirstDateOfWeek(date);

                    // Label shows the week's first day, that day plus six, and the first day's
                    // month and year; starting on the 28th of a 31-day month, it reads "28-3"
                    // followed by that month.
                    string label = ($"{FirstDateOfWeek.Day.ToString()}-{FirstDateOfWeek.AddDays(6).Day.ToString()} {FirstDateOfWeek.ToString("MMMM", CultureInfo.CreateSpecificCulture("es"))} {FirstDateOfWeek.Year.ToString()}");
                    indicator.Labels.Add(label);
                    // Rows are matched on week number and GTIN only; the year is not compared.
                    var model = _response.Where(x => x.Week == week && x.Type == product.GTIN.ToString()).FirstOrDefault();
                    var dataIndicator = new Indicador()
                    {
                        Id = index,
                        Frecuencia = product.GTIN.ToString(),
                        Name = label,
                        Porcentaje = model == null ? 0 : model.Percent,
                        Valor = model == null ? 0 : model.Value
                    };
                    date = date.AddDays(7);
                    // The next week's number is read from its date, so after the new year it
                    // starts again from that year's numbering.
                    week = CultureInfo.CurrentUICulture.Calendar.GetWeekOfYear(date, CalendarWeekRule.FirstDay, DayOfWeek.Monday);
                    indicator.Indicators.Add(dataIndicator);
                }

                var valor = product.ProductReview;
                var porcentaje = sumTotal == 0 ? 0 : Math.Round((decimal.Parse(valor.ToString()) / sumTotal) * 100, 2);
                indicator.Sumary.Add(new Indicador
                {
                    Id = 2,
                    Frecuencia = product.GTIN.ToString(),
                    Name = product.Description,
                    Porcentaje = porcentaje,
                    Valor = valor
                });
            }
            return Json(indicator);
        }
        /// <summary>
        /// Builds the monthly chart for the current month and the three before it, with the same
        /// summary as the other feeds.
        /// </summary>
        public async Task<IActionResult> GetProductEstadisticByMonth()
        {
            var idFarmacia = _httpContextAccessor.HttpContext.User?.Claims.Where(x => x.Type == "IFARMACIA").FirstOrDefault()?.Value;
            long IdPharmacy = 0;
            if (!String.IsNullOrEmpty(idFarmacia) && idFarmacia != "0")
            {
                IdPharmacy = long.Parse(idFarmacia);
            }

            List<MonthIndicator> _response = await _indicadorStore.GetProductEstadisticByMonth(IdPharmacy).ConfigureAwait(false);
            var products = await _reviewStore.GetTopProductSocialFeedByPharmacy(IdPharmacy, EnumTypeFrecuency.Month).ConfigureAwait(false);
            var indicator = new GraphicIndicator
            {
                Indicators = new List<Indicador>()
            };
            // With the inclusive loop below, totalmonths of 3 gives four points per product, at
            // offsets -3, -2, -1 and 0.
            var totalmonths = 3;
            indicator.Sumary = new List<Indicador>();
            var sumTotal = products.Sum(x => x.ProductReview);
            foreach (var product in products)
            {
                indicator.Labels = new List<string>();
                for (var index = 0; index <= totalmonths; index++)
                {
                    // Month and year come from the same offset, so the range crosses a new year
                    // correctly; in February the months are November and December of the prior
                    // year, then January and February.
                    var monthDate = DateTime.Now.AddMonths(index - totalmonths).Month;
                    var yearDate = DateTime.Now.AddMonths(index - totalmonths).Year;
                    // The first day of the month is used only to get the Spanish month name for
                    // the label.
                    var date = new DateTime(yearDate, monthDate, 1);
                    var label = date.ToString("MMMM", CultureInfo.CreateSpecificCulture("es")) + " " + yearDate.ToString();
                    indicator.Labels.Add(label);
                    // Rows are matched on month, year and GTIN, so months with the same number in
                    // different years stay apart.
                    var model = _response.Where(x => x.Month == monthDate && x.Year == yearDate && x.Type == product.GTIN.ToString()).FirstOrDefault();
                    var dataIndicator = new Indicador()
                    {
                        Id = index,
                        Frecuencia = product.GTIN.ToString(),
                        Name = label,
                        Porcentaje = model == null ? 0 : model.Percent,
                        Valor = model == null ? 0 : model.Value
                    };
                    indicator.Indicators.Add(dataIndicator);
                }
                var valor = product.ProductReview;
                // The same share formula as the daily feed: the product's reviews over all listed
                // products' reviews, times 100, rounded to two places, or 0 when the total is 0.
                var porcentaje = sumTotal == 0 ? 0 : Math.Round((decimal.Parse(valor.ToString()) / sumTotal) * 100, 2);
                indicator.Sumary.Add(new Indicador
                {
                    Id = 2,
                    Frecuencia = product.GTIN.ToString(),
                    Name = product.Description,
                    Porcentaje = porcentaje,
                    Valor = valor
                });
            }
            return Json(indicator);
        }
    }
}
