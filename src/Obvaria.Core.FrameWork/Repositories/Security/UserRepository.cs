/*
 * Reads and writes site user accounts and per-user menus through stored procedures. Each public
 * method opens a fresh SqlData on the connection string read at construction, fills its
 * Parametros, runs one procedure and disposes it in finally, so no connection is shared between
 * calls. Reads map result columns onto User or Menu through the dictionaries from GetSchemaUser
 * and GetSchemaMenu. Add and Update write first and then call GetById, so they return the row as
 * stored. Failures are logged as warnings and replaced by a new Exception with a fixed message.
 */
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;
using Obvaria.Core.DataProvider.Data;
using Obvaria.Core.FrameWork.Models;
using Obvaria.Core.FrameWork.Models.Security;
using Obvaria.Core.FrameWork.Services;
using Obvaria.Core.FrameWork.Services.Security;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Obvaria.Core.FrameWork.Repositories.Security
{
    public class UserRepository : IUser, IDisposable
    {
        #region Private Attributes

        private bool disposedValue;
        private readonly ILogger _logger;
        private readonly Microsoft.Extensions.Configuration.IConfiguration _configuration;
        private readonly IMail _sendMail;
        private readonly SendGridOptions _sendGridOptions;
        private readonly IRecoverPassword _recoverPasswordRepository;

        #endregion Private Attributes

        #region Private Properties

        /// <summary>
        /// Read once in the constructor from the DefaultConnection entry, so later configuration
        /// changes are not picked up by this instance.
        /// </summary>
        private string _connectionString { get; set; }

        #endregion Private Properties

        #region Constructor

        public UserRepository(
            Microsoft.Extensions.Configuration.IConfiguration configuration,
            ILogger<UserRepository> logger,
            IMail sendMail,
            IOptions<SendGridOptions> configureSendGrid,
            IRecoverPassword recoverPasswordRepository)
        {
            _logger = logger;
            _configuration = configuration;
            _connectionString = _configuration.GetConnectionString("DefaultConnection");
            _sendMail = sendMail;
            _sendGridOptions = configureSendGrid.Value;
            _recoverPasswordRepository = recoverPasswordRepository;
        }

        #endregion Constructor

        #region Public Methods

        public async Task<User> Add(User user, string url)
        {
            // A new SqlData per call keeps one call's parameters out of the next; the finally
            // block disposes it even when the procedure throws.
            SqlData _ldato = new SqlData(_connectionString, "Microsoft.Data.SqlClient");

            try
            {

                _ldato.Parametros.Add("@LOGIN", user.Login);
                _ldato.Parametros.Add("@NAME", user.Name);
                _ldato.Parametros.Add("@PASSWORD", user.Password);
                _ldato.Parametros.Add("@EMAIL", user.Email);
                // Group must be non-null; a null Group throws here, and the catch turns that into
                // the generic registration error.
                _ldato.Parametros.Add("@GROUPID", user.Group.GroupId);
                _ldato.Parametros.Add("@IFARMACIA", user.IdPharmacy);
                _ldato.Parametros.Add("@ACTIVE", user.Active);

                var response = _ldato.EjecutarNonQuery("USP_SITE_INCUSUARIO", _ldato.Parametros);

                // The procedure's return code is taken as the new user's id and used to read the
                // stored row back.
                int idUser = response.CodigoRetorno;

                // Reads the inserted row through GetById, which opens its own SqlData while this
                // one stays open until finally; if no row has that id, null is returned.
                return await Task.FromResult(await GetById(idUser).ConfigureAwait(false));
            }
            catch (Exception ex)
            {
                _logger.LogWarning("Method: {0}, Message: {1}", "AddUser", ex.Message);
                // Only ex.Message is logged and the original exception is not attached as inner
                // exception, so callers see just this text.
                throw new Exception("Error al registrar usuario.");
            }
            finally
            {
                _ldato.Dispose();
            }
        }
        public async Task<bool> ChangePassword(int userId, string password)
        {
            SqlData _ldato = new SqlData(_connectionString, "Microsoft.Data.SqlClient");

            try
            {

                _ldato.Parametros.Add("@UserId", userId);
                _ldato.Parametros.Add("@Password", password);


                // The procedure's result is not inspected, so true only means no exception was
                // thrown.
                _ldato.EjecutarNonQuery("USP_SITE_MODIFICARPASSWORD", _ldato.Parametros);

                return await Task.FromResult(true);
            }
            catch (Exception ex)
            {
                _logger.LogWarning("Method: {0}, Message: {1}", "ChangePassword", ex.Message);
                throw new Exception("Error al cambiar clave.");
            }
            finally
            {
                _ldato.Dispose();
            }
        }

        public async Task<bool> Delete(int userId)
        {
            SqlData _ldato = new SqlData(_connectionString, "Microsoft.Data.SqlClient");

            try
            {

                _ldato.Parametros.Add("@UserId", userId);

                // As in ChangePassword, true means only that the procedure ran without throwing.
                _ldato.EjecutarNonQuery("USP_SITE_ELIUSUARIO", _ldato.Parametros);

                return await Task.FromResult(true);
            }
            catch (Exception ex)
            {
                _logger.LogWarning("Method: {0}, Message: {1}", "DeleteUser", ex.Message);
                throw new Exception("Error al eliminar usuario.");
            }
            finally
            {
                _ldato.Dispose();
            }
        }

        public async Task<List<User>> GetAll()
        {
            SqlData _ldato = new SqlData(_connectionString, "Microsoft.Data.SqlClient");

            try
            {

                // USP_SITE_OBTENERUSUARIO takes five filters, all DBNull here; the single-user
                // lookups below each set exactly one, so how filters combine is decided by the
                // procedure.
                _ldato.Parametros.Add("@UserId", DBNull.Value);
                _ldato.Parametros.Add("@Login", DBNull.Value);
                _ldato.Parametros.Add("@Email", DBNull.Value);
                _ldato.Parametros.Add("@Password", DBNull.Value);
                _ldato.Parametros.Add("@Active", DBNull.Value);

                // Maps User property paths to result columns; the mapping is rebuilt on every
                // call.
                _ldato.Esquema = GetSchemaUser();
                                
                // EjecutarReader fills objects shaped like the new User() template and Valor holds
                // the list; since it runs before Task.FromResult, the query completes
                // synchronously before the task is returned.
                return await Task.FromResult(_ldato.EjecutarReader(new User(), "USP_SITE_OBTENERUSUARIO", _ldato.Parametros, _ldato.Esquema).Valor);
            }
            catch (Exception ex)
            {
                _logger.LogWarning("Method: {0}, Message: {1}", "GetAll", ex.Message);
                throw new Exception("Error to try of get user.");
            }
            finally
            {
                _ldato.Dispose();
            }
        }

        public async Task<User> GetByEmail(string email)
        {
            SqlData _ldato = new SqlData(_connectionString, "Microsoft.Data.SqlClient");

            try
            {

                _ldato.Parametros.Add("@UserId", DBNull.Value);
                _ldato.Parametros.Add("@Login", DBNull.Value);
                // Only the email filter is set; the other four stay DBNull.
                _ldato.Parametros.Add("@Email", email);
                _ldato.Parametros.Add("@Password", DBNull.Value);
                _ldato.Parametros.Add("@Active", DBNull.Value);

                _ldato.Esquema = GetSchemaUser();

                // FirstOrDefault yields null when no row matches, so callers must check for null.
                return await Task.FromResult(_ldato.EjecutarReader(new User(), "USP_SITE_OBTENERUSUARIO", _ldato.Parametros, _ldato.Esquema).Valor.FirstOrDefault());
            }
            catch (Exception ex)
            {
                _logger.LogWarning("Method: {0}, Message: {1}", "GetByEmail", ex.Message);
                throw new Exception("Error to try of get user.");
            }
            finally
            {
                _ldato.Dispose();
            }
        }

        public async Task<User> GetById(int userId)
        {
            SqlData _ldato = new SqlData(_connectionString, "Microsoft.Data.SqlClient");

            try
            {

                // Only the id filter is set; Add and Update rely on this lookup to return the
                // stored row.
                _ldato.Parametros.Add("@UserId", userId);
                _ldato.Parametros.Add("@Login", DBNull.Value);
                _ldato.Parametros.Add("@Email", DBNull.Value);
                _ldato.Parametros.Add("@Password", DBNull.Value);
                _ldato.Parametros.Add("@Active", DBNull.Value);

                _ldato.Esquema = GetSchemaUser();

                return await Task.FromResult(_ldato.EjecutarReader(new User(), "USP_SITE_OBTENERUSUARIO", _ldato.Parametros, _ldato.Esquema).Valor.FirstOrDefault());
            }
            catch (Exception ex)
            {
                _logger.LogWarning("Method: {0}, Message: {1}", "GetById", ex.Message);
                throw new Exception("Error to try of get user.");
            }
            finally
            {
                _ldato.Dispose();
            }
        }

        public async Task<User> GetByLogin(string login)
        {
            SqlData _ldato = new SqlData(_connectionString, "Microsoft.Data.SqlClient");

            try
            {

                _ldato.Parametros.Add("@UserId", DBNull.Value);
                // Only the login filter is set, otherwise the same as GetById and GetByEmail,
                // including null on no match.
                _ldato.Parametros.Add("@Login", login);
                _ldato.Parametros.Add("@Email", DBNull.Value);
                _ldato.Parametros.Add("@Password", DBNull.Value);
                _ldato.Parametros.Add("@Active", DBNull.Value);

                _ldato.Esquema = GetSchemaUser();

                return await Task.FromResult(_ldato.EjecutarReader(new User(), "USP_SITE_OBTENERUSUARIO", _ldato.Parametros, _ldato.Esquema).Valor.FirstOrDefault());
            }
            catch (Exception ex)
            {
                _logger.LogWarning("Method: {0}, Message: {1}", "GetByLogin", ex.Message);
                throw new Exception("Error to try of get user.");
            }
            finally
            {
                _ldato.Dispose();
            }
        }

        public async Task<List<Menu>> GetMenu(int userId, string action)
        {
            SqlData _ldato = new SqlData(_connectionString, "Microsoft.Data.SqlClient");

            try
            {

                _ldato.Parametros.Add("@UserId", userId);
                // The action string goes to the procedure unchanged together with the user id.
                _ldato.Parametros.Add("@Action", action);

                // The menu schema carries parent id, level, order and parent-flag columns, so rows
                // come back flat with what is needed to nest them.
                _ldato.Esquema = GetSchemaMenu();

                return await Task.FromResult(_ldato.EjecutarReader(new Menu(), "USP_SITE_CONMENUPORUSUARIO", _ldato.Parametros, _ldato.Esquema).Valor);
            }
            catch (Exception ex)
            {
                _logger.LogWarning("Method: {0}, Message: {1}", "GetMenu", ex.Message);
                throw new Exception("Error to try of get user menu.");
            }
            finally
            {
                _ldato.Dispose();
            }
        }

        public async Task<User> Update(User user)
        {
            SqlData _ldato = new SqlData(_connectionString, "Microsoft.Data.SqlClient");

            try
            {

                _ldato.Parametros.Add("@UserId", user.UserId);
                _ldato.Parametros.Add("@Login", user.Login);
                _ldato.Parametros.Add("@Password", user.Password);
                _ldato.Parametros.Add("@Name", user.Name);
                _ldato.Parametros.Add("@Email", user.Email);
                // Group must be non-null here too; a null Group ends in the generic update error.
                _ldato.Parametros.Add("@GroupId", user.Group.GroupId);
                _ldato.Parametros.Add("@IdPharmacy", user.IdPharmacy);
                _ldato.Parametros.Add("@Active", user.Active);

                _ldato.EjecutarNonQuery("USP_SITE_MODUSUARIO", _ldato.Parametros);

                // Reads back by UserId, so the result reflects the stored row, or is null if that
                // id does not exist.
                return await Task.FromResult(await GetById(user.UserId).ConfigureAwait(false));
            }
            catch (Exception ex)
            {
                _logger.LogWarning("Method: {0}, Message: {1}", "UpdateUser", ex.Message);
                throw new Exception("Error al actualizar usuario.");
            }
            finally
            {
                _ldato.Dispose();
            }
        }

        #endregion Public Methods

        #region Private Methods
        /// <summary>
        /// Keys are User property paths and values are result column names; dotted keys such as
        /// Group.GroupId name properties of the nested Group. A new dictionary is returned on each
        /// call.
        /// </summary>
        private Dictionary<string, string> GetSchemaUser()
        {
            Dictionary<string, string> lschema = new Dictionary<string, string>()
            {
                { "UserId", "IUSUARIO" },
                { "Login", "VLOGIN" },
                { "Name", "VNOMBRE" },
                { "Email", "VCORREO" },
                { "Password", "VPASSWORD" },
                { "Group.GroupId", "IGRUPO" },
                { "Group.Name", "VNOMBREGRUPO" },
                { "IdPharmacy", "IFARMACIA" },
                { "IdCadena", "ICADENA" },
                { "IdCorporacion", "ICORPORACION" },
                { "Active", "BACTIVO" },
                { "NamePharmacy", "VDESCRIPCIONFARMACIA" }
            };

            return lschema;
        }

        /// <summary>
        /// Same key-to-column shape as GetSchemaUser, for Menu rows.
        /// </summary>
        private Dictionary<string, string> GetSchemaMenu()
        {
            Dictionary<string, string> lschema = new Dictionary<string, string>()
            {
                { "MenuId", "IMENU" },
                { "Level", "INIVEL" },
                { "ParentMenuId", "IMENUPADRE" },
                { "Name", "VNOMBRE" },
                { "PictureHtml", "VIMAGENHTML" },
                { "Action", "VACCION" },
                { "Order", "IORDEN" },
                { "IsParent", "BPADRE" }
            };

            return lschema;
        }

        /// <summary>
        /// Only records that disposal happened; the repository holds no connection of its own,
        /// because each method disposes its own SqlData.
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

        #endregion Private Methods
    }
}
