/*
 * Reads and writes notification rows through stored procedures. Each public method builds its own
 * SqlData from the DefaultConnection string read in the constructor, fills its Parametros and
 * picks one of two column maps: GetSchemeResult for status replies, GetScheme for notification
 * rows. It then calls EjecutarReader with the procedure name and disposes the SqlData in a finally
 * block. Write methods return the first MessageResult row and read methods return the whole row
 * list. The work runs synchronously inside Task.FromResult, and any failure is logged as a warning
 * and replaced by a plain Exception with a fixed text.
 */
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Logging;
using Obvaria.Core.DataProvider.Data;
using Obvaria.Core.FrameWork.Models;
using Obvaria.Core.FrameWork.Services;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Obvaria.Core.FrameWork.Repositories
{
    public class NotificationRepository : INotification
    {
        private bool disposedValue;

        private readonly ILogger _logger;
        private readonly IConfiguration _configuration;
        /// <summary>
        /// Read once at construction, so every call on this instance uses the same connection
        /// string even if configuration later changes.
        /// </summary>
        private string _connectionString { get; set; }

        public NotificationRepository(IConfiguration configuration, ILogger<NotificationRepository> logger)
        {
            _logger = logger;
            _configuration = configuration;
            _connectionString = _configuration.GetConnectionString("DefaultConnection");
        }

        public async Task<MessageResult> Create(Notification notification)
        {
            // Created per call and disposed in the finally block whether the procedure returns or
            // throws.
            var _ldato = new SqlData(_connectionString);

            try
            {
                _ldato.Parametros.Add("@VTITULO", notification.VTitulo);
                _ldato.Parametros.Add("@VMENSAJE", notification.VMensaje);

                // A null or empty optional text is sent as DBNull rather than as an empty string,
                // so the procedure gets SQL NULL for an absent icon, target URL or group.
                if (string.IsNullOrEmpty(notification.VIcono))
                {
                    _ldato.Parametros.Add("@VICONO", DBNull.Value);
                }
                else
                {
                    _ldato.Parametros.Add("@VICONO", notification.VIcono);
                }

                if (string.IsNullOrEmpty(notification.VUrlDestino))
                {
                    _ldato.Parametros.Add("@VURLDESTINO", DBNull.Value);
                }
                else
                {
                    _ldato.Parametros.Add("@VURLDESTINO", notification.VUrlDestino);
                }

                // A missing or non-positive user id counts as no user. Null, 0 or -3 become
                // DBNull, while 5 is passed as 5.
                if (notification.IUsuario is null || notification.IUsuario <= 0)
                {
                    _ldato.Parametros.Add("@IUSUARIO", DBNull.Value);
                }
                else
                {
                    _ldato.Parametros.Add("@IUSUARIO", notification.IUsuario);
                }

                if (string.IsNullOrEmpty(notification.VGrupo))
                {
                    _ldato.Parametros.Add("@VGRUPO", DBNull.Value);
                }
                else
                {
                    _ldato.Parametros.Add("@VGRUPO", notification.VGrupo);
                }

                _ldato.Esquema = GetSchemeResult();

                // Valor is a list, and Find with an always-true predicate returns its first row.
                // When the procedure returns no rows, the caller receives the default value
                // instead of a reply.
                return await Task.FromResult(_ldato.EjecutarReader(new MessageResult(), "USP_DSF_INCNOTIFICACION", _ldato.Parametros, _ldato.Esquema).Valor.Find(x => true));
            }
            catch (Exception e)
            {
                // Only e.Message is logged, and the caller receives a new Exception carrying this
                // fixed text instead of the original one.
                _logger.LogWarning("Method: {0}, Message: {1}", nameof(Create), e.Message);
                throw new Exception("Error Create.");
            }
            finally
            {
                _ldato.Dispose();
            }
        }

        public async Task<IEnumerable<Notification>> GetUnreadAsync(int? iUsuario)
        {
            var _ldato = new SqlData(_connectionString);

            try
            {
                // Unlike Create, no DBNull substitution is made here for a null or non-positive
                // user id.
                _ldato.Parametros.Add("@IUSUARIO", iUsuario);
                _ldato.Esquema = GetScheme();
                // Returns every mapped row, not just the first as the write methods do.
                return await Task.FromResult(_ldato.EjecutarReader(new Notification(), "USP_DSF_CONNOTIFICACIONES_NO_LEIDAS", _ldato.Parametros, _ldato.Esquema).Valor);
            }
            catch (Exception e)
            {
                _logger.LogWarning("Method: {0}, Message: {1}", nameof(GetUnreadAsync), e.Message);
                throw new Exception("Error GetUnreadAsync.");
            }
            finally
            {
                _ldato.Dispose();
            }
        }

        public async Task<MessageResult> MarkAllAsRead(int? iUsuario)
        {
            var _ldato = new SqlData(_connectionString);

            try
            {
                // As in GetUnreadAsync, the id is added as given, with no DBNull check.
                _ldato.Parametros.Add("@IUSUARIO", iUsuario);

                _ldato.Esquema = GetSchemeResult();

                return await Task.FromResult(_ldato.EjecutarReader(new MessageResult(), "USP_DSF_MARCAR_TODAS_NOTIFICACIONES_LEIDAS", _ldato.Parametros, _ldato.Esquema).Valor.Find(x => true));
            }
            catch (Exception e)
            {
                _logger.LogWarning("Method: {0}, Message: {1}", nameof(MarkAllAsRead), e.Message);
                throw new Exception("Error MarkAllAsRead.");
            }
            finally
            {
                _ldato.Dispose();
            }
        }
        public async Task<MessageResult> MarkAsRead(int iNotificacion)
        {
            var _ldato = new SqlData(_connectionString);

            try
            {
                _ldato.Parametros.Add("@INOTIFICACION", iNotificacion);

                _ldato.Esquema = GetSchemeResult();

                return await Task.FromResult(_ldato.EjecutarReader(new MessageResult(), "USP_DSF_MARCAR_NOTIFICACION_LEIDA", _ldato.Parametros, _ldato.Esquema).Valor.Find(x => true));
            }
            catch (Exception e)
            {
                _logger.LogWarning("Method: {0}, Message: {1}", nameof(MarkAsRead), e.Message);
                throw new Exception("Error MarkAsRead.");
            }
            finally
            {
                _ldato.Dispose();
            }
        }

        public async Task<IEnumerable<Notification>> GetNotifications(int iUsuario, bool? leido)
        {
            var _ldato = new SqlData(_connectionString);

            try
            {
                _ldato.Parametros.Add("@IUSUARIO", iUsuario);
                // Three cases: null sends DBNull, while true and false are sent as the boolean
                // itself.
                if (!leido.HasValue)
                {
                    _ldato.Parametros.Add("@BLEIDO", DBNull.Value);
                }
                else
                {
                    _ldato.Parametros.Add("@BLEIDO", leido);
                }
                _ldato.Esquema = GetScheme();
                return await Task.FromResult(_ldato.EjecutarReader(new Notification(), "USP_DSF_CONNOTIFICACIONES", _ldato.Parametros, _ldato.Esquema).Valor);
            }
            catch (Exception e)
            {
                _logger.LogWarning("Method: {0}, Message: {1}", nameof(GetNotifications), e.Message);
                throw new Exception("Error GetNotifications.");
            }
            finally
            {
                _ldato.Dispose();
            }
        }

        /// <summary>
        /// A new dictionary on each call, naming the three status columns in upper case. All three
        /// write methods here use it.
        /// </summary>
        private Dictionary<string, string> GetSchemeResult()
        {
            return new Dictionary<string, string>
            {
                { "Success", "SUCCESS" },
                { "Response", "RESPONSE" },
                { "Type", "TYPE" },
            };
        }

        /// <summary>
        /// Pairs eleven member names, several of which Create reads from Notification, with
        /// upper-case column names. Both read methods use this map.
        /// </summary>
        private Dictionary<string, string> GetScheme()
        {
            return new Dictionary<string, string>
            {
                { "INotificacion", "INOTIFICACION" },
                { "IUsuario", "IUSUARIO" },
                { "IGrupo", "IGRUPO" },
                { "VGrupo", "VGRUPO" },
                { "VTitulo", "VTITULO" },
                { "VMensaje", "VMENSAJE" },
                { "VIcono", "VICONO" },
                { "VUrlDestino", "VURLDESTINO" },
                { "BLeido", "BLEIDO" },
                { "BActivo", "BACTIVO" },
                { "DActReg", "DACTREG" }
            };
        }
    }
}
