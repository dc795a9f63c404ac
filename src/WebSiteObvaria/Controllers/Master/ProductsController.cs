/*
 * Serves the product catalogue pages and stores uploaded product pictures on disk. The two index
 * actions build a ProductFilterDto that fixes the pharmacy and Type 1. The filter then comes back
 * through OnGetProducts, which renders the list partial, while the detail actions read one product
 * through the IProduct store. UpdateProduct decodes a base64 picture into the CDN folder
 * Pharmacy/{IdPharmacy}/350 under a root read from parameters. It names the file through
 * GetProductImageName and records it with the IImage store. Every action logs a warning on failure
 * and rethrows.
 */
using Helpers;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Logging;
using Obvaria.Core.FrameWork.Models;
using Obvaria.Core.FrameWork.Services;
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using WebSiteObvaria.Base.Controllers;

namespace WebSiteObvaria.Controllers.Master
{
    public class ProductsController : BaseController
    {      

        private readonly IProduct _produtStore;
        private readonly ILogger _logger;
        private readonly IHttpContextAccessor _httpContextAccessor;
        private readonly IParameters _parameterStore;
        private readonly IImage _imageStore;
        /// <summary>
        /// Used as the last folder segment in both the physical path and the public image URL, so
        /// disk layout and URL stay in step.
        /// </summary>
        private const string _productFolder = "350";
        /// <summary>
        /// Top folder under the CDN root; each pharmacy's id forms the next segment.
        /// </summary>
        private const string _pharmacyFolder = "Pharmacy";
        private readonly SessionHelper _sessionHelper;

        public ProductsController(ILogger<ProductsController> logger,IProduct produtsRepository,
                                  IHttpContextAccessor httpContextAccessor, IParameters parameterStore,
                                  IImage imageStore, SessionHelper sessionHelper)
        {
            _logger = logger;
            _produtStore = produtsRepository;
            _httpContextAccessor = httpContextAccessor;
            _parameterStore = parameterStore;
            _imageStore = imageStore;
            _sessionHelper = sessionHelper;
        }
        public IActionResult Index()
        {
            try
            {
                // Stays null for non-pharmacy users and when the claim is absent or "0", so the
                // filter then carries no pharmacy.
                int? IdPharmacy = null;
                if (_sessionHelper.IsUserFarmacia())
                {
                    // Takes the first IFARMACIA claim. A non-numeric value makes int.Parse throw a
                    // FormatException, which the catch below logs and rethrows.
                    var claimIdentification = _httpContextAccessor.HttpContext.User?.Claims.Where(x => x.Type == "IFARMACIA")
                                                       .FirstOrDefault()?.Value;
                    if (!string.IsNullOrEmpty(claimIdentification) && claimIdentification != "0")
                    {
                        IdPharmacy = int.Parse(claimIdentification);
                    }
                }
                // Both index actions use Type 1 and differ only in where the pharmacy id comes
                // from.
                var filter = new ProductFilterDto() { IdPharm = IdPharmacy, Type = 1 };
                return View(filter);
            }
            catch (Exception ex)
            {
                _logger.LogWarning("Method: {0}, Message: {1}", "Index", ex.Message);
                throw ex;
            }
        }
        [HttpPost]
        [ProducesResponseType(200)]
        [ProducesResponseType(500)]
        public IActionResult OnProductsIndex(int IdPharmacy)
        {
            try
            {
                // IdPharmacy comes from the posted form; if the field is absent, the non-nullable
                // int binds to 0.
                var filter = new ProductFilterDto() { IdPharm = IdPharmacy, Type = 1 };
                return View("Index", filter);
            }
            catch (Exception ex)
            {
                _logger.LogWarning("Method: {0}, Message: {1}", "Index", ex.Message);
                throw ex;
            }
        }
        [HttpPost]
        [ProducesResponseType(200)]
        [ProducesResponseType(500)]
        public async Task<IActionResult> ProductDetail(long Id,int IdPharmacy)
        {
            try
            {
                // If GetById yields null, reading UrlDefault throws and the request ends in the
                // catch block.
                var Product = await _produtStore.GetById(Id, IdPharmacy);
                ViewBag.UrlDefault = Product.UrlDefault;
                return View(Product);
            }
            catch (Exception ex)
            {
                _logger.LogWarning("Method: {0}, Message: {1}", "ProductDetail", ex.Message);
                throw ex;
            }
        }

        [ProducesResponseType(200)]
        [ProducesResponseType(500)]
        public async Task<IActionResult> OnGetProducts(ProductFilterDto filter)
        {
            try
            {
                // The filter is model-bound from the request, typically the one the Index view
                // received.
                var products = await _produtStore.GetAllByFilter(filter).ConfigureAwait(false);
                return PartialView("_ProductList", products);
            }
            catch (Exception ex)
            {
                _logger.LogWarning("Method: {0}, Message: {1}", "OnGetProducts", ex.Message);
                throw ex;
            }
        }
        [ProducesResponseType(200)]
        [ProducesResponseType(500)]
        public async Task<IActionResult> OnGetById(long Id,int IdPharmacy)
        {
            try
            {
                var product = await _produtStore.GetById(Id, IdPharmacy);
                return PartialView("_Product",product);
            }
            catch (Exception ex)
            {
                _logger.LogWarning("Method: {0}, Message: {1}", "OnGetById", ex.Message);
                throw ex;
            }
        }

