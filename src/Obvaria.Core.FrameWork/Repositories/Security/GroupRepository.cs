/*
 * Stores and reads security groups and the menu options assigned to them through stored
 * procedures. Each method creates its own SqlData from the DefaultConnection string that the
 * constructor reads once. Agregar and Modificar turn the comma-separated MenuSelecteds into an XML
 * list of menu ids. After the procedure runs, they reread the group through GetById, so the result
 * carries the stored values plus the group's menu tree. The lookups share USP_SITE_CONGRUPO,
 * filtered by id or by name, with the unused filter sent as DBNull. GetMenu then converts the
 * group's menu rows into a flat tree list headed by a synthetic root.
 */
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Logging;
using Obvaria.Core.DataProvider.Data;
using Obvaria.Core.FrameWork.Models.Security;
using Obvaria.Core.FrameWork.Services.Security;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Xml.Linq;

namespace Obvaria.Core.FrameWork.Repositories.Security
{
    /// <summary>
    /// Repositorio de grupos
    /// </summary>
    public class GroupRepository : IGroup
    {
        #region private variables
        private readonly ILogger _logger;
        private bool disposedValue;
        private readonly IConfiguration _configuration;
        #endregion

        #region private
        private string _connectionString { get; set; }
        #endregion

        #region constructor



        /// <summary>
        /// Inicializa una nueva instancia de la clase <see cref="GroupRepository"/> .
        /// </summary>
        /// <param name="configuration">Configuración de la aplicación.</param>
        public GroupRepository(IConfiguration configuration, ILogger<GroupRepository> logger)
        {
            this._logger = logger;
            this._configuration = configuration;
            // Read once here; every method builds a fresh SqlData from this string and disposes it
            // before returning, so no connection stays open between calls.
            this._connectionString = this._configuration.GetConnectionString("DefaultConnection");
        }

        #endregion

        #region public methods

        #region add

        /// <summary>
        /// Agregar grupo
        /// </summary>
        /// <param name="group">modelo</param>
        /// <returns>agregado</returns>
        public async Task<Group> Agregar(Group group)
        {
            // Disposed in finally whether the procedure succeeds or throws; the GetById call below
            // opens and disposes its own separate SqlData.
            SqlData _ldato = new SqlData(this._connectionString);
            try
            {
                _ldato.Parametros.Add("@Name", group.Name);
                _ldato.Parametros.Add("@IsPharmacy", group.IsPharmacy);
                // For example, "3,0,7" becomes MENUOPTIONS holding OPTION/MENUID entries for 3 and
                // 7. A null MenuSelecteds throws here and ends in the catch block.
                _ldato.Parametros.Add("@MenuOptions", ConvertMenuOptionsToXml(group.MenuSelecteds.Split(',').ToList()).ToString());

                var result = _ldato.EjecutarNonQuery("USP_SITE_ADD_GROUP", _ldato.Parametros);
                // The insert's CodigoRetorno is taken as the new group's id and passed to GetById,
                // so the returned group includes its Menu tree.
                return await Task.FromResult(await GetById(result.CodigoRetorno).ConfigureAwait(false));
            }
            catch (Exception ex)
            {
                // Only the message is logged, and the original exception is not attached to the
                // one thrown, so callers receive just the fixed Spanish text.
                _logger.LogWarning("Method: {0}, Message: {1}", "Agregar Grupo", ex.Message);
                throw new Exception("Error al registrar grupo.");
            }
            finally
            {
                _ldato.Dispose();
            }
        }

        #endregion

        #region modify

        /// <summary>
        /// Modificar grupo
        /// </summary>
        /// <param name="group">modelo</param>
        /// <returns>modificado</returns>
        public async Task<Group> Modificar(Group group)
        {
            SqlData _ldato = new SqlData(this._connectionString);
            try
            {
                _ldato.Parametros.Add("@GroupId", group.GroupId);
                _ldato.Parametros.Add("@Name", group.Name);
                _ldato.Parametros.Add("@IsPharmacy", group.IsPharmacy);
                _ldato.Parametros.Add("@MenuOptions", ConvertMenuOptionsToXml(group.MenuSelecteds.Split(',').ToList()).ToString());

                _ldato.EjecutarNonQuery("USP_SITE_MOD_GROUP", _ldato.Parametros);
                // Rereads by the caller's GroupId, because the result of the modify procedure is
                // not read.
                return await Task.FromResult(await GetById(group.GroupId).ConfigureAwait(false));
            }
            catch (Exception ex)
            {
                _logger.LogWarning("Method: {0}, Message: {1}", "Modificar Grupo", ex.Message);
                throw new Exception("Error al actualizar grupo.");
            }
            finally
            {
                _ldato.Dispose();
            }
        }

