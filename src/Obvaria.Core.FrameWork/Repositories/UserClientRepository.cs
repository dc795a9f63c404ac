/*
 * Stores and reads pharmacy client accounts, billing clients and password-reset records through
 * stored procedures on the "DefaultConnection" database. Every public method follows one pattern:
 * open a new SqlData, fill its Parametros, pick a column map (Esquema) and run EjecutarReader,
 * then dispose it in finally. Write operations return the first MessageResult row, built with
 * GetEsquemaResult. Reads map rows into UserClient or UserResetPassword using GetEsquema or
 * GetEsquemaReset. Passwords go through Encript before they are sent, so stored and supplied
 * values are produced the same way. Failures are logged as warnings and rethrown as a generic
 * exception carrying a fixed message.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Logging;
using Obvaria.Core.DataProvider.Data;
using Obvaria.Core.FrameWork.Models;
using Obvaria.Core.FrameWork.Helpers;
using Obvaria.Core.FrameWork.Services;

namespace Obvaria.Core.FrameWork.Repositories
{
    /// <summary>
    /// Holds no connection or command between calls, so one instance can serve many calls; the only
    /// state is the connection string read at construction.
    /// </summary>
    public class UserClientRepository : IUserClient, IDisposable
    {
        private readonly ILogger _logger;
        private readonly IConfiguration _configuration;
        /// <summary>
        /// Read once in the constructor and passed to each new SqlData, so a configuration change
        /// after construction is not seen by this instance.
        /// </summary>
        private string _connectionString { get; set; }        

        /// <summary>
        /// GetConnectionString looks up ConnectionStrings:DefaultConnection; if that key is absent
        /// the value is null, and every method hands that null on to SqlData.
        /// </summary>
        public UserClientRepository(IConfiguration configuration, ILogger<UserClientRepository> logger)
        {
            _logger = logger;
            _configuration = configuration;
            _connectionString = _configuration.GetConnectionString("DefaultConnection");
        }

        /// <summary>
        /// Registers a client account under pharmacy IdPharm; the stored procedure decides the
        /// outcome, which comes back as a MessageResult rather than an exception.
        /// </summary>
        public async Task<MessageResult> Create(UserClient User)
        {
            // A fresh SqlData per call keeps parameter lists from leaking between calls; the
            // finally block disposes it whether the call returns or throws.
            SqlData _ldato = new SqlData(_connectionString, "Microsoft.Data.SqlClient");

            try
            {
                _ldato.Parametros.Add("@IDPHARM", User.IdPharm);
                _ldato.Parametros.Add("@NAME", User.Name);
                _ldato.Parametros.Add("@LASTNAME", User.LastName);
                _ldato.Parametros.Add("@EMAIL", User.Email);
                // Only the Encript output goes to the database, the same transform Auntenticate
                // applies later, so the two values can match.
                _ldato.Parametros.Add("@PASSWORD", Encript(User.Password));
                _ldato.Parametros.Add("@PHONE", User.CellPhone);
                _ldato.Parametros.Add("@CEDRIF", User.CedRif);
                // The result map is needed because the procedure answers with a
                // Success/Response/Type row, not a client row.
                _ldato.Esquema = GetEsquemaResult();

                // Find(x => true) yields the first row, or null when the procedure returns none.
                // Task.FromResult wraps a result that is already computed, so the query runs
                // synchronously before the method returns.
                return await Task.FromResult(_ldato.EjecutarReader(new MessageResult(), "USP_PHARM_ADD_FARMACIACLIENTE", _ldato.Parametros, _ldato.Esquema, 30).Valor.Find(x => true));
            }
            catch (Exception ex)
            {
                // Only ex.Message is logged, and the new exception has no inner exception, so
                // callers see just the fixed Spanish text.
                _logger.LogWarning("Method: {0}, Message: {1}", "Create", ex.Message);
                throw new Exception("Error al registrar usuario Cliente.");
            }
            finally
            {
                _ldato.Dispose();
            }
        }

        /// <summary>
        /// Adds a billing client, with no email or password, through a different procedure than
        /// Create; a null State or City throws inside the try and surfaces as the generic
        /// registration error.
        /// </summary>
        public async Task<MessageResult> AddClient(UserClient User)
        {
            SqlData _ldato = new SqlData(_connectionString, "Microsoft.Data.SqlClient");

            try
            {
                _ldato.Parametros.Add("@NAME", User.Name);
                _ldato.Parametros.Add("@LASTNAME", User.LastName);
                _ldato.Parametros.Add("@ADDRESS", User.Address);
                _ldato.Parametros.Add("@IDSTATE", User.State.Id);
                _ldato.Parametros.Add("@IDCITY", User.City.Id);
                _ldato.Parametros.Add("@PHONE", User.CellPhone);
                _ldato.Parametros.Add("@CEDRIF", User.CedRif);
                _ldato.Esquema = GetEsquemaResult();

                return await Task.FromResult(_ldato.EjecutarReader(new MessageResult(), "USP_PHARM_ADD_CLIENTEFACTURA", _ldato.Parametros, _ldato.Esquema, 30).Valor.Find(x => true));
            }
            catch (Exception ex)
            {
                _logger.LogWarning("Method: {0}, Message: {1}", "AddClient", ex.Message);
                throw new Exception("Error al registrar usuario Cliente.");
            }
            finally
            {
                _ldato.Dispose();
            }
        }

        /// <summary>
        /// Identifies the row by User.Id and rewrites the address, location, zip, phone and CedRif
        /// fields; unlike Create, it never touches email or password.
        /// </summary>
        public async Task<MessageResult> Update(UserClient User)
        {
            SqlData _ldato = new SqlData(_connectionString, "Microsoft.Data.SqlClient");

            try
            {
                _ldato.Parametros.Add("@IDCLIENT", User.Id);
                _ldato.Parametros.Add("@NAME", User.Name);
                _ldato.Parametros.Add("@LASTNAME", User.LastName);
                _ldato.Parametros.Add("@ADDRESS", User.Address);
                _ldato.Parametros.Add("@IDSTATE", User.State.Id);
                _ldato.Parametros.Add("@IDCITY", User.City.Id);
                _ldato.Parametros.Add("@ZIPCODE", User.ZipCode);
                _ldato.Parametros.Add("@PHONE", User.CellPhone);
                _ldato.Parametros.Add("@CEDRIF", User.CedRif);
                _ldato.Esquema = GetEsquemaResult();

                return await Task.FromResult(_ldato.EjecutarReader(new MessageResult(), "USP_PHARM_MOD_FARMACIACLIENTE", _ldato.Parametros, _ldato.Esquema, 30).Valor.Find(x => true));
            }
            catch (Exception ex)
            {
                _logger.LogWarning("Method: {0}, Message: {1}", "Update", ex.Message);
                throw new Exception("Error al modificar usuario Cliente.");
            }
            finally
            {
                _ldato.Dispose();
            }
        }

        /// <summary>
        /// The caller-supplied current password is hashed the same way as the new one, so the
        /// procedure receives two comparable values.
        /// </summary>
        public async Task<MessageResult> ResetPassword(long Id, string NewPassword, string CurrentPassword)
        {
            SqlData _ldato = new SqlData(_connectionString, "Microsoft.Data.SqlClient");

            try
            {
                _ldato.Parametros.Add("@IDCLIENT", Id);
                _ldato.Parametros.Add("@PASSWORD", Encript(NewPassword));
                _ldato.Parametros.Add("@CURRENTPWD", Encript(CurrentPassword));
                _ldato.Esquema = GetEsquemaResult();

                return await Task.FromResult(_ldato.EjecutarReader(new MessageResult(), "USP_PHARM_MOD_LOG_RESETPASSWORD", _ldato.Parametros, _ldato.Esquema, 30).Valor.Find(x => true));
            }
            catch (Exception ex)
            {
                _logger.LogWarning("Method: {0}, Message: {1}", "ResetPassword", ex.Message);
                throw new Exception("Error al modificar contraseña.");
            }
            finally
            {
                _ldato.Dispose();
            }
        }

        public async Task<MessageResult> ResetPassword(long Id, string NewPassword)
        {
            SqlData _ldato = new SqlData(_connectionString, "Microsoft.Data.SqlClient");

            try
            {
                _ldato.Parametros.Add("@IDCLIENT", Id);
                _ldato.Parametros.Add("@PASSWORD", Encript(NewPassword));
                _ldato.Parametros.Add("@CURRENTPWD", System.DBNull.Value);
                _ldato.Esquema = GetEsquemaResult();

                return await Task.FromResult(_ldato.EjecutarReader(new MessageResult(), "USP_PHARM_MOD_LOG_RESETPASSWORD", _ldato.Parametros, _ldato.Esquema, 30).Valor.Find(x => true));
            }
            catch (Exception ex)
            {
                _logger.LogWarning("Method: {0}, Message: {1}", "ResetPassword", ex.Message);
                throw new Exception("Error al modificar contraseña.");
            }
            finally
            {
                _ldato.Dispose();
            }
        }

        /// <summary>
        /// Stores KeyWord and UrlResponse as given, without hashing; GetByKeyWord later looks the
        /// record up by this same keyword.
        /// </summary>
        public async Task<MessageResult> AddResetPassword(long Id, string KeyWord, string UrlResponse)
        {
            SqlData _ldato = new SqlData(_connectionString, "Microsoft.Data.SqlClient");

            try
            {
                _ldato.Parametros.Add("@IDCLIENT", Id);
                _ldato.Parametros.Add("@KEYWORD", KeyWord);
                _ldato.Parametros.Add("@URLRESPONSE", UrlResponse);
                _ldato.Esquema = GetEsquemaResult();

                return await Task.FromResult(_ldato.EjecutarReader(new MessageResult(), "USP_PHARM_ADD_LOG_RESETPASSWORD", _ldato.Parametros, _ldato.Esquema, 30).Valor.Find(x => true));
            }
            catch (Exception ex)
            {
                _logger.LogWarning("Method: {0}, Message: {1}", "AddResetPassword", ex.Message);
                throw new Exception("Error al modificar contraseña.");
            }
            finally
            {
                _ldato.Dispose();
            }
        }

        /// <summary>
        /// Returns true only when the first result row has Success set; otherwise it returns false.
        /// If the procedure returns no row, Find yields null and reading Success throws, which
        /// reaches the caller as the generic authentication error.
        /// </summary>
        public async Task<bool> Auntenticate(int PharmId, string Email, string Password)
        {
            SqlData _ldato = new SqlData(_connectionString, "Microsoft.Data.SqlClient");
            // The hash is computed before the try, so an exception thrown by Encript is neither
            // logged nor wrapped, and SqlData is not disposed in that case.
            string strPassword = Encript(Password);

            try
            {
                bool valido = false;

                _ldato.Parametros.Add("@IDPHARM", PharmId);
                _ldato.Parametros.Add("@EMAIL", Email);
                _ldato.Parametros.Add("@PASSWORD", strPassword);
                _ldato.Esquema = GetEsquemaResult();

                if (_ldato.EjecutarReader(new MessageResult(), "USP_PHARM_FARMACIACLIENTE_AUTHENTICATE", _ldato.Parametros, _ldato.Esquema, 30).Valor.Find(x => true).Success)
                {
                    valido = true;
                }

                return await Task.FromResult(valido);
            }
            catch (Exception ex)
            {
                _logger.LogWarning("Method: {0}, Message: {1}", "Auntenticate", ex.Message);
                throw new Exception("Error al autenticar usuario.");
            }
            finally
            {
                _ldato.Dispose();
            }
        }

        /// <summary>
        /// Looks up one account by pharmacy and email, mapped with GetEsquema; returns null when no
        /// row matches.
        /// </summary>
        public async Task<UserClient> GetByEmail(int PharmId, string eMail)
        {
            SqlData _ldato = new SqlData(_connectionString, "Microsoft.Data.SqlClient");

            try
            {
                _ldato.Parametros.Add("@IDPHARM", PharmId);
                _ldato.Parametros.Add("@EMAIL", eMail);
                _ldato.Esquema = GetEsquema();

                return await Task.FromResult(_ldato.EjecutarReader(new UserClient(), "USP_PHARM_GET_ITEM_FARMACIACLIENTE", _ldato.Parametros, _ldato.Esquema, 30).Valor.Find(x => true));
            }
            catch (Exception ex)
            {
                _logger.LogWarning("Method: {0}, Message: {1}", "GetByEmail", ex.Message);
                throw new Exception("Error to try of get User Client.");
            }
            finally
            {
                _ldato.Dispose();
            }
        }

        public async Task<UserClient> GetById(long Id)
        {
            SqlData _ldato = new SqlData(_connectionString, "Microsoft.Data.SqlClient");

            try
            {
                _ldato.Parametros.Add("@IDCLIENT", Id);
                _ldato.Esquema = GetEsquema();

                return await Task.FromResult(_ldato.EjecutarReader(new UserClient(), "USP_PHARM_GET_ITEM_FARMACIACLIENTE_BY_ID", _ldato.Parametros, _ldato.Esquema, 30).Valor.Find(x => true));
            }
            catch (Exception ex)
            {
                _logger.LogWarning("Method: {0}, Message: {1}", "GetById", ex.Message);
                throw new Exception("Error to try of get User Client.");
            }
            finally
            {
                _ldato.Dispose();
            }
        }

        public async Task<UserClient> GetClientById(string VRif)
        {
            SqlData _ldato = new SqlData(_connectionString, "Microsoft.Data.SqlClient");

            try
            {
                _ldato.Parametros.Add("@IDCLIENT", DBNull.Value);
                _ldato.Parametros.Add("@VRIF", VRif);
                _ldato.Esquema = GetEsquema();

                return await Task.FromResult(_ldato.EjecutarReader(new UserClient(), "USP_PHARM_GET_ITEM_CLIENTEFACTURA_BY_ID", _ldato.Parametros, _ldato.Esquema, 30).Valor.Find(x => true));
            }
            catch (Exception ex)
            {
                _logger.LogWarning("Method: {0}, Message: {1}", "GetClientById", ex.Message);
                throw new Exception("Error to try of get User Client.");
            }
            finally
            {
                _ldato.Dispose();
            }
        }

        public async Task<List<UserClient>> GetAll()
        {
            SqlData _ldato = new SqlData(_connectionString, "Microsoft.Data.SqlClient");

            try
            {
                _ldato.Parametros.Add("@IDPHARM", DBNull.Value);
                _ldato.Esquema = GetEsquema();

                return await Task.FromResult(_ldato.EjecutarReader(new UserClient(), "USP_PHARM_GET_ITEMS_MASTER_CLIENTS", _ldato.Parametros, _ldato.Esquema, 30).Valor);
            }
            catch (Exception ex)
            {
                _logger.LogWarning("Method: {0}, Message: {1}", "GetAll", ex.Message);
                throw new Exception("Error to try of get User Clients All.");
            }
            finally
            {
                _ldato.Dispose();
            }
        }

        public async Task<List<UserClient>> GetAllByPharmacy(int PharmId)
        {
            SqlData _ldato = new SqlData(_connectionString, "Microsoft.Data.SqlClient");

            try
            {
                _ldato.Parametros.Add("@IDPHARM", PharmId);
                _ldato.Esquema = GetEsquema();

                return await Task.FromResult(_ldato.EjecutarReader(new UserClient(), "USP_PHARM_GET_ITEMS_MASTER_CLIENTS", _ldato.Parametros, _ldato.Esquema, 30).Valor);
            }
            catch (Exception ex)
            {
                _logger.LogWarning("Method: {0}, Message: {1}", "GetAllByPharmacy", ex.Message);
                throw new Exception("Error to try of get User Clients All.");
            }
            finally
            {
                _ldato.Dispose();
            }
        }

        public async Task<UserResetPassword> GetByKeyWord(string KeyWord)
        {
            SqlData _ldato = new SqlData(_connectionString, "Microsoft.Data.SqlClient");

            try
            {
                _ldato.Parametros.Add("@ID", DBNull.Value);
                _ldato.Parametros.Add("@KEYWORD", KeyWord);
                _ldato.Esquema = GetEsquemaReset();

                return await Task.FromResult(_ldato.EjecutarReader(new UserResetPassword(), "USP_PHARM_GET_ITEMS_LOG_RESETPASSWORD", _ldato.Parametros, _ldato.Esquema, 30).Valor.Find(x => true));
            }
            catch (Exception ex)
            {
                _logger.LogWarning("Method: {0}, Message: {1}", "GetByKeyWord", ex.Message);
                throw new Exception("Error to try of get User Client.");
            }
            finally
            {
                _ldato.Dispose();
            }
        }

        /// <summary>
        /// Every password sent by this class passes through here with the same SHA256 setting and
        /// the same fixed key and salt arguments, so a given input always goes through the same
        /// call.
        /// </summary>
        private string Encript(string Password)
        {
            Encriptation _encriptation = new Encriptation();
            return _encriptation.GenerarHash(Encriptation.BitHash.SHA256, Password, "<password-hash-key>", "<password-hash-salt>", 1);
        }

        /// <summary>
        /// Keys are UserClient member paths and values are result column names; dotted keys such as
        /// "State.Id" address a member of a nested object. Any column added to the procedures must
        /// be added here before it reaches the model.
        /// </summary>
        private Dictionary<string, string> GetEsquema()
        {
            return new Dictionary<string, string>()
            {
                { "Id", "IDCLIENT" },
                { "Name", "NAME" },
                { "LastName", "LASTNAME" },
                { "Email", "EMAIL" },
                { "CellPhone", "PHONE" },
                { "CedRif", "CEDRIF" },
                { "DateAdd", "DATEADD" },
                { "Address", "ADDRESS" },
                { "ZipCode", "ZIPCODE" },
                { "State.Id", "IDSTATE" },
                { "City.Id", "IDCITY" },
                { "Active", "ACTIVE" }
            };
        }

        private Dictionary<string, string> GetEsquemaReset()
        {
            return new Dictionary<string, string>()
            {
                { "Id", "ID" },
                { "User.Id", "USERID" },
                { "SentDate", "SENTDATE" },
                { "ExpirationDate", "EXPIRATIONDATE" },
                { "KeyWord", "KEYWORD" },
                { "UrlResponse", "URLRESPONSE" },
                { "Active", "ACTIVE" }
            };
        }

        private Dictionary<string, string> GetEsquemaAddress()
        {
            return new Dictionary<string, string>()
            {
                { "Id", "IDADDRESS" },
                { "IdClient", "IDCLIENT" },
                { "Alias", "ALIAS" },
                { "Address", "ADDRESS" },
                { "ZipCode", "ZIPCODE" },
                { "State.Id", "IDSTATE" },
                { "State.Name", "NAMESTATE" },
                { "City.Id", "IDCITY" },
                { "City.Name", "NAMECITY" }
            };
        }

        private Dictionary<string, string> GetEsquemaRelatedfriends()
        {
            return new Dictionary<string, string>()
            {
                { "Id", "ID" },
                { "IdClient", "IDCLIENT" },
                { "Alias", "ALIAS" },
                { "Name", "NAME" },
                { "CellPhone", "CELLPHONE" }
            };
        }

        private Dictionary<string, string> GetEsquemaRSS()
        {
            return new Dictionary<string, string>()
            {
                { "Id", "ID" },
                { "IdClient", "IDCLIENT" },
                { "IdType", "IDTYPE" },
                { "TypeName", "TYPENAME" },
                { "URL", "URL" }
            };
        }

        /// <summary>
        /// Property and column names are identical here; a procedure that renames any of these
        /// columns would leave the matching MessageResult member unset.
        /// </summary>
        private Dictionary<string, string> GetEsquemaResult()
        {
            return new Dictionary<string, string>()
            {
                { "Success", "Success" },
                { "Response", "Response" },
                { "Type", "Type" }
            };
        }

        #region

        /// <summary>
        /// The repository owns no disposable fields, since each method disposes its own SqlData, so
        /// disposing only sets this flag.
        /// </summary>
        private bool disposedValue;

        /// <summary>
        /// Repeated calls are harmless; after the first call the flag is set and nothing else
        /// happens.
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
            Dispose(disposing: true);
            GC.SuppressFinalize(this);
        }

        #endregion
    }
}
