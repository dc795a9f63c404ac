/*
 * Serves the pharmacy maintenance screens and their JSON endpoints, reading and writing pharmacies
 * through _pharmacyStore. The current user's claims (group, ICADENA, ICORPORACION, IFARMACIA)
 * decide which pharmacies a listing returns or which single pharmacy the "active pharmacy" actions
 * touch. The form actions fill ViewBag select lists for states, cities, chains and zones before
 * returning the shared _Pharmacy partial. CargarDatosEstados and CargarDatosCiudades return entity
 * lists and also write ViewBag as a side effect, so they must finish before the view renders.
 * AgregarFarmacia saves locally first, then pushes the new pharmacy to an external API and writes
 * the returned external id back. Most actions log a warning with the exception message and
 * rethrow; ObtenerCiudades instead answers with a MessageResult JSON.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Rendering;
using Microsoft.Extensions.Logging;
using Obvaria.Core.FrameWork.Models;
using Obvaria.Core.FrameWork.Models._3rdPartyIntegration;
using Obvaria.Core.FrameWork.Services;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using WebSiteObvaria.Base.Controllers;

namespace WebSiteObvaria.Controllers.Master
{
    public class PharmacyController : BaseController
    {
        /// <summary>
        /// Single source for pharmacy reads and writes; every action except the state and city
        /// loaders goes through it.
        /// </summary>
        private readonly IPharmacy _pharmacyStore;
        /// <summary>
        /// Declared as non-generic ILogger but filled from ILogger&lt;PharmacyController&gt;, so
        /// entries carry the controller's category.
        /// </summary>
        private readonly ILogger _logger;
        private readonly ICity _cityStore;
        private readonly IState _StateStore;
        /// <summary>
        /// Every claim lookup below reads the current user through this accessor.
        /// </summary>
        private readonly IHttpContextAccessor _httpContextAccessor;
        private readonly ICadena _cadenaStore;
        private readonly IZona _zonaStore;
        /// <summary>
        /// Used only by AgregarFarmacia, to fetch the URL and API key for the external sync.
        /// </summary>
        private readonly IParametro _parametroRepository;
        /// <summary>
        /// Called only after a successful local insert in AgregarFarmacia.
        /// </summary>
        private readonly IExternalApiService _externalApiService;

        /// <summary>
        /// Stores each injected dependency as given; none is null-checked here.
        /// </summary>
        public PharmacyController(ILogger<PharmacyController> logger
            , IPharmacy pharmacyRepository
            ,ICity cityStore 
            , IState stateStore
            , IHttpContextAccessor httpContextAccessor
            , ICadena cadenaRepository
            , IZona zonaRepository
            , IParametro parametroRepository
            , IExternalApiService externalApiService)
        {
            _logger = logger;
            _pharmacyStore = pharmacyRepository;
            _StateStore = stateStore;
            _cityStore = cityStore;
            _httpContextAccessor = httpContextAccessor;
            _cadenaStore = cadenaRepository;
            _zonaStore = zonaRepository;
            _parametroRepository = parametroRepository;
            _externalApiService = externalApiService;
        }

        /// <summary>
        /// Returns every pharmacy, with no claim filtering, unlike ConsultarFarmacias.
        /// </summary>
        public async Task<IActionResult> Index()
        {
            try
            {
                List<Pharmacy> list = await _pharmacyStore.ObtenerFarmacias().ConfigureAwait(false);

                return View(list);
            }
            catch (Exception ex)
            {
                // The same log-then-rethrow pattern recurs throughout: only the message is logged,
                // and the exception still reaches the request pipeline.
                _logger.LogWarning("Method: {0}, Message: {1}", "Index", ex.Message);
                throw ex;
            }
        }

        [ProducesResponseType(200)]
        [ProducesResponseType(500)]
        public IActionResult ConsultarFarmacias()
        {
            List<Pharmacy> list;
            // Takes the first claim of type "group". If the user has none, group is null and the
            // default branch returns all pharmacies.
            var group = _httpContextAccessor.HttpContext.User?.Claims.Where(x => x.Type == "group").FirstOrDefault()?.Value;

            // The match is case-sensitive. For example, group "CADENA" with ICADENA "12" calls
            // ObtenerFarmaciasPorCadena(12), while any other value, null included, lists
            // everything.
            switch (group)
            {
                case "CADENA":
                    var idCadena = _httpContextAccessor.HttpContext.User?.Claims.Where(x => x.Type == "ICADENA").FirstOrDefault()?.Value;
                    // A CADENA user must carry a numeric ICADENA claim, and a CORPORACION user a
                    // numeric ICORPORACION claim, because long.Parse throws otherwise.
                    list = _pharmacyStore.ObtenerFarmaciasPorCadena(long.Parse(idCadena)).Result;
                    break;
                case "CORPORACION":
                    var idCorporacion = _httpContextAccessor.HttpContext.User?.Claims.Where(x => x.Type == "ICORPORACION").FirstOrDefault()?.Value;
                    list = _pharmacyStore.ObtenerFarmaciasPorCorporacion(long.Parse(idCorporacion)).Result;
                    break;
                default:
                    list = _pharmacyStore.ObtenerFarmacias().Result;
                    break;
            }

            return Ok(list);
        }

        [HttpPost]
        [ProducesResponseType(200)]
        [ProducesResponseType(500)]
        public async Task<IActionResult> PharmacyDetail(long IdPharmacy)
        {
            try
            {
                var _pharmacy = await _pharmacyStore.ObtenerPorId(IdPharmacy); 
                // The id comes from the loaded record, not the posted value, and goes through
                // string to int; for example, Id 42 becomes "42" and then 42. A value above int
                // range makes int.Parse throw.
                ViewBag.IdPharmacy = int.Parse(_pharmacy.Id.ToString());

                return View();
            }
            catch (Exception ex)
            {
                _logger.LogWarning("Method: {0}, Message: {1}", "PharmacyDetail", ex.Message);
                throw ex;
            }
        }

        [HttpPost]
        [ProducesResponseType(200)]
        [ProducesResponseType(500)]
        public async Task<IActionResult> GetPharmacy(long IdPharmacy)
        {
            try
            {
                // Returns the whole entity serialized in a 200 response.
                var pharmacy = await _pharmacyStore.ObtenerPorId(IdPharmacy);

                return Ok(pharmacy);
            }
            catch (Exception ex)
            {
                _logger.LogWarning("Method: {0}, Message: {1}", "GetPharmacy", ex.Message);
                throw ex;
            }
        }

        [ProducesResponseType(200)]
        [ProducesResponseType(500)]
        public async Task<IActionResult> OnGetDataMap(int Id)
        {
            try
            {
                var pharmacy = await _pharmacyStore.ObtenerPorId(Id);

                // Renders only the map fragment for the given pharmacy, for embedding in a larger
                // page.
                return PartialView("_PharmacyMap", pharmacy);
            }
            catch (Exception ex)
            {
                _logger.LogWarning("Method: {0}, Message: {1}", "OnGetDataMap", ex.Message);
                throw ex;
            }
        }

        public async Task<IActionResult> OnGetLocationActivePharmacy()
        {
            try
            {
                // IFARMACIA names the caller's own pharmacy. All three "active pharmacy" actions
                // read it and throw when it is missing, so users without an assigned pharmacy
                // always get an error.
                var idPharmacy = _httpContextAccessor.HttpContext.User?.Claims.Where(x => x.Type == "IFARMACIA").FirstOrDefault()?.Value;
                if (string.IsNullOrEmpty(idPharmacy))
                    throw new Exception("User not Pharmacy assigment");

                // The claim must be numeric and fit in an int, or int.Parse throws before any
                // lookup.
                var pharmacy = await _pharmacyStore.ObtenerPorId(int.Parse(idPharmacy))
                    .ConfigureAwait(false);

                // Full page view, whereas OnGetMapActivePharmacy returns only the map partial for
                // the same record.
                return View("PharmacyLocation", pharmacy);
            }
            catch (Exception ex)
            {
                _logger.LogWarning("Method: {0}, Message: {1}", "OnGetLocationActivePharmacy", ex.Message); 
                throw ex;
            }
        }

        [ProducesResponseType(200)]
        [ProducesResponseType(500)]
        public async Task<IActionResult> OnGetMapActivePharmacy()
        {
            try
            {
                var idPharmacy = _httpContextAccessor.HttpContext.User?.Claims.Where(x => x.Type == "IFARMACIA").FirstOrDefault()?.Value;
                if (string.IsNullOrEmpty(idPharmacy))
                    throw new Exception("User not Pharmacy assigment");

                var pharmacy = await _pharmacyStore.ObtenerPorId(int.Parse(idPharmacy))
                    .ConfigureAwait(false);

                return PartialView("_PharmacyMapLocation", pharmacy);
            }
            catch (Exception ex)
            {
                _logger.LogWarning("Method: {0}, Message: {1}", "OnGetMapActivePharmacy", ex.Message);
                throw ex;
            }
        }

        [HttpPost]
        [ProducesResponseType(200)]
        [ProducesResponseType(500)]
        public async Task<IActionResult> UpdateLocationActivePharmacy(string Latitud, string Longitud)
        {
            try
            {
                // The target id comes from the claim, not the request, so the record changed is
                // always the one assigned to the caller.
                var idPharmacy = _httpContextAccessor.HttpContext.User?.Claims.Where(x => x.Type == "IFARMACIA").FirstOrDefault()?.Value;
                if (string.IsNullOrEmpty(idPharmacy))
                    throw new Exception("User not Pharmacy assigment");

                // The whole record is loaded and only the two coordinates are overwritten, so
                // Update receives every other field unchanged. Latitud and Longitud are stored as
                // the strings received, without parsing.
                var pharmacy = await _pharmacyStore.ObtenerPorId(int.Parse(idPharmacy)).ConfigureAwait(false);
                pharmacy.Latitud = Latitud;
                pharmacy.Longitud = Longitud;

                var result = await _pharmacyStore.Update(pharmacy).ConfigureAwait(false);

                return Ok(result);
            }
            catch (Exception ex)
            {
                _logger.LogWarning("Method: {0}, Message: {1}", "UpdateLocationActivePharmacy", ex.Message);
                throw ex;
            }
        }

        [ProducesResponseType(200)]
        [ProducesResponseType(500)]
        public async Task<IActionResult> ObtenerFarmacias()
        {
            try
            {
                // Same data as Index, rendered as the _PharmacyList partial instead of a full
                // page.
                List<Pharmacy> list = await _pharmacyStore.ObtenerFarmacias().ConfigureAwait(false);
                return PartialView("_PharmacyList", list);
            }
            catch (Exception ex)
            {
                _logger.LogWarning("Method: {0}, Message: {1}", "ObtenerFarmacias", ex.Message);
                throw ex;
            }
        }

        [ProducesResponseType(200)]
        [ProducesResponseType(500)]
        public async Task<IActionResult> NuevaFarmacia()
        {
            try
            {
                var listStates = await Task.Run(() => { return CargarDatosEstados(); });
                // No state is chosen yet, so the city list holds only a placeholder with value
                // "0".
                List<SelectListItem> selectItems = new List<SelectListItem>
                {
                    new SelectListItem() { Text = "Seleccionar...", Value = "0" }
                };
                ViewBag.Cities = selectItems;


                //INICIO LOGICA CADENA
                var cselectItems = new List<SelectListItem>();
                List<Obvaria.Core.FrameWork.Models.Cadena> _listCadenaCbo = await _cadenaStore.ObtenerCadenas().ConfigureAwait(false);

                // "Ninguna..." carries value "999" and starts selected; real chains are appended
                // after it.
                cselectItems.Add(new SelectListItem() { Text = "Ninguna...", Value = "999" });
                cselectItems.FirstOrDefault().Selected = true;
                if (_listCadenaCbo.Count > 0)
                {
                    // SelectList maps each chain's Id to Value and Name to Text.
                    cselectItems.AddRange(new SelectList(_listCadenaCbo, "Id", "Name"));
                }

                ViewBag.Cadena = cselectItems;
                //FIN LOGICA CADENA


                //INICIO LOGICA ZONA

                var zselectItems = new List<SelectListItem>();
                List<Obvaria.Core.FrameWork.Models.Zone> _listZoneCbo = await _zonaStore.ObtenerZonas().ConfigureAwait(false);
                // When zones exist, none is marked selected. When there are none, a single "NO
                // DEFINIDO" item with value "1" is added and selected.
                if (_listZoneCbo.Count > 0)
                {
                    zselectItems.AddRange(new SelectList(_listZoneCbo, "IZona", "VDescripcion"));
                }
                else
                {
                    zselectItems.Add(new SelectListItem() { Text = "NO DEFINIDO", Value = "1" });
                    zselectItems.FirstOrDefault().Selected = true;
                }
                ViewBag.Zona = zselectItems;
                //FIN LOGICA ZONA

                return PartialView("_Pharmacy", new Pharmacy());
            }
            catch (Exception ex)
            {
                _logger.LogWarning("Method: {0}, Message: {1}", "NuevaFarmacia", ex.Message);
                throw ex;
            }
        }

        [HttpPost]
        [ProducesResponseType(200)]
        [ProducesResponseType(500)]
        public async Task<IActionResult> ObtenerFarmaciasPorCiudad(int IdCity)
        {
            // No try/catch here, so a store failure propagates without the warning log.
            var list = await _pharmacyStore.ObtenerFarmaciasPorCiudad(IdCity).ConfigureAwait(false);

            return Ok(list);
        }

        [HttpPost]
        [ProducesResponseType(200)]
        [ProducesResponseType(500)]
        public async Task<IActionResult> ObtenerFarmaciasXANAPorCiudad(int? IdCity)
        {
            // A null IdCity is forwarded as is; the store decides what it means.
            var list = await _pharmacyStore.ObtenerFarmaciasXANAPorCiudad(IdCity).ConfigureAwait(false);

            return Ok(list);
        }

        [ProducesResponseType(200)]
        [ProducesResponseType(500)]
        public async Task<IActionResult> ObtenerEstados()
        {
            var list = await Task.Run(() => { return CargarDatosEstados(0, false); });

            return Ok(list);
        }

        private async Task<List<State>> CargarDatosEstados(long idState = 0, bool isAll = true)
        {
            try
            {
                List<SelectListItem> selectItems = new List<SelectListItem>();

                //Obtenemos los estados de la aplicación
                var states = await _StateStore.ObtenerEstados();

                if (isAll)
                    selectItems.Add(new SelectListItem() { Text = "TODOS...", Value = "0" });

                // Values come from Id rendered as text, which is why the match below compares
                // against idState.ToString().
                selectItems.AddRange(new SelectList(states, "Id", "Name"));
                if (idState == 0)
                    selectItems.FirstOrDefault().Selected = true;
                else
                    selectItems.Where(x => x.Value == idState.ToString()).FirstOrDefault().Selected = true;

                ViewBag.States = selectItems;

                return states;
            }
            catch (Exception ex)
            {
                _logger.LogWarning("Method: {0}, Message: {1}", "CargarDatosEstados", ex.Message);

                throw ex;
            }
        }

        [HttpPost]
        [ProducesResponseType(200)]
        [ProducesResponseType(500)]
        public async Task<IActionResult> ObtenerCiudades(long IdState)
        {
            try
            {
                // isAll adds "Todas" to the select items, but the JSON is built from the returned
                // city entities. So "Todas" never appears in the response. Names are trimmed and
                // sorted by the trimmed text, and IsSelected is always false.
                var listCities = await Task.Run(() => { return CargarDatosCiudades(IdState, 0, true); });

                return Json(listCities.Select(x => new { Id = x.Id, Name = x.Name.Trim(), IsSelected = false }).OrderBy(x => x.Name));
            }
            catch (Exception ex)
            {
                _logger.LogWarning("Method: {0}, Message: {1}", "ObtenerCiudades", ex.Message);

                // Unlike the other actions, errors here are not rethrown. The caller receives a
                // JsonResult with Success false and the exception message.
                return Json(new MessageResult() { Success = false, Response = ex.Message, Type = "Error" });
            }
        }

        /// <summary>
        /// Mirrors CargarDatosEstados for the cities of one state. "Todas" is created already
        /// selected, and with idCity 0 the first item is marked again. With a nonzero idCity, for
        /// example 15 from GetById, the item with Value "15" is selected and must exist among the
        /// loaded cities.
        /// </summary>
        private async Task<List<City>> CargarDatosCiudades(long IdState, long idCity = 0, bool isAll = true)
        {
            try
            {
                List<SelectListItem> selectItems = new List<SelectListItem>();

                //Obtenemos las ciudades de la aplicación
                var cities = await _cityStore.ObtenerCiudades(IdState);

                if (isAll)
                    selectItems.Add(new SelectListItem() { Text = "Todas", Value = "0", Selected = true });

                selectItems.AddRange(new SelectList(cities, "Id", "Name"));

                if (idCity == 0)
                    selectItems.FirstOrDefault().Selected = true;
                else
                    selectItems.Where(x => x.Value == idCity.ToString()).FirstOrDefault().Selected = true;

                // Writes the same ViewBag key that NuevaFarmacia fills with its placeholder; the
                // _Pharmacy form reads it.
                ViewBag.Cities = selectItems;

                return cities;
            }
            catch (Exception ex)
            {
                _logger.LogWarning("Method: {0}, Message: {1}", "CargarDatosCiudades", ex.Message);

                throw ex;
            }
        }

        [HttpPost]
        [ProducesResponseType(200)]
        [ProducesResponseType(500)]
        public async Task<IActionResult> AgregarFarmacia(Pharmacy pharmacy)
        {
            try
            {
                // The local insert happens first, and the external sync runs only when it
                // succeeds. The response returned is always this local result, so an external
                // failure never changes what the caller receives.
                MessageCreateResult _response = await _pharmacyStore.Add(pharmacy).ConfigureAwait(false);
                if (_response.Success)
                {
                    // At least two parameters must come back before the URL and key are looked up
                    // by code. With fewer, the method logs a warning and returns the local result.
                    var parameters = await _parametroRepository.GetParameters(null, "SINCRONIZACION_ODOO");
                    if (parameters.Count < 2)
                    {
                        _logger.LogWarning("Farmacia guardada, pero falló integración externa. Faltan parámetros de conexión.");
                        return Ok(_response);
                    }

                    string url = parameters.Find(value => value.Codigo == "OBVARIA_ODOO_URL").Valor;
                    string apiKey = parameters.Find(value => value.Codigo == "OBVARIA_ODOO_API_KEY").Valor;

                    // Maps local fields to the external request: Codnena to Code, Direction to
                    // Address, Mail to Email. Id is the id produced by the insert. pharmacy.City
                    // must be set, because its Id is read.
                    var pharmacyMapper = new ApiPharmacyRequest()
                    {
                        Id = _response.Id,
                        Name = pharmacy.Name,
                        Rif = pharmacy.Rif,
                        CityId = pharmacy.City.Id,
                        Code = pharmacy.Codnena,
                        Phone = pharmacy.Phone,
                        Address = pharmacy.Direction,
                        Email = pharmacy.Mail
                    };
     
                    var responseExternal = await _externalApiService.SendPharmacy(url, apiKey, pharmacyMapper);
                    // Success needs a non-null response, no Error and a Pharmacy in Data. Only
                    // then is the local id copied onto the posted object and the external id
                    // stored through a second Update, whose result is not checked.
                    if (responseExternal != null && responseExternal.Error == null && responseExternal.Data?.Pharmacy != null)
                    {
                        pharmacy.Id = _response.Id;
                        pharmacy.ObvariaOdooId = responseExternal.Data.Pharmacy.Id;
                        await _pharmacyStore.Update(pharmacy);
                    }
                    else
                    {
                        // When responseExternal itself is null, the message ends with an empty
                        // string.
                        _logger.LogWarning("Farmacia guardada, pero falló integración externa. Mensaje: " + responseExternal?.Error?.Msg);
                    }
                }

                return Ok(_response);
            }
            catch (Exception ex)
            {
                _logger.LogWarning("Method: {0}, Message: {1}", "AgregarFarmacia", ex.Message);
                throw ex;
            }
        }

        [HttpPost]
        [ProducesResponseType(200)]
        [ProducesResponseType(500)]
        public async Task<IActionResult> ModificarFarmacia(Pharmacy pharmacy)
        {
            try
            {
                // Forwards the posted model unchanged; which fields are persisted is up to the
                // store.
                var response = await _pharmacyStore.Update(pharmacy).ConfigureAwait(false);

                return Ok(response);
            }
            catch (Exception ex)
            {
                _logger.LogWarning("Method: {0}, Message: {1}", "ModificarFarmacia", ex.Message);
                throw ex;
            }
        }

        [HttpPost]
        [ProducesResponseType(200)]
        [ProducesResponseType(500)]
        public async Task<IActionResult> EliminarFarmacia(long Id)
        {
            try
            {
                // Deletes by id and returns the store's result object as-is.
                var response = await _pharmacyStore.Delete(Id).ConfigureAwait(false);

                return Ok(response);
            }
            catch (Exception ex)
            {
                _logger.LogWarning("Method: {0}, Message: {1}", "EliminarFarmacia", ex.Message);
                throw ex;
            }
        }

        [HttpPost]
        [ProducesResponseType(200)]
        [ProducesResponseType(500)]
        public async Task<IActionResult> GenerarKey(long Id)
        {
            try
            {
                // Key generation happens entirely in the store; its result is passed back
                // unchanged.
                var response = await _pharmacyStore.GenerarKey(Id).ConfigureAwait(false);

                return Ok(response);
            }
            catch (Exception ex)
            {
                _logger.LogWarning("Method: {0}, Message: {1}", "GenerarKey", ex.Message);
                throw ex;
            }
        }

        [ProducesResponseType(200)]
        [ProducesResponseType(500)]
        public async Task<IActionResult> GetById(long Id)
        {
            // Builds the edit form by loading the pharmacy first. Its State, City, Cadena and Zone
            // values then drive which item is preselected in each list, and the result renders in
            // the same _Pharmacy partial used by NuevaFarmacia. There is no try/catch in this
            // action.
            var _response = await _pharmacyStore.ObtenerPorId(Id).ConfigureAwait(false);

            var listStates = await Task.Run(() => { return CargarDatosEstados(_response.State.Id, false); });

            var listCities = await Task.Run(() => { return CargarDatosCiudades(_response.State.Id, _response.City.Id, false); });

            var selectItems = new List<SelectListItem>();
            List<Obvaria.Core.FrameWork.Models.Cadena> cadenas = await _cadenaStore.ObtenerCadenas().ConfigureAwait(false);

            // "Ninguna..." (value "999") is always first. A nonzero Cadena.Id selects the matching
            // chain, for example Cadena.Id 4 selects Value "4"; zero or an empty chain list
            // selects "Ninguna...".
            selectItems.Add(new SelectListItem() { Text = "Ninguna...", Value = "999" });
            if (cadenas.Count > 0)
            {
                selectItems.AddRange(new SelectList(cadenas, "Id", "Name"));
                // Requires _response.Cadena to be set and, when nonzero, its id to be among the
                // loaded chains.
                if (_response.Cadena.Id != 0)
                {
                    selectItems.Where(x => x.Value == _response.Cadena.Id.ToString()).FirstOrDefault().Selected = true;
                }
                else
                {
                    selectItems.FirstOrDefault().Selected = true;
                }
            }
            else
            {
                selectItems.FirstOrDefault().Selected = true;
            }

            ViewBag.Cadena = selectItems;

            var zselectItems = new List<SelectListItem>();
            List<Obvaria.Core.FrameWork.Models.Zone> _listZoneCbo = await _zonaStore.ObtenerZonas().ConfigureAwait(false);
            if (_listZoneCbo.Count > 0)
            {
                zselectItems.AddRange(new SelectList(_listZoneCbo, "IZona", "VDescripcion"));
                // A nonzero IZona selects the matching zone, which must be among those loaded;
                // zero selects the first zone.
                if(_response.Zone.IZona != 0)
                {
                    zselectItems.Where(x => x.Value == _response.Zone.IZona.ToString()).FirstOrDefault().Selected = true;
                }
                else
                {
                    zselectItems.FirstOrDefault().Selected = true;
                }
            }
            else
            {
                zselectItems.Add(new SelectListItem() { Text = "NO DEFINIDO", Value = "1" });
            }
            ViewBag.Zona = zselectItems;
            // ViewBag.Zona already holds this same list object, so marking the first item here
            // still reaches the view. It happens in every case, including the "NO DEFINIDO"
            // fallback.
            zselectItems.FirstOrDefault().Selected = true;

            return PartialView("_Pharmacy", _response);
        }
    }
}