        [HttpPost]
        [ProducesResponseType(200)]
        [ProducesResponseType(500)]
        public async Task<IActionResult> UpdateProduct(Product product)
        {
            try
            {
                // The CDN root must already exist; only the per-pharmacy subfolders below it are
                // ever created.
                var referencesDir =await _parameterStore.GetByName("FISICAL_DIR_CDN").ConfigureAwait(false);
                if (!Directory.Exists(referencesDir.Value))
                {
                    throw new Exception("No existe el directorio fisico de las imagenes.");
                }
                // For example, root /cdn and IdPharmacy 7 give /cdn/Pharmacy/7/350.
                var pathfisicalDir = Path.Combine(referencesDir.Value, $"{_pharmacyFolder}/{product.IdPharmacy.ToString()}/{_productFolder}");
                if (!Directory.Exists(pathfisicalDir))
                {
                    Directory.CreateDirectory(pathfisicalDir);
                }
                // Returned as-is when IsNewImage is set but PictureName is empty, so nothing is
                // written and no image record is added.
                MessageResult result = new();               
                if (product.IsNewImage)
                {
                    if (!string.IsNullOrEmpty(product.PictureName))
                    {
                        var virtualDir=await _parameterStore.GetByName("VIRTUAL_DIR_CDN").ConfigureAwait(false);
                        var userName = _sessionHelper.GetUserName();
                        // From here pathfisicalDir holds the full file path, named after the GTIN,
                        // not the folder.
                        pathfisicalDir=GetProductImageName(pathfisicalDir, product.GTIN.ToString(), ".jpg");
                        // Guarantees a separator before the relative path is appended to build the
                        // URL. This changes Value on the returned parameter object.
                        if (!virtualDir.Value.EndsWith("/"))
                        {
                            virtualDir.Value += "/";
                        }
                        // Invalid base64 throws a FormatException before anything is written. The
                        // file is written before the image record is added, so a failing Add
                        // leaves the file on disk.
                        var imageBytes = Convert.FromBase64String(product.PictureStream);
                        await System.IO.File.WriteAllBytesAsync(pathfisicalDir, imageBytes);
                        // Links the picture to the product's GTIN within the pharmacy. URL and
                        // Name reuse the file name chosen above, so a suffixed name such as
                        // 123_2.jpg is kept in the URL.
                        var imageData = new Obvaria.Core.FrameWork.Models.Image
                        {
                            IdPharmacy = product.IdPharmacy,
                            ALT = "Image Product",
                            Default = true,
                            Dimension = "350x350",
                            IdRelation = product.GTIN,
                            Reference = product.Reference,
                            Relation = "FARMACIAINVENTARIO",
                            URL = virtualDir.Value + $"{_pharmacyFolder}/" + product.IdPharmacy.ToString() + $"/{_productFolder}/" + Path.GetFileName(pathfisicalDir),
                            Name = Path.GetFileName(pathfisicalDir),
                            UserName = userName
                        };
                        var response = await _imageStore.Add(imageData).ConfigureAwait(false);
                        // The client receives the image store's result as the response body.
                        result = response;
                    }
                }
                else
                {
                    // Without a new image, the action answers success without touching the disk or
                    // the image store.
                    result = new()
                    {
                        Success = true,
                        Response = "Registro Guardado con Exito",
                        Type = "Ok"
                    };
                }

                return Ok(result);
            }
            catch (Exception ex)
            {
                _logger.LogWarning("Method: {0}, Message: {1}", "UpdateProduct", ex.Message);
                throw ex;
            }
        }

        /// <summary>
        /// Returns the first free name in the order GTIN.jpg, GTIN_1.jpg, up to GTIN_99.jpg. For
        /// example, if 123.jpg and 123_1.jpg exist, it returns 123_2.jpg. If all 99 suffixes are
        /// taken, the loop ends on GTIN_99.jpg, which the caller then overwrites.
        /// </summary>
        private  string GetProductImageName(string fisicalPath, string filename, string ext)
        {
            string newfileUploadPath = "";
            newfileUploadPath = Path.Combine(fisicalPath, filename + ".jpg");
            if (System.IO.File.Exists(newfileUploadPath))
            {
                for (int i = 1; i < 100; i++)
                {
                    newfileUploadPath = Path.Combine(fisicalPath, filename + "_" + i + ".jpg");
                    if (!System.IO.File.Exists(newfileUploadPath))
                        break;
                }
            }

            return newfileUploadPath;
        }
    }
}
