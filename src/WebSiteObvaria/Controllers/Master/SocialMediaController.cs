/*
 * Manages a pharmacy's social network entries. Index loads the signed-in pharmacy for the page,
 * and the partial actions list, show, create, update and delete entries through the ISocialMedia
 * store. Every action checks the pharmacy involved against the user's IFARMACIA claim and answers
 * 403 on a mismatch. Before saving, add and update rebuild the entry's Link from its NameRed and
 * Reference, so any posted Link is replaced. Errors are logged as warnings and rethrown.
 */
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Rendering;
using Microsoft.Extensions.Caching.Memory;
using Microsoft.Extensions.Logging;
using Obvaria.Core.FrameWork.Enum;
using Obvaria.Core.FrameWork.Models;
using Obvaria.Core.FrameWork.Services;
using System;
using System.Linq;
using System.Security.Claims;
using System.Threading.Tasks;
using WebSiteObvaria.Base.Controllers;

namespace WebSiteObvaria.Controllers.Master
{
    public class SocialMediaController : BaseController
    {
        private readonly ISocialMedia _socialMediaStore;
        private readonly ILogger _logger;
        private readonly IHttpContextAccessor _httpContextAccessor;
        private readonly IPharmacy _pharmacy;

        public SocialMediaController(ILogger<SocialMediaController> logger, ISocialMedia socialMediaRepository, IHttpContextAccessor httpContextAccessor, IPharmacy pharmacy)
        {
            _logger = logger;
            _socialMediaStore = socialMediaRepository;
            _httpContextAccessor = httpContextAccessor;
            _pharmacy = pharmacy;
        }

        public async Task<IActionResult> Index()
        {
              // A missing or non-numeric IFARMACIA claim leaves Idpharmacy at 0, which is still
              // looked up; ViewBag.Pharmacy receives whatever comes back, null included.
              var idpharmacy = _httpContextAccessor.HttpContext.User?.Claims.Where(x =>
                {
                    return x.Type == "IFARMACIA";
                }).FirstOrDefault()?.Value;
            int.TryParse(idpharmacy, out int Idpharmacy);
            var pharmacy = await _pharmacy.ObtenerPorId(Idpharmacy).ConfigureAwait(false);
            ViewBag.Pharmacy = pharmacy;
            return View();

        }


        #region MÉTODOS PARCIALES

        [ProducesResponseType(200)]
        [ProducesResponseType(500)]
        public async Task<IActionResult> OnGetAllByPharmacy(long IdPharmacy)
        {
            try
            {
                if (!EsFarmaciaDelUsuario(IdPharmacy))
                    return StatusCode(StatusCodes.Status403Forbidden);
                var socialMedia_List = await _socialMediaStore.GetByPharmacy(IdPharmacy).ConfigureAwait(false);

                // The list holds only the requested pharmacy's entries, and the permission check
                // above guarantees that pharmacy is the user's own.
                return PartialView("_SocialMediaList", socialMedia_List);
            }
            catch (Exception ex)
            {
                _logger.LogWarning("Method: {0}, Message: {1}", "OnGetAllByPharmacy", ex.Message);
                throw ex;
            }
        }

        [ProducesResponseType(200)]
        [ProducesResponseType(500)]
        public async Task<IActionResult> OnGetById(long Id)
        {
            try
            {
                var socialmedia = await _socialMediaStore.GetById(Id);
                // A missing record answers 403 just as an entry of another pharmacy does.
                if (socialmedia == null || !EsFarmaciaDelUsuario(socialmedia.IdPharmacy))
                    return StatusCode(StatusCodes.Status403Forbidden);

                return PartialView("_SocialMediaEdit", socialmedia);
            }
            catch (Exception ex)
            {
                _logger.LogWarning("Method: {0}, Message: {1}", "OnGetById", ex.Message);
                throw ex;
            }
        }

        [ProducesResponseType(200)]
        [ProducesResponseType(500)]
        public IActionResult OnNewRed(long IdPharmacy)
        {
            try
            {
                if (!EsFarmaciaDelUsuario(IdPharmacy))
                    return StatusCode(StatusCodes.Status403Forbidden);
                // The new entry carries only its pharmacy id; the form fills in the rest.
                SocialMediaPharmacy socialMedia = new SocialMediaPharmacy();
                socialMedia.IdPharmacy = IdPharmacy;
                return PartialView("_SocialMediaNew", socialMedia);
            }
            catch (Exception ex)
            {
                _logger.LogWarning("Method: {0}, Message: {1}", "OnNewRed", ex.Message);
                throw ex;
            }
        }

