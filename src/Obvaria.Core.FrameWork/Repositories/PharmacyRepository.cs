/*
 * Reads and writes pharmacy records through SQL Server stored procedures. Each public method opens
 * its own SqlData on the connection string read in the constructor, adds named parameters and
 * picks a column map from the Generic region. It then runs one procedure through EjecutarReader.
 * Lookups return mapped Pharmacy or Product rows, while Add, Update, Delete and GenerarKey return
 * the first row of a message result. On any failure a method logs the original message as a
 * warning and throws a new Exception with fixed text, so callers never receive the database error
 * itself.
 */
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Logging;
using Obvaria.Core.DataProvider.Data;
using Obvaria.Core.FrameWork.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Obvaria.Core.FrameWork.Repositories
{
    /// <summary>
    /// Implements Services.IPharmacy. Between calls an instance keeps only the logger, the
    /// configuration and the connection string, because each SqlData lives inside a single method's
    /// using block.
    /// </summary>
    public class PharmacyRepository : Services.IPharmacy, IDisposable
    {
        #region "Atributos"
        /// <summary>
        /// Set by Dispose(bool) and checked only there.
        /// </summary>
        private bool disposedValue;
        private readonly ILogger _logger;
        private readonly IConfiguration _configuration;
        /// <summary>
        /// Filled once from the ConnectionStrings:DefaultConnection entry. GetConnectionString
        /// gives null when that entry is missing, and every method then passes that null to
        /// SqlData.
        /// </summary>
        private string _connectionString { get; set; }
        #endregion
        #region "Contructor"
        /// <summary>
        /// Contructor
        /// </summary>
        public PharmacyRepository(IConfiguration configuration, ILogger<PharmacyRepository> logger)
        {
            _logger = logger;
            _configuration = configuration;
            _connectionString = _configuration.GetConnectionString("DefaultConnection");
        }
        #endregion
        /// <summary>
        /// Obtiene los datos de una farmacia asociado a un Id.
        /// </summary>
        /// <param name="IdFarmacia">Id Farmacia</param>
        /// <returns>Instancia de Farmacia</returns>
        public async Task<Pharmacy> ObtenerPorId(long IdFarmacia)
        {
            // The using block disposes SqlData even when the catch rethrows. Parameters and schema
            // are set on this same instance and then passed back into EjecutarReader as arguments.
            using (SqlData _ldato = new SqlData(_connectionString, "Microsoft.Data.SqlClient"))
            {
                try
                {
                    _ldato.Parametros.Add("@IFARMACIA", IdFarmacia);
                    _ldato.Esquema = GetEsquema();
                    // EjecutarReader runs synchronously before the await, and Task.FromResult only
                    // wraps its result. Find(x => true) takes the first row, or the default value
                    // when no row comes back, so an unknown id does not throw here.
                    return await Task.FromResult(_ldato.EjecutarReader(new Pharmacy(), "USP_SITE_CONDETFARMACIA", _ldato.Parametros, _ldato.Esquema, 30).Valor.Find(x => true));
                }
                catch (Exception ex)
                {
                    // Only ex.Message is logged, without the stack trace, and the new exception
                    // has no inner exception. This warning is therefore the only record of the
                    // real cause.
                    _logger.LogWarning("Method: {0}, Message: {1}", nameof(ObtenerPorId), ex.Message);
                    throw new Exception("Error ObtenerPorId.");
                }
            }
        }
        /// <summary>
        /// Obtiene un listado de farmacias
        /// </summary>
        /// <returns>Lista de Farmacias</returns>
        public async Task<List<Pharmacy>> ObtenerFarmacias()
        {
            // A fresh SqlData per call means parameters added in one call never reach another
            // call's procedure.
            using (SqlData _ldato = new SqlData(_connectionString, "Microsoft.Data.SqlClient"))
            {
                try
                {
                    // No parameters are added. The master map is narrower than GetEsquema, so list
                    // rows get no latitude, longitude, site URL, zone or synchronization values
                    // from the map.
                    _ldato.Esquema = GetEsquemaMaster();
                    // ToList copies the rows into a new list, so a caller changing the list does
                    // not change Valor.
                    return await Task.FromResult(_ldato.EjecutarReader(new Pharmacy(), "USP_SITE_CONFARMACIAS", _ldato.Parametros, _ldato.Esquema, 30).Valor.ToList());
                }
                catch (Exception ex)
                {
                    _logger.LogWarning("Method: {0}, Message: {1}", nameof(ObtenerFarmacias), ex.Message);
                    throw new Exception("Error en ObtenerFarmacias");
                }
            }
        }
        /// <summary>
        /// Obtiene las farmacias asociada a una ciudad identificada con Id.
        /// </summary>
        /// <param name="IdCity">Identificador Ciudad</param>
        /// <returns>Listado de Farmacias</returns>
        public async Task<List<Pharmacy>> ObtenerFarmaciasPorCiudad(int IdCity)
        {
            using (SqlData _ldato = new SqlData(_connectionString, "Microsoft.Data.SqlClient"))
            {
                try
                {
                    // Named @IdCity here, while ObtenerFarmaciasXANAPorCiudad sends the city as
                    // @ICIUDAD; each name must match its own procedure.
                    _ldato.Parametros.Add("@IdCity", IdCity);
                    _ldato.Esquema = GetEsquemaMaster();
                    // Valor is returned directly here, without the ToList copy used by
                    // ObtenerFarmacias.
                    return await Task.FromResult(_ldato.EjecutarReader(new Pharmacy(), "USP_SITE_CONFARMACIASPORCIUDAD", _ldato.Parametros, _ldato.Esquema, 30).Valor);
                }
                catch (Exception ex)
                {
                    _logger.LogWarning("Method: {0}, Message: {1}", nameof(ObtenerFarmaciasPorCiudad), ex.Message);
                    throw new Exception("Error to try of get City.");
                }
            }
        }
        /// <summary>
        /// Obtiene las farmacias asociada a una ciudad identificada con Id, y muestra las farmacias que NO estan asociadas.
        /// </summary>
        /// <param name="IdCity">Identificador Ciudad</param>
        /// <returns>Listado de Farmacias</returns>
        public async Task<List<Pharmacy>> ObtenerFarmaciasXANAPorCiudad(int? IdCity)
        {
            using (SqlData _ldato = new SqlData(_connectionString, "Microsoft.Data.SqlClient"))
            {
                try
                {
                    // @ICIUDAD is always sent, even when IdCity is null: null becomes DBNull.Value
                    // (SQL NULL) and a value such as 12 is sent as 12.
                    if (IdCity == null)
                    {
                        _ldato.Parametros.Add("@ICIUDAD", DBNull.Value);
                    }
                    else
                    {
                        _ldato.Parametros.Add("@ICIUDAD", IdCity);
                    }
                    _ldato.Esquema = GetEsquemaMaster();
                    return await Task.FromResult(_ldato.EjecutarReader(new Pharmacy(), "USP_SITE_CONFARMACIASXANAPORCIUDAD", _ldato.Parametros, _ldato.Esquema, 30).Valor);
                }
                catch (Exception ex)
                {
                    _logger.LogWarning("Method: {0}, Message: {1}", nameof(ObtenerFarmaciasXANAPorCiudad), ex.Message);
                    throw new Exception("Error to try of get City.");
                }
            }
        }
        /// <summary>
        /// Obtiene las farmacias asociada a una cadena reflejada con Id
        /// </summary>
        /// <param name="IdCadena">Id Cadena</param>
        /// <returns>Lista de farmacias</returns>
        public async Task<List<Pharmacy>> ObtenerFarmaciasPorCadena(long IdCadena)
        {
            using (SqlData _ldato = new SqlData(_connectionString, "Microsoft.Data.SqlClient"))
            {
                try
                {
                    // The chain id goes as @ICADENA and rows are mapped with the master map, as in
                    // the other list methods.
                    _ldato.Parametros.Add("@ICADENA", IdCadena);
                    _ldato.Esquema = GetEsquemaMaster();
                    return await Task.FromResult(_ldato.EjecutarReader(new Pharmacy(), "USP_SITE_GET_FARMACIAS_CADENA", _ldato.Parametros, _ldato.Esquema, 30).Valor);
                }
                catch (Exception ex)
                {
                    _logger.LogWarning("Method: {0}, Message: {1}", nameof(ObtenerFarmaciasPorCadena), ex.Message);
                    throw new Exception("Error en ObtenerFarmaciasPorCadena");
                }
            }
        }
        /// <summary>
        /// Obtiene las farmacias asociada a una cadena reflejada con Id
        /// </summary>
        /// <param name="IdCadena">Id Cadena</param>
        /// <returns>Lista de farmacias</returns>
        public async Task<List<Pharmacy>> ObtenerFarmaciasXCadenaWithAll(long IdCadena)
        {
            using (SqlData _ldato = new SqlData(_connectionString, "Microsoft.Data.SqlClient"))
            {
                try
                {
                    // Sends the same @ICADENA parameter as ObtenerFarmaciasPorCadena, but to a
                    // different procedure, and copies the result with ToList.
                    _ldato.Parametros.Add("@ICADENA", IdCadena);
                    _ldato.Esquema = GetEsquemaMaster();
                    return await Task.FromResult(_ldato.EjecutarReader(new Pharmacy(), "USP_SITE_GET_FARMACIAS_CADENAWITHALL", _ldato.Parametros, _ldato.Esquema, 30).Valor.ToList());
                }
                catch (Exception ex)
                {
                    _logger.LogWarning("Method: {0}, Message: {1}", nameof(ObtenerFarmaciasPorCadena), ex.Message);
                    throw new Exception("Error en ObtenerFarmaciasPorCadena");
                }
            }
        }
        /// <summary>
        /// Obtiene las farmacias por Corporacion
        /// </summary>
        /// <param name="IdCorporacion">Id Corporacion</param>
        /// <returns>Lista de farmacias</returns>
        public async Task<List<Pharmacy>> ObtenerFarmaciasPorCorporacion(long IdCorporacion)
        {
            using (SqlData _ldato = new SqlData(_connectionString, "Microsoft.Data.SqlClient"))
            {
                try
                {
                    // Only the corporation id is sent; rows use the same master map as the chain
                    // and city lists.
                    _ldato.Parametros.Add("@ICORPORACION", IdCorporacion);
                    _ldato.Esquema = GetEsquemaMaster();
                    return await Task.FromResult(_ldato.EjecutarReader(new Pharmacy(), "USP_SITE_GET_FARMACIAS_CORPORACION", _ldato.Parametros, _ldato.Esquema, 30).Valor.ToList());
                }
                catch (Exception ex)
                {
                    _logger.LogWarning("Method: {0}, Message: {1}", nameof(ObtenerFarmaciasPorCadena), ex.Message);
                    throw new Exception("Error en ObtenerFarmaciasPorCadena");
                }
            }
        }
        /// <summary>
        /// Obtiene el stock de productos asociado a una farmacia por Id.
        /// </summary>
        /// <param name="IdPharmacy">Id Farmacia</param>
        /// <returns>Listado de productos</returns>
        public async Task<List<Product>> GetStockPharmacy(int IdPharmacy)
        {
            using (SqlData _ldato = new SqlData(_connectionString, "Microsoft.Data.SqlClient"))
            {
                try
                {
                    _ldato.Parametros.Add("@IDPHARM", IdPharmacy);
                    // @DESCRIPTION is always sent as DBNull.Value, so this method never passes a
                    // description value, though the parameter is always present.
                    _ldato.Parametros.Add("@DESCRIPTION", DBNull.Value);
                    // Products use their own map, where each key matches its column name, for
                    // example GTIN with GTIN.
                    _ldato.Esquema = GetEsquemaProducto();
                    return await Task.FromResult(_ldato.EjecutarReader(new Product(), "USP_PHARM_GET_INVENTARIO_BYFILTER", _ldato.Parametros, _ldato.Esquema, 30).Valor);
                }
                catch (Exception ex)
                {
                    _logger.LogWarning("Method: {0}, Message: {1}", nameof(GetStockPharmacy), ex.Message);
                    throw new Exception("Error to try of get stock products pharmacy.");
                }
            }
        }
        /// <summary>
        /// Crear una nueva farmacia
        /// </summary>
        /// <param name="pharmacy">Instacia de Farmacia</param>
        /// <returns>Instancia de Resultado</returns>
        public async Task<MessageCreateResult> Add(Pharmacy pharmacy)
        {
            using (SqlData _ldato = new SqlData(_connectionString, "Microsoft.Data.SqlClient"))
            {
                try
                {
                    // Name and Direction are uppercased before sending. A null Name or Direction
                    // throws here and surfaces only as the generic error, and State, City, Cadena
                    // and Zone must also be non-null for the lines below.
                    _ldato.Parametros.Add("@NAME", pharmacy.Name.ToUpper());
                    _ldato.Parametros.Add("@ADDRESS", pharmacy.Direction.ToUpper());
                    _ldato.Parametros.Add("@IDSTATE", pharmacy.State.Id);
                    _ldato.Parametros.Add("@IDCITY", pharmacy.City.Id);
                    _ldato.Parametros.Add("@EMAIL", pharmacy.Mail);
                    _ldato.Parametros.Add("@PHONE", pharmacy.Phone);
                    // The RIF is sent as @RIF here but as @CEDRIF in Update, matching each
                    // procedure's own parameter list.
                    _ldato.Parametros.Add("@RIF", pharmacy.Rif);
                    _ldato.Parametros.Add("@SYNCHRONIZED", pharmacy.Syncronization);
                    _ldato.Parametros.Add("@BACTIVO", pharmacy.Active);
                    // A null or empty Latitud or Longitud becomes SQL NULL. Any other text,
                    // including whitespace, is sent unchanged.
                    if (string.IsNullOrEmpty(pharmacy.Latitud)) { _ldato.Parametros.Add("@LAT", DBNull.Value); } else { _ldato.Parametros.Add("@LAT", pharmacy.Latitud); }
                    if (string.IsNullOrEmpty(pharmacy.Longitud)) { _ldato.Parametros.Add("@LON", DBNull.Value); } else { _ldato.Parametros.Add("@LON", pharmacy.Longitud); }
                    _ldato.Parametros.Add("@CODNENA", pharmacy.Codnena);
                    _ldato.Parametros.Add("@URLSITEBASE", pharmacy.UrlSiteBase);
                    // Chain ids 999 and 0 are both sent as SQL NULL, and any other id, such as 5,
                    // is sent as 5. The zone check below applies the same rule to IZona.
                    if (pharmacy.Cadena.Id == 999 || pharmacy.Cadena.Id == 0)
                    {
                        _ldato.Parametros.Add("@ICADENA", DBNull.Value);
                    }
                    else
                    {
                        _ldato.Parametros.Add("@ICADENA", pharmacy.Cadena.Id);
                    }
                    if (pharmacy.Zone.IZona == 999 || pharmacy.Zone.IZona == 0)
                    {
                        _ldato.Parametros.Add("@IZONA", DBNull.Value);
                    }
                    else
                    {
                        _ldato.Parametros.Add("@IZONA", pharmacy.Zone.IZona);
                    }
                    // Only a positive ObvariaOdooId is sent. Zero or a negative value is stored
                    // as NULL, so -1 and 0 give the same result.
                    if (pharmacy.ObvariaOdooId > 0)
                    {
                        _ldato.Parametros.Add("@IOBVARIAODOO", pharmacy.ObvariaOdooId);
                    }
                    else
                    {
                        _ldato.Parametros.Add("@IOBVARIAODOO", DBNull.Value);
                    }
                    
                    // The create map adds the Id column, tied to MessageCreateResult.Value, to the
                    // three message columns.
                    _ldato.Esquema = GetCreateEsquemaResult();
                    // Returns the first result row, or the default value when the procedure
                    // returns no row; an empty result does not raise an exception.
                    return await Task.FromResult(_ldato.EjecutarReader(new MessageCreateResult(), "USP_SITE_INCFARMACIA", _ldato.Parametros, _ldato.Esquema, 30).Valor.Find(x => true));
                }
                catch (Exception ex)
                {
                    _logger.LogWarning("Method: {0}, Message: {1}", nameof(Add), ex.Message);
                    throw new Exception("Error al registrar template.");
                }
            }
        }
        /// <summary>
        /// Modifica los datos de una farmacia
        /// </summary>
        /// <param name="pharmacy">Datos de farmacia</param>
        /// <returns>Instancia del resultado</returns>
        public async Task<MessageResult> Update(Pharmacy pharmacy)
        {
            using (SqlData _ldato = new SqlData(_connectionString, "Microsoft.Data.SqlClient"))
            {
                try
                {
                    // Update sends the same fields as Add, headed by @IDPHARMACY taken from
                    // pharmacy.Id.
                    _ldato.Parametros.Add("@IDPHARMACY", pharmacy.Id);
                    _ldato.Parametros.Add("@NAME", pharmacy.Name.ToUpper());
                    _ldato.Parametros.Add("@ADDRESS", pharmacy.Direction.ToUpper());
                    _ldato.Parametros.Add("@IDSTATE", pharmacy.State.Id);
                    _ldato.Parametros.Add("@IDCITY", pharmacy.City.Id);
                    _ldato.Parametros.Add("@EMAIL", pharmacy.Mail);
                    _ldato.Parametros.Add("@PHONE", pharmacy.Phone);
                    _ldato.Parametros.Add("@CEDRIF", pharmacy.Rif);
                    _ldato.Parametros.Add("@SYNCHRONIZED", pharmacy.Syncronization);
                    _ldato.Parametros.Add("@BACTIVO", pharmacy.Active);
                    if (string.IsNullOrEmpty(pharmacy.Latitud)) { _ldato.Parametros.Add("@LAT", DBNull.Value); } else { _ldato.Parametros.Add("@LAT", pharmacy.Latitud); }
                    if (string.IsNullOrEmpty(pharmacy.Longitud)) { _ldato.Parametros.Add("@LON", DBNull.Value); } else { _ldato.Parametros.Add("@LON", pharmacy.Longitud); }
                    _ldato.Parametros.Add("@CODNENA", pharmacy.Codnena);
                    _ldato.Parametros.Add("@URLSITEBASE", pharmacy.UrlSiteBase);
                    // Chain, zone and Obvaria Odoo id follow the same NULL rules as in Add, so a
                    // record saved by either method is encoded the same way.
                    if (pharmacy.Cadena.Id == 999 || pharmacy.Cadena.Id == 0)
                    {
                        _ldato.Parametros.Add("@ICADENA", DBNull.Value);
                    }
                    else
                    {
                        _ldato.Parametros.Add("@ICADENA", pharmacy.Cadena.Id);
                    }
                    if (pharmacy.Zone.IZona == 999 || pharmacy.Zone.IZona == 0)
                    {
                        _ldato.Parametros.Add("@IZONA", DBNull.Value);
                    }
                    else
                    {
                        _ldato.Parametros.Add("@IZONA", pharmacy.Zone.IZona);
                    }
                    if (pharmacy.ObvariaOdooId > 0)
                    {
                        _ldato.Parametros.Add("@IOBVARIAODOO", pharmacy.ObvariaOdooId);
                    }
                    else
                    {
                        _ldato.Parametros.Add("@IOBVARIAODOO", DBNull.Value);
                    }
                    
                    // Update reads back only Success, Response and Type, with no Id column.
                    _ldato.Esquema = GetEsquemaResult();
                    return await Task.FromResult(_ldato.EjecutarReader(new MessageResult(), "USP_SITE_MODFARMACIA", _ldato.Parametros, _ldato.Esquema, 30).Valor.Find(x => true));
                }
                catch (Exception ex)
                {
                    _logger.LogWarning("Method: {0}, Message: {1}", nameof(Update), ex.Message);
                    throw new Exception("Error al modificar farmacia.");
                }
            }
        }
        /// <summary>
        /// Elimina una farmacia de la base de datos.
        /// </summary>
        /// <param name="Id">Id Farmacia</param>
        /// <returns>Instancia del resultado</returns>
        public async Task<MessageResult> Delete(long Id)
        {
            using (SqlData _ldato = new SqlData(_connectionString, "Microsoft.Data.SqlClient"))
            {
                try
                {
                    // Delete sends only the id and reads the same three-column result as Update.
                    _ldato.Parametros.Add("@IDPHARMACY", Id);
                    _ldato.Esquema = GetEsquemaResult();
                    return await Task.FromResult(_ldato.EjecutarReader(new MessageResult(), "USP_SITE_ELIFARMACIA", _ldato.Parametros, _ldato.Esquema, 30).Valor.Find(x => true));
                }
                catch (Exception ex)
                {
                    _logger.LogWarning("Method: {0}, Message: {1}", nameof(Delete), ex.Message);
                    throw new Exception("Error al eliminar Farmacia.");
                }
            }
        }
        /// <summary>
        /// Generar Key de una farmacia
        /// </summary>
        /// <param name="Id">Id Farmacia</param>
        /// <returns>Instancia del resultado</returns>
        public async Task<MessageResult> GenerarKey(long Id)
        {
            using (SqlData _ldato = new SqlData(_connectionString, "Microsoft.Data.SqlClient"))
            {
                try
                {
                    // Same shape as Delete, differing only in the procedure called.
                    _ldato.Parametros.Add("@IDPHARMACY", Id);
                    _ldato.Esquema = GetEsquemaResult();
                    return await Task.FromResult(_ldato.EjecutarReader(new MessageResult(), "USP_SITE_GENERARKEY", _ldato.Parametros, _ldato.Esquema, 30).Valor.Find(x => true));
                }
                catch (Exception ex)
                {
                    _logger.LogWarning("Method: {0}, Message: {1}", nameof(GenerarKey), ex.Message);
                    throw new Exception("Error al Generar Key.");
                }
            }
        }
        #region Generic
        /// <summary>
        /// Obtiene el esquema para llenar la lista de esquemas
        /// </summary>
        /// <returns></returns>
        private Dictionary<string, string> GetEsquema()
        {
            // This full map is used only by ObtenerPorId. Dotted keys such as State.Id and
            // Cadena.Corporacion.Id name members of nested objects on Pharmacy.
            return new Dictionary<string, string>
            {
                { "Id", "IFARMACIA" },
                { "Name", "VDESCRIPCION" },
                { "Rif", "VRIF" },
                { "Direction", "VDIRECCION"},
                { "Mail", "VCORREO"},
                { "Phone", "VTELEFONO"},
                { "State.Id", "IESTADO" },
                { "State.Name", "VDESCRIPCIONESTADO" },
                { "City.Id", "ICIUDAD" },
                { "City.Name", "VDESCRIPCIONCIUDAD" },
                { "Codnena", "VCODNENA" },
                { "Latitud", "VLATITUD" },
                { "Longitud", "VLONGITUD" },
                { "UrlDefault", "URLDEFAULT" },
                { "UrlSiteBase", "URLSITEBASE" },
                { "Key", "VKEY" },
                { "Cadena.Id", "ICADENA" },
                { "Cadena.Corporacion.Id", "ICORPORACION" },
                { "Cadena.Name", "VDESCRIPCIONCADENA" },
                { "Zone.IZona", "IZONA" },
                { "Zone.VDescripcion", "VZONA" },
                { "Syncronization", "BSINCRONIZADO" },
                { "ObvariaOdooId", "IOBVARIAODOO" },
                { "Active", "BACTIVO" },
            };
        }
        /// <summary>
        /// Obtiene el esquema para llenar la lista de esquemas
        /// </summary>
        /// <returns></returns>
        private Dictionary<string, string> GetEsquemaMaster()
        {
            // Used by every list method. Besides dropping columns, it takes the state and city
            // names from ESTADO and CIUDAD rather than the VDESCRIPCIONESTADO and
            // VDESCRIPCIONCIUDAD columns of the full map.
            return new Dictionary<string, string>
            {
                { "Id", "IFARMACIA" },
                { "Name", "VDESCRIPCION" },
                { "Rif", "VRIF" },
                { "State.Id", "IESTADO" },
                { "State.Name", "ESTADO" },
                { "City.Id", "ICIUDAD" },
                { "City.Name", "CIUDAD" },
                { "Direction", "VDIRECCION" },
                { "Mail", "VCORREO" },
                { "Phone", "VTELEFONO" },
                { "Codnena", "VCODNENA" },
                { "Key", "VKEY" },
                { "UrlDefault", "URLDEFAULT" },
                { "Cadena.Id", "ICADENA" },
                { "Cadena.Corporacion.Id", "ICORPORACION" },
                { "Cadena.Name", "VDESCRIPCIONCADENA" },
                { "ObvariaOdooId", "IOBVARIAODOO" },
                { "Active", "BACTIVO" },
            };
        }
        /// <summary>
        /// Obtiene el esquema para llenar la lista de esquemas
        /// </summary>
        /// <returns></returns>
        private Dictionary<string, string> GetEsquemaProducto()
        {
            // Only GetStockPharmacy uses this map, for Product rows.
            return new Dictionary<string, string>
            {
                { "GTIN", "GTIN" },
                { "Description", "DESCRIPTION" },
                { "Type", "TYPE" },
                { "Quantity", "QUANTITY" },
                { "UnitPrice", "UNITPRICE" },
                { "OtherPrice", "OTHERPRICE" },
                { "Escala", "ESCALA" },
                { "UrlDefault", "URLDEFAULT" },
                { "UrlImage", "URLIMAGE" },
            };
        }
        /// <summary>
        /// Obtiene el esquema para llenar el resultado
        /// </summary>
        /// <returns>Diccionario con el mapeo</returns>
        private Dictionary<string, string> GetEsquemaResult()
        {
            // The values are nameof results, so renaming a MessageResult property changes the
            // mapped name with it.
            return new Dictionary<string, string>
            {
                { "Success", nameof(MessageResult.Success) },
                { "Response", nameof(MessageResult.Response) },
                { "Type", nameof(MessageResult.Type) },
            };
        }
        /// <summary>
        /// Obtiene el esquema para llenar el resultado
        /// </summary>
        /// <returns>Diccionario con el mapeo</returns>
        private Dictionary<string, string> GetCreateEsquemaResult()
        {
            // Matches the result map plus Id, whose value nameof(MessageCreateResult.Value)
            // evaluates to the text Value.
            return new Dictionary<string, string>
            {
                { "Success", nameof(MessageCreateResult.Success) },
                { "Response", nameof(MessageCreateResult.Response) },
                { "Type", nameof(MessageCreateResult.Type) },
                { "Id", nameof(MessageCreateResult.Value) },
            };
        }
        #endregion
        #region Dispose
        /// <summary>
        /// Overload para el metodo dispose.
        /// </summary>
        /// <param name="disposing">Variable que permite saber si ya se realizo el Dispose()</param>
        protected virtual void Dispose(bool disposing)
        {
            // Dispose only sets disposedValue, and repeated calls leave it true.
            if (!disposedValue)
            {
            }
            disposedValue = true;
        }
        /// <summary>
        /// Dispose.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            // GC.SuppressFinalize takes this instance off the finalization queue once Dispose has
            // run.
            GC.SuppressFinalize(this);
        }
        #endregion
    }
}