        #endregion

        #region delete

        /// <summary>
        /// Returns true whenever USP_SITE_DEL_GROUP runs without throwing; any result the procedure
        /// reports is not inspected.
        /// </summary>
        public async Task<bool> Eliminar(int groupId)
        {
            SqlData _ldato = new SqlData(this._connectionString);
            try
            {
                _ldato.Parametros.Add("@GroupId", groupId);
                _ldato.EjecutarNonQuery("USP_SITE_DEL_GROUP", _ldato.Parametros);

                return await Task.FromResult(true);
            }
            catch (Exception ex)
            {
                _logger.LogWarning("Method: {0}, Message: {1}", "Eliminar Grupo", ex.Message);
                throw new Exception("Error al eliminar grupo.");
            }
            finally
            {
                _ldato.Dispose();
            }
        }

        #endregion

        #region gets

        #region GetAll

        /// <summary>
        /// Obtener todo
        /// </summary>
        /// <returns></returns>
        public async Task<List<Group>> GetAll()
        {
            SqlData _ldato = new SqlData(this._connectionString);
            try
            {
                // Sending both filters as DBNull asks for the unfiltered list. Unlike GetById and
                // GetByName, groups returned here have no Menu loaded.
                _ldato.Parametros.Add("@IGRUPO", DBNull.Value);
                _ldato.Parametros.Add("@VNOMBRE", DBNull.Value);

                _ldato.Esquema = GetSchemaGroup();
                return await Task.FromResult(_ldato.EjecutarReader<Group>(new Group(), "USP_SITE_CONGRUPO", _ldato.Parametros, _ldato.Esquema).Valor);
            }
            catch (Exception ex)
            {
                _logger.LogWarning("Method: {0}, Message: {1}", "GetAll", ex.Message);
                throw new Exception("Error to try of get group.");
            }
            finally
            {
                _ldato.Dispose();
            }
        }

        #endregion

        #region GetById

        /// <summary>
        /// Obtener por id
        /// </summary>
        /// <param name="groupId">id</param>
        /// <returns>objeto</returns>
        public async Task<Group> GetById(int groupId)
        {
            SqlData _ldato = new SqlData(this._connectionString);
            try
            {
                _ldato.Parametros.Add("@IGRUPO", groupId);
                _ldato.Parametros.Add("@VNOMBRE", DBNull.Value);

                _ldato.Esquema = GetSchemaGroup();
                // If no row matches the id, FirstOrDefault yields null, the Menu assignment
                // throws, and the caller gets the generic "Error to try of get group." exception.
                var _item = _ldato.EjecutarReader<Group>(new Group(), "USP_SITE_CONGRUPO", _ldato.Parametros, _ldato.Esquema).Valor.FirstOrDefault();
                _item.Menu = await GetMenu(groupId).ConfigureAwait(false);
                return await Task.FromResult(_item);
            }
            catch (Exception ex)
            {
                _logger.LogWarning("Method: {0}, Message: {1}", "GetById", ex.Message);
                throw new Exception("Error to try of get group.");
            }
            finally
            {
                _ldato.Dispose();
            }
        }

        #endregion

        #region GetByName
        /// <summary>
        /// Obtener por nombre
        /// </summary>
        /// <param name="name">nombre</param>
        /// <returns>modelo</returns>
        public async Task<Group> GetByName(string name)
        {
            SqlData _ldato = new SqlData(this._connectionString);
            try
            {
                _ldato.Parametros.Add("@IGRUPO", DBNull.Value);
                _ldato.Parametros.Add("@VNOMBRE", name);
                _ldato.Esquema = GetSchemaGroup();
                var _item = _ldato.EjecutarReader<Group>(new Group(), "USP_SITE_CONGRUPO", _ldato.Parametros, _ldato.Esquema).Valor.FirstOrDefault();
                // The menu is loaded with the id read from the row found by name, so the caller
                // needs only the name.
                _item.Menu = await GetMenu(_item.GroupId).ConfigureAwait(false);
                return await Task.FromResult(_item);
            }
            catch (Exception ex)
            {
                _logger.LogWarning("Method: {0}, Message: {1}", "GetByName", ex.Message);
                throw new Exception("Error to try of get group.");
            }
            finally
            {
                _ldato.Dispose();
            }
        }
        #endregion

        #endregion

        #endregion