        [HttpPost]
        [ProducesResponseType(200)]
        [ProducesResponseType(500)]
        public async Task<IActionResult> OnAddRed(SocialMediaPharmacy Red)
        {
            try
            {
                if (!EsFarmaciaDelUsuario(Red.IdPharmacy))
                    return StatusCode(StatusCodes.Status403Forbidden);

                var prefijo = string.Empty;

                // NameRed must be the enum name in capitals, such as WHATSAPP; the comparison is
                // case-sensitive, so "Whatsapp" falls to the last branch and gets an empty Link.
                if (Red.NameRed == EnumTypeRed.Whatsapp.ToString().ToUpper())
                {
                    // Keeps characters 2–4, 7–9 and 11–14 of Reference, so a 15-character
                    // reference shaped (0xxx) yyy-zzzz becomes 58xxxyyyzzzz; a shorter reference
                    // makes Substring throw, which ends in the catch.
                    prefijo = "58" + Red.Reference.Substring(2, 3) + Red.Reference.Substring(7, 3) + Red.Reference.Substring(11, 4);
                    Red.Link = "https://wa.me/" + prefijo + "?text=";
                }
                else if (Red.NameRed == EnumTypeRed.Instagram.ToString().ToUpper())
                {
                    // Every @ is removed, so @farma gives the profile path farma.
                    prefijo = Red.Reference.Replace("@", "");
                    Red.Link = "https://www.instagram.com/" + prefijo + "/?hl=es-la";
                }
                else {
                    Red.Link = "";
                }

                var result = await _socialMediaStore.Add(Red).ConfigureAwait(false);
                return Ok(result);
            }
            catch (Exception ex)
            {
                _logger.LogWarning("Method: {0}, Message: {1}", "OnAddRed", ex.Message);
                throw ex;
            }
        }

        [HttpPost]
        [ProducesResponseType(200)]
        [ProducesResponseType(500)]
        public async Task<IActionResult> OnUpdateRed(SocialMediaPharmacy Red)
        {
            try
            {
                var stored = await _socialMediaStore.GetById(Red.IdRed).ConfigureAwait(false);
                // Both the stored entry's pharmacy and the posted one must match the user's claim,
                // so an entry can neither be edited by another pharmacy nor moved to one.
                if (stored == null || !EsFarmaciaDelUsuario(stored.IdPharmacy) || !EsFarmaciaDelUsuario(Red.IdPharmacy))
                    return StatusCode(StatusCodes.Status403Forbidden);
                var prefijo = string.Empty;

                // Same Link rules as OnAddRed, repeated here; a change to one belongs in both.
                if (Red.NameRed == EnumTypeRed.Whatsapp.ToString().ToUpper())
                {
                    prefijo = "58" + Red.Reference.Substring(2, 3) + Red.Reference.Substring(7, 3) + Red.Reference.Substring(11, 4);
                    Red.Link = "https://wa.me/" + prefijo + "?text=";
                }
                else if (Red.NameRed == EnumTypeRed.Instagram.ToString().ToUpper())
                {
                    prefijo = Red.Reference.Replace("@", "");
                    Red.Link = "https://www.instagram.com/" + prefijo + "/?hl=es-la";
                }
                else
                {
                    Red.Link = "";
                }

                var result = await _socialMediaStore.Update(Red).ConfigureAwait(false);
                return Ok(result);
            }
            catch (Exception ex)
            {
                _logger.LogWarning("Method: {0}, Message: {1}", "OnUpdateRed", ex.Message);
                throw ex;
            }
        }

        [HttpPost]
        [ProducesResponseType(200)]
        [ProducesResponseType(500)]
        public async Task<IActionResult> OnDeleteRed(long Id)
        {
            try
            {
                var stored = await _socialMediaStore.GetById(Id).ConfigureAwait(false);
                // Only an entry found under another pharmacy is refused; when GetById returns
                // null, Delete still runs with the id.
                if (stored != null && !EsFarmaciaDelUsuario(stored.IdPharmacy))
                    return StatusCode(StatusCodes.Status403Forbidden);

                var result = await _socialMediaStore.Delete(Id).ConfigureAwait(false);
                return Ok(result);
            }
            catch (Exception ex)
            {
                _logger.LogWarning("Method: {0}, Message: {1}", "OnDeleteRed", ex.Message);
                throw ex;
            }
        }
        #endregion

        // The social networks are the signed-in pharmacy's own.
        private bool EsFarmaciaDelUsuario(long IdPharmacy)
        {
            // No administrator group is honoured here, unlike the shipping check, so only a
            // matching IFARMACIA claim passes; == true turns the null result from a missing User
            // into false.
            return _httpContextAccessor.HttpContext.User?.Claims.Any(x => x.Type == "IFARMACIA" && x.Value == IdPharmacy.ToString()) == true;
        }
    }
}
