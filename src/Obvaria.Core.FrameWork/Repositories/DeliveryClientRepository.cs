/*
 * Reads and writes delivery clients, client types, phone area codes and commercial allies by
 * running SQL Server stored procedures over the connection string named DefaultConnection. Each
 * public method follows the same path: it creates its own SqlData, fills Parametros, sets Esquema
 * from one of the private schema methods, runs the procedure with a 30-second timeout and disposes
 * the SqlData in finally. Any failure is logged as a warning with the original message and
 * rethrown as a new plain Exception with a fixed text and no inner exception. Phone area codes are
 * the only cached data, held in static fields shared by every instance for 30 minutes.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Threading.Tasks;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Logging;
using Obvaria.Core.DataProvider.Data;
using Obvaria.Core.FrameWork.Models;
using Obvaria.Core.FrameWork.Services;

namespace Obvaria.Core.FrameWork.Repositories
{
    /// <summary>
    /// Holds no open connection between calls, so one instance can serve any number of calls in
    /// turn.
    /// </summary>
    public class DeliveryClientRepository : IDeliveryClient, IDisposable
    {
        #region Private Atributos

        /// <summary>
        /// Only records that Dispose has run; the class owns no resource to release.
        /// </summary>
        private bool disposedValue;
        private readonly ILogger _logger;
        private readonly IConfiguration _configuration;
        /// <summary>
        /// Read once in the constructor, so a changed configuration value takes effect only for
        /// instances created afterwards.
        /// </summary>
        private string _connectionString { get; set; }

        #endregion

        #region Campos estáticos

        /// <summary>
        /// Static, so the cached list is shared by all instances; stays null until the first
        /// successful load.
        /// </summary>
        private static List<string> _phoneAreaCodes;
        /// <summary>
        /// DateTime.MinValue makes the first age check fail even if a list were present, forcing a
        /// load.
        /// </summary>
        private static DateTime _phoneAreaCodesTime = DateTime.MinValue;
        /// <summary>
        /// Age limit for the cache; a list loaded 29 minutes ago is returned as is, while one
        /// loaded 30 minutes ago is reloaded.
        /// </summary>
        private static readonly TimeSpan PhoneAreaCodesTtl = TimeSpan.FromMinutes(30);

        #endregion

        #region Constructors

        public DeliveryClientRepository(IConfiguration configuration, ILogger<DeliveryClientRepository> logger)
        {
            _logger = logger;
            _configuration = configuration;
            _connectionString = _configuration.GetConnectionString("DefaultConnection");
        }

        #endregion

        #region Interface Implementation

        public async Task<List<string>> GetPhoneAreaCodes()
        {
            // The field is read once into a local, so the list that passes the null check is the
            // same list that is returned, even if another call replaces the field in between.
            var cached = _phoneAreaCodes;
            // Ages are measured with local DateTime.Now on both sides, so a change of the machine
            // clock shifts when the cache expires.
            if (cached != null && DateTime.Now - _phoneAreaCodesTime < PhoneAreaCodesTtl)
            {
                return cached;
            }

            // A fresh SqlData is built per call and disposed in finally, so no state carries over
            // from earlier calls.
            SqlData _ldato = new SqlData(_connectionString, "Microsoft.Data.SqlClient");

            try
            {
                // No parameters are added, so the empty Parametros collection is passed.
                var _response = await _ldato.EjecutarDataTableAsync("USP_DSF_GETCODIGOSAREATELEFONO", _ldato.Parametros, commandTimeout: 30);
                var _dataTable = _response.Valor;

                // A null table becomes an exception here, which the catch below then replaces with
                // the generic area-code error.
                if (_dataTable == null)
                {
                    throw new Exception("USP_DSF_GETCODIGOSAREATELEFONO no devolvió datos.");
                }

                var _result = new List<string>();
                foreach (DataRow _row in _dataTable.Rows)
                {
                    // Each VCODIGO value is converted to text and trimmed; a DBNull value becomes
                    // an empty string, and duplicates and row order are kept as returned.
                    _result.Add(_row["VCODIGO"].ToString().Trim());
                }

                // The returned list and the cached list are the same instance, so later callers
                // within the age limit see any change a caller makes to it.
                _phoneAreaCodes = _result;
                _phoneAreaCodesTime = DateTime.Now;

                return _result;
            }
            catch (Exception ex)
            {
                _logger.LogWarning("Method: {0}, Message: {1}", "GetPhoneAreaCodes", ex.Message);
                // Nothing is cached on failure, so the next call queries the database again.
                throw new Exception("Error al consultar los códigos de área telefónicos.");
            }
            finally
            {
                if (_ldato != null)
                {
                    _ldato.Dispose();
                }
            }
        }

        /// <summary>
        /// EjecutarReader runs synchronously on the calling thread; Task.FromResult only wraps the
        /// finished list.
        /// </summary>
        public async Task<List<DeliveryClientType>> GetDeliveryClientTypes()
        {
            SqlData _ldato = new SqlData(_connectionString, "Microsoft.Data.SqlClient");

            try
            {
                // The schema maps DeliveryClientType property names to the column names returned
                // by the procedure.
                _ldato.Esquema = GetEsquemaClienteTipo();
                var _response = _ldato.EjecutarReader<DeliveryClientType>(new DeliveryClientType(), "USP_DSF_CONCLIENTETIPO", _ldato.Parametros, _ldato.Esquema, commandTimeout: 30);

                return await Task.FromResult(_response.Valor);
            }
            catch (Exception ex)
            {
                _logger.LogWarning("Method: {0}, Message: {1}", "GetDeliveryClientById", ex.Message);
                throw new Exception("Error GetDeliveryClientById.");
            }
            finally
            {
                if (_ldato != null)
                {
                    _ldato.Dispose();
                }
            }
        }

        /// <summary>
        /// VReferencia and VDescripcion are uppercased without a null check, so a null value throws
        /// and surfaces as the generic registration error.
        /// </summary>
        public async Task<MessageResult> Add(DeliveryClient client, int? cityId)
        {
            SqlData _ldato = new SqlData(_connectionString, "Microsoft.Data.SqlClient");

            try
            {
                _ldato.Parametros.Add("@VREFERENCIA", client.VReferencia.ToUpper());
                _ldato.Parametros.Add("@VDESCRIPCION", client.VDescripcion.ToUpper());

                // A client type of zero or below is sent as NULL instead of the number.
                if (client.IClienteTipo > 0)
                {
                    _ldato.Parametros.Add("@ICLIENTETIPO", client.IClienteTipo);
                }
                else
                {
                    _ldato.Parametros.Add("@ICLIENTETIPO", DBNull.Value);
                }

                // A null city is sent as NULL; any other value, zero included, is sent as given.
                if (cityId == null)
                {
                    _ldato.Parametros.Add("@ICIUDAD", DBNull.Value);
                }
                else
                {
                    _ldato.Parametros.Add("@ICIUDAD", cityId);
                }

                // Phone and address follow the same rule: null or empty becomes NULL, anything
                // else is uppercased.
                if (string.IsNullOrEmpty(client.VTelefono))
                {
                    _ldato.Parametros.Add("@VTELEFONO", DBNull.Value);
                }
                else
                {
                    _ldato.Parametros.Add("@VTELEFONO", client.VTelefono.ToUpper());
                }

                if (string.IsNullOrEmpty(client.VDireccion))
                {
                    _ldato.Parametros.Add("@VDIRECCION", DBNull.Value);
                }
                else
                {
                    _ldato.Parametros.Add("@VDIRECCION", client.VDireccion.ToUpper());
                }

                _ldato.Esquema = GetSchemeResult();
                var _response = _ldato.EjecutarReader<MessageResult>(new MessageResult(), "USP_SITE_INCCLIENTE", _ldato.Parametros, _ldato.Esquema, commandTimeout: 30);
                // Find with an always-true predicate returns the first row, or null when the
                // procedure returns none.
                return await Task.FromResult(_response.Valor.Find(x => true));
            }
            catch (Exception ex)
            {
                _logger.LogWarning("Method: {0}, Message: {1}", "Add", ex.Message);
                throw new Exception("Error al registrar template.");
            }
            finally
            {
                if (_ldato != null)
                {
                    _ldato.Dispose();
                }
            }
        }

        /// <summary>
        /// Unlike Add, only VReferencia is uppercased, null description, phone and address become
        /// empty strings rather than NULL, and a city of zero or below becomes NULL; for example
        /// cityId 0 is sent as 0 by Add but as NULL here.
        /// </summary>
        public async Task<MessageResult> Update(DeliveryClient client, int? cityId)
        {
            SqlData _ldato = new SqlData(_connectionString, "Microsoft.Data.SqlClient");

            try
            {
                _ldato.Parametros.Add("@VREFERENCIA", client.VReferencia.ToUpper());
                // The cast to object lets both branches of the conditional share one type, so
                // either the number or DBNull.Value is added.
                _ldato.Parametros.Add("@ICLIENTETIPO", client.IClienteTipo > 0 ? (object)client.IClienteTipo : DBNull.Value);
                _ldato.Parametros.Add("@VDESCRIPCION", client.VDescripcion ?? string.Empty);
                _ldato.Parametros.Add("@VTELEFONO", client.VTelefono ?? string.Empty);
                _ldato.Parametros.Add("@ICIUDAD", cityId != null && cityId > 0 ? (object)cityId : DBNull.Value);
                _ldato.Parametros.Add("@VDIRECCION", client.VDireccion ?? string.Empty);

                _ldato.Esquema = GetSchemeResult();
                var _response = _ldato.EjecutarReader<MessageResult>(new MessageResult(), "USP_SITE_ACTCLIENTE", _ldato.Parametros, _ldato.Esquema, commandTimeout: 30);
                // Returns the first MessageResult row, or null when the procedure returns no rows.
                return await Task.FromResult(_response.Valor.Find(x => true));
            }
            catch (Exception ex)
            {
                _logger.LogWarning("Method: {0}, Message: {1}", "Update", ex.Message);
                throw new Exception("Error al actualizar el cliente.");
            }
            finally
            {
                if (_ldato != null)
                {
                    _ldato.Dispose();
                }
            }
        }

        /// <summary>
        /// A null reference is sent as an empty string, and the flag is passed as a bit value.
        /// </summary>
        public async Task<MessageResult> SetStatus(string reference, bool active)
        {
            SqlData _ldato = new SqlData(_connectionString, "Microsoft.Data.SqlClient");

            try
            {
                // Only the reference identifies the client; no other client fields are sent.
                _ldato.Parametros.Add("@VREFERENCIA", reference ?? string.Empty);
                _ldato.Parametros.Add("@BACTIVO", active);

                _ldato.Esquema = GetSchemeResult();
                var _response = _ldato.EjecutarReader<MessageResult>(new MessageResult(), "USP_SITE_ESTCLIENTE", _ldato.Parametros, _ldato.Esquema, commandTimeout: 30);
                return await Task.FromResult(_response.Valor.Find(x => true));
            }
            catch (Exception ex)
            {
                _logger.LogWarning("Method: {0}, Message: {1}", "SetStatus", ex.Message);
                throw new Exception("Error al cambiar el estado del cliente.");
            }
            finally
            {
                if (_ldato != null)
                {
                    _ldato.Dispose();
                }
            }
        }

        /// <summary>
        /// Paging values are passed unchanged, with no range check on start or length.
        /// </summary>
        public async Task<List<DeliveryClientListItem>> GetDeliveryClientsPaged(string search, bool? active, int start, int length)
        {
            SqlData _ldato = new SqlData(_connectionString, "Microsoft.Data.SqlClient");

            try
            {
                // A null, empty or whitespace-only search is sent as NULL; otherwise surrounding
                // spaces are trimmed, so "  ana " is sent as "ana".
                _ldato.Parametros.Add("@VBUSCAR", string.IsNullOrWhiteSpace(search) ? (object)DBNull.Value : search.Trim());
                // A null active flag is sent as NULL rather than false.
                _ldato.Parametros.Add("@BACTIVO", active.HasValue ? (object)active.Value : DBNull.Value);
                _ldato.Parametros.Add("@INICIO", start);
                _ldato.Parametros.Add("@CANTIDAD", length);

                // The paged schema includes ITotal, so the total count arrives as a column on each
                // returned row.
                _ldato.Esquema = GetEsquemaClientePaginado();
                var _response = _ldato.EjecutarReader<DeliveryClientListItem>(new DeliveryClientListItem(), "USP_DSF_GETCLIENTESPAGINADO", _ldato.Parametros, _ldato.Esquema, commandTimeout: 30);

                return await Task.FromResult(_response.Valor);
            }
            catch (Exception ex)
            {
                _logger.LogWarning("Method: {0}, Message: {1}", "GetDeliveryClientsPaged", ex.Message);
                throw new Exception("Error al consultar los clientes.");
            }
            finally
            {
                if (_ldato != null)
                {
                    _ldato.Dispose();
                }
            }
        }

        /// <summary>
        /// Returns null when no row matches the id.
        /// </summary>
        public async Task<DeliveryClient> GetDeliveryClientById(long id)
        {
            SqlData _ldato = new SqlData(_connectionString, "Microsoft.Data.SqlClient");

            try
            {
                _ldato.Parametros.Add("@ID", id);

                _ldato.Esquema = GetEsquemaCliente();
                var _response = _ldato.EjecutarReader<DeliveryClient>(new DeliveryClient(), "USP_DSF_GETCLIENTESPORID", _ldato.Parametros, _ldato.Esquema, commandTimeout: 30);

                // Only the first row is kept if the procedure returns several.
                return await Task.FromResult(_response.Valor.Find(x => true));
            }
            catch (Exception ex)
            {
                _logger.LogWarning("Method: {0}, Message: {1}", "GetDeliveryClientById", ex.Message);
                throw new Exception("Error GetDeliveryClientById.");
            }
            finally
            {
                if (_ldato != null)
                {
                    _ldato.Dispose();
                }
            }
        }

        /// <summary>
        /// The value is passed unchanged, null included, and null is returned when no row matches.
        /// </summary>
        public async Task<DeliveryClient> GetDeliveryClientByReference(string reference)
        {
            SqlData _ldato = new SqlData(_connectionString, "Microsoft.Data.SqlClient");

            try
            {
                // This procedure's parameter is named @REFERENCE, not @VREFERENCIA as in the write
                // procedures.
                _ldato.Parametros.Add("@REFERENCE", reference);

                _ldato.Esquema = GetEsquemaCliente();
                var _response = _ldato.EjecutarReader<DeliveryClient>(new DeliveryClient(), "USP_DSF_GETCLIENTESPORREFERENCIA", _ldato.Parametros, _ldato.Esquema, commandTimeout: 30);

                return await Task.FromResult(_response.Valor.Find(x => true));
            }
            catch (Exception ex)
            {
                _logger.LogWarning("Method: {0}, Message: {1}", "GetDeliveryClientByReference", ex.Message);
                throw new Exception("Error GetDeliveryClientByReference.");
            }
            finally
            {
                if (_ldato != null)
                {
                    _ldato.Dispose();
                }
            }
        }

        /// <summary>
        /// Returns the first ally row for the code, or null when none matches.
        /// </summary>
        public async Task<AliadoComercial> GetAliadoComercialByCode(string code)
        {
            SqlData _ldato = new SqlData(_connectionString, "Microsoft.Data.SqlClient");

            try
            {
                _ldato.Parametros.Add("@VCODIGO", code);

                _ldato.Esquema = GetEsquemaAliadoComercial();
                var _response = _ldato.EjecutarReader<AliadoComercial>(new AliadoComercial(), "USP_DSF_GETALIADOCOMERCIAL_CODIGO", _ldato.Parametros, _ldato.Esquema, commandTimeout: 30);

                return await Task.FromResult(_response.Valor.Find(x => true));
            }
            catch (Exception ex)
            {
                _logger.LogWarning("Method: {0}, Message: {1}", "GetAliadoComercialByCode", ex.Message);
                throw new Exception("Error GetAliadoComercialByCode.");
            }
            finally
            {
                if (_ldato != null)
                {
                    _ldato.Dispose();
                }
            }
        }

        #endregion

        #region SQL Schemas

        /// <summary>
        /// Keys are property names and values are result column names; GetDeliveryClientTypes
        /// relies on this mapping to fill each object.
        /// </summary>
        private Dictionary<string, string> GetEsquemaClienteTipo()
        {
            return new Dictionary<string, string>()
            {
                { "IClienteTipo", "ICLIENTETIPO" },
                { "VDescripcion", "VDESCRIPCION" },

                { "DActReg", "DACTREG" },
                { "DUltSin", "DULTSIN" },
            };
        }


        /// <summary>
        /// Shared by both single-client lookups; the dotted keys name members of the client's
        /// AliadoComercial, filled from the IALIADO, VALIADO and VCODIGO columns, with VALIADO
        /// going to its VDescripcion.
        /// </summary>
        private Dictionary<string, string> GetEsquemaCliente()
        {
            return new Dictionary<string, string>()
            {
                { "ICliente", "ICLIENTE" },
                { "VReferencia", "VREFERENCIA" },
                { "VDescripcion", "VDESCRIPCION" },
                { "NSaldo", "NSALDO" },
                { "IGrupo", "IGRUPO" },
                { "ILocalidad", "ILOCALIDAD" },
                { "VDireccion", "VDIRECCION" },
                { "VCiudad", "VCIUDAD" },
                { "VTelefono", "VTELEFONO" },
                { "TContribuyente", "TCONTRIBUYENTE" },
                { "IDiasCredito", "IDIASCREDITO" },
                { "IClienteTipo", "ICLIENTETIPO" },
                { "IClienteAFacturar", "ICLIENTEAFACTURAR" },
                { "NLimiteCredito", "NLIMITECREDITO" },
                { "VTipoMoneda", "VTIPOMONEDA" },
                { "IPuntos", "IPUNTOS" },
                { "DUltCompra", "DULTCOMPRA" },

                { "BSincronizado", "BSINCRONIZADO" },
                { "BActivo", "BACTIVO" },
                { "DActReg", "DACTREG" },
                { "DUltSin", "DULTSIN" },

                { "AliadoComercial.IAliado", "IALIADO" },
                { "AliadoComercial.VDescripcion", "VALIADO" },
                { "AliadoComercial.VCodigo", "VCODIGO" },
            };
        }

        /// <summary>
        /// Narrower than the full client schema and adds VClienteTipo and ITotal, which the paged
        /// procedure returns alongside each row.
        /// </summary>
        private Dictionary<string, string> GetEsquemaClientePaginado()
        {
            return new Dictionary<string, string>()
            {
                { "ICliente", "ICLIENTE" },
                { "VReferencia", "VREFERENCIA" },
                { "VDescripcion", "VDESCRIPCION" },
                { "VTelefono", "VTELEFONO" },
                { "VCiudad", "VCIUDAD" },
                { "VDireccion", "VDIRECCION" },
                { "IClienteTipo", "ICLIENTETIPO" },
                { "VClienteTipo", "VCLIENTETIPO" },
                { "BActivo", "BACTIVO" },
                { "BSincronizado", "BSINCRONIZADO" },
                { "DActReg", "DACTREG" },
                { "DUltSin", "DULTSIN" },
                { "ITotal", "ITOTAL" },
            };
        }


        /// <summary>
        /// Maps the ally columns, including BCodigo and VCodigo, for GetAliadoComercialByCode.
        /// </summary>
        private Dictionary<string, string> GetEsquemaAliadoComercial()
        {
            return new Dictionary<string, string>()
            {
                { "IAliado", "IALIADO" },
                { "VReferencia", "VREFERENCIA" },
                { "VDescripcion", "VDESCRIPCION" },
                { "VCorreo", "VCORREO" },
                { "VTelefono", "VTELEFONO" },
                { "VDireccion", "VDIRECCION" },

                { "DActReg", "DACTREG" },
                { "DUltSin", "DULTSIN" },
                { "BSincronizado", "BSINCRONIZADO" },
                { "BActivo", "BACTIVO" },
                { "BCodigo", "BCODIGO" },
                { "VCodigo", "VCODIGO" },
            };
        }

        /// <summary>
        /// One schema serves Add, Update and SetStatus, which all read a single SUCCESS, RESPONSE
        /// and TYPE row into MessageResult.
        /// </summary>
        private Dictionary<string, string> GetSchemeResult()
        {
            return new Dictionary<string, string>()
            {
                { "Success", "SUCCESS" },
                { "Response", "RESPONSE" },
                { "Type", "TYPE" },
            };
        }



        #endregion

        #region IDisposable Support
        /// <summary>
        /// Sets the flag only on the first call; later calls do nothing, and the disposing argument
        /// is not used.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                disposedValue = true;
            }
        }
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion
    }
}