        #region private methods
        /// <summary>
        /// Builds one OPTION/MENUID element per entry, skipping entries equal to "0", which is the
        /// id GetMenu gives its synthetic root. Entries are not trimmed, so " 7" stays " 7". An
        /// empty MenuSelecteds splits to a single "", which is not "0" and produces one OPTION with
        /// an empty MENUID.
        /// </summary>
        private XElement ConvertMenuOptionsToXml(List<string> menuOptions)
        {
            XElement xmlItems = null;
            try
            {
                xmlItems = new XElement("MENUOPTIONS",
                  from option in menuOptions
                  where option != "0"
                  select new XElement("OPTION", new XElement("MENUID", option))
                 );
            }
            catch (Exception ex)
            {
                throw ex;
            }

            return xmlItems;
        }
        /// <summary>
        /// Reads the group's menu rows through USP_SITE_OBTENERMENUPORGRUPO and turns each row into
        /// a MenuTree node with string ids. Nodes are linked to parents by id rather than nested,
        /// so the list order follows the procedure's row order.
        /// </summary>
        private async Task<List<MenuTree>> GetMenu(int groupId)
        {
            SqlData _ldato = new SqlData(this._connectionString);
            try
            {
                _ldato.Parametros.Add("@GroupId", groupId);
                _ldato.Esquema = GetSchemaMenu();
                List<Menu> _lMenu = _ldato.EjecutarReader<Menu>(new Menu(), "USP_SITE_OBTENERMENUPORGRUPO", _ldato.Parametros, _ldato.Esquema).Valor;

                var jsonData = new List<MenuTree>();
                for (int i = 0; i < _lMenu.Count; i++)
                {
                    var item = new MenuTree();
                    item.Id = _lMenu[i].MenuId.ToString();
                    item.Parent = _lMenu[i].ParentMenuId.ToString();
                    item.Text = _lMenu[i].Name;
                    // Rows flagged IsParent get the folder icon classes, and all other rows get
                    // the file icon classes.
                    if (_lMenu[i].IsParent)
                    {
                        item.Icon = "fa fa-folder text-success";
                    }
                    else
                    {
                        item.Icon = "fa fa-file text-warning";
                    }

                    // Selected comes from the row's Selected column, so nodes already assigned to
                    // the group show as selected; every node starts collapsed.
                    item.State = new MenuState() { Opened = false, Selected = _lMenu[i].Selected };

                    jsonData.Add(item);
                }

                // The root is inserted after the loop at index 0 so it comes first. A row with
                // MenuId 5 and ParentMenuId 0 becomes node "5" with parent "0", placing it under
                // this root, whose own parent is "#".
                jsonData.Insert(0, new MenuTree() { Id = "0", Text = "Raiz", Icon = "", Parent = "#", State = new MenuState() { Opened = true, Selected = false } });

                return await Task.FromResult(jsonData);
            }
            catch (Exception ex)
            {
                _logger.LogWarning("Method: {0}, Message: {1}", "GetMenu", ex.Message);
                throw new Exception("Error to try of get menu.");
            }
            finally
            {
                _ldato.Dispose();
            }
        }

        #endregion

        #region private methods
        /// <summary>
        /// Pairs each Group property with its result column, for example GroupId with IGRUPO.
        /// EjecutarReader receives this pairing as Esquema when it fills Group objects.
        /// </summary>
        private static Dictionary<string, string> GetSchemaGroup()
        {
            Dictionary<string, string> esquema = new Dictionary<string, string>
            {
                { "GroupId", "IGRUPO" },
                { "Name", "VNOMBRE" },
                { "IsPharmacy", "IFARMACIA" }
            };
            return esquema;
        }

        /// <summary>
        /// Pairs Menu properties with the procedure's columns. Selected keeps the same name on both
        /// sides, and GetMenu reads it to mark nodes already assigned to the group.
        /// </summary>
        private Dictionary<string, string> GetSchemaMenu()
        {
            Dictionary<string, string> esquema = new Dictionary<string, string>
            {
                { "MenuId", "IMENU" },
                { "Level", "INIVEL" },
                { "ParentMenuId", "IMENUPADRE" },
                { "Name", "VNOMBRE" },
                { "PictureHtml", "VIMAGENHTML" },
                { "Action", "VACCION" },
                { "Order", "IORDEN" },
                { "IsParent", "BPADRE" },
                { "Selected", "Selected" },
            };
            return esquema;
        }
        #endregion

        #region Disposable

        /// <summary>
        /// Has no resources of its own to release, because each SqlData is disposed in the method
        /// that created it; the flag only records that Dispose ran.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
            }
            disposedValue = true;
        }

        public void Dispose()
        {
            Dispose(disposing: true);
            GC.SuppressFinalize(this);
        }
        #endregion

    }
}
