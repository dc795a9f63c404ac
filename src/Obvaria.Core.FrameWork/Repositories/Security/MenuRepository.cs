/*
 * Stores and reads site menu entries through SQL Server stored procedures, and shapes them into
 * either a flat list or a tree of nodes. Each public method creates its own SqlData with the
 * connection string read in the constructor, adds named parameters to its Parametros collection
 * and runs one procedure. Add and Update reload the stored row through GetById. Every read maps
 * columns onto Menu properties with the dictionary from GetSchema. Any failure is logged as a
 * warning with its message and then rethrown as a plain Exception with a fixed text.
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

namespace Obvaria.Core.FrameWork.Repositories.Security
{
    public class MenuRepository : IMenu, IDisposable
    {
        private readonly ILogger _logger;
        private string _connectionString { get; set; }
        private bool disposedValue;
        private readonly IConfiguration _configuration;
        /// <summary>
        /// The connection string is read once, here, and every later call reuses that stored value.
        /// </summary>
        public MenuRepository(IConfiguration configuration, ILogger<MenuRepository> logger)
        {
            _logger = logger;
            _configuration = configuration;
            _connectionString = _configuration.GetConnectionString("DefaultConnection");
        }

        public async Task<Menu> Add(Menu menu)
        {
            using SqlData _ldato = new SqlData(_connectionString, "Microsoft.Data.SqlClient");
            // SqlData comes from a using declaration, so it is disposed when the method leaves,
            // whether it returns or the catch rethrows.
            try
            {
                _ldato.Parametros.Add("@Level", menu.Level);
                _ldato.Parametros.Add("@ParentMenuId", menu.ParentMenuId);
                _ldato.Parametros.Add("@Name", menu.Name);
                _ldato.Parametros.Add("@PictureHtml", menu.PictureHtml);
                _ldato.Parametros.Add("@Action", menu.Action);
                _ldato.Parametros.Add("@Order", menu.Order);
                _ldato.Parametros.Add("@IsParent", menu.IsParent);
                // The CodigoRetorno of the insert procedure is used as the new menu's id. GetById
                // then returns the stored row, or null if no row has that id.
                var result = _ldato.EjecutarNonQuery("USP_SITE_ADD_MENU", _ldato.Parametros, 30).CodigoRetorno;
                // The database work runs synchronously, and Task.FromResult only wraps the menu
                // that is already loaded.
                return await Task.FromResult(await GetById(result).ConfigureAwait(false)).ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                // Only ex.Message is logged. The new Exception carries no inner exception, so the
                // caller gets just the fixed text, and the error type and stack trace are lost.
                _logger.LogWarning("Method: {0}, Message: {1}", "AddMenu", ex.Message);
                throw new Exception("Error al registrar opcion de menu.");
            }
        }

        public async Task<bool> Delete(int menuId)
        {
            using SqlData _ldato = new SqlData(_connectionString, "Microsoft.Data.SqlClient");
            try
            {
                _ldato.Parametros.Add("@MenuId", menuId);
                // The procedure's result is discarded, so true means only that no exception was
                // raised.
                _ = _ldato.EjecutarNonQuery("USP_SITE_DEL_MENU", _ldato.Parametros, 30);
                return await Task.FromResult(true);
            }
            catch (Exception ex)
            {
                _logger.LogWarning("Method: {0}, Message: {1}", "DeleteMenu", ex.Message);
                throw new Exception("Error al eliminar opcion de menu.");
            }
        }

        public async Task<Menu> Update(Menu menu)
        {
            using SqlData _ldato = new SqlData(_connectionString, "Microsoft.Data.SqlClient");
            try
            {
                // Takes the same parameters as Add, plus @MenuId to select the row to change.
                _ldato.Parametros.Add("@MenuId", menu.MenuId);
                _ldato.Parametros.Add("@Level", menu.Level);
                _ldato.Parametros.Add("@ParentMenuId", menu.ParentMenuId);
                _ldato.Parametros.Add("@Name", menu.Name);
                _ldato.Parametros.Add("@PictureHtml", menu.PictureHtml);
                _ldato.Parametros.Add("@Action", menu.Action);
                _ldato.Parametros.Add("@Order", menu.Order);
                _ldato.Parametros.Add("@IsParent", menu.IsParent);
                _ = _ldato.EjecutarNonQuery("USP_SITE_MOD_MENU", _ldato.Parametros, 30);
                // Reloads the row by the caller's MenuId, so the result shows what the procedure
                // stored rather than the object passed in.
                return await Task.FromResult(await GetById(menu.MenuId).ConfigureAwait(false)).ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                _logger.LogWarning("Method: {0}, Message: {1}", nameof(Update), ex.Message);
                throw new Exception("Error al actualizar opcion de menu.");
            }
        }

        /// <summary>
        /// The procedure alone decides how the menu's position changes. This method passes only the
        /// id and returns true when nothing throws.
        /// </summary>
        public async Task<bool> UpLevel(int menuId)
        {
            using SqlData _ldato = new SqlData(_connectionString, "Microsoft.Data.SqlClient");
            try
            {
                _ldato.Parametros.Add("@MenuId", menuId);
                _ = _ldato.EjecutarNonQuery("USP_SITE_MOD_MENUUPLEVEL", _ldato.Parametros, 30);
                return await Task.FromResult(true);
            }
            catch (Exception ex)
            {
                _logger.LogWarning("Method: {0}, Message: {1}", nameof(UpLevel), ex.Message);
                throw new Exception("Error al actualizar orden de menu.");
            }
        }

        public async Task<bool> DownLevel(int menuId)
        {
            using SqlData _ldato = new SqlData(_connectionString, "Microsoft.Data.SqlClient");
            try
            {
                _ldato.Parametros.Add("@MenuId", menuId);
                _ = _ldato.EjecutarNonQuery("USP_SITE_MOD_MENUDOWNLEVEL", _ldato.Parametros, 30);
                return await Task.FromResult(true);
            }
            catch (Exception ex)
            {
                _logger.LogWarning("Method: {0}, Message: {1}", nameof(DownLevel), ex.Message);
                throw new Exception("Error al actualizar orden de menu.");
            }
        }

        public async Task<List<Menu>> GetAll()
        {
            using SqlData _ldato = new SqlData(_connectionString, "Microsoft.Data.SqlClient");
            try
            {
                // GetAll, GetAllTree and GetById share USP_SITE_CONMENU and differ only in this
                // parameter. GetAll and GetAllTree pass DBNull.Value, while GetById passes a
                // concrete id.
                _ldato.Parametros.Add("@MenuId", DBNull.Value);
                // Esquema must be set before EjecutarReader, because it is passed as the
                // property-to-column map for the rows.
                _ldato.Esquema = GetSchema();
                return await Task.FromResult(_ldato.EjecutarReader<Menu>(new Menu(), "USP_SITE_CONMENU", _ldato.Parametros, _ldato.Esquema, 30).Valor).ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                _logger.LogWarning("Method: {0}, Message: {1}", nameof(GetAll), ex.Message);
                throw new Exception("Error to try of get menu.");
            }
        }

        public async Task<List<MenuTree>> GetAllTree()
        {
            using SqlData _ldato = new SqlData(_connectionString, "Microsoft.Data.SqlClient");
            try
            {
                _ldato.Parametros.Add("@MenuId", DBNull.Value);
                _ldato.Esquema = GetSchema();
                var mlist = _ldato.EjecutarReader<Menu>(new Menu(), "USP_SITE_CONMENU", _ldato.Parametros, _ldato.Esquema, 30).Valor;
                var lista = new List<MenuTree>();
                for (int i = 0; i < mlist.Count; i++)
                {
                    var m = new MenuTree();
                    // Ids are stored as text. Parent uses ParentMenuId's text, so a node is linked
                    // to the node whose Id is that same string.
                    m.Id = mlist[i].MenuId.ToString();
                    m.Text = mlist[i].Name;
                    m.Parent = mlist[i].ParentMenuId.ToString();
                    // IsParent selects a Font Awesome folder icon for parent entries and a file
                    // icon for the rest.
                    if (mlist[i].IsParent)
                    {
                        m.Icon = "fa fa-folder text-success";
                    }
                    else
                    {
                        m.Icon = "fa fa-file text-warning";
                    }
                    // Every menu node starts closed and unselected.
                    m.State = new MenuState() { Opened = false, Selected = false };
                    lista.Add(m);
                }
                // The root node is inserted at index 0 with Id "0" and Parent "#". A menu whose
                // ParentMenuId is 0 gets Parent "0" and so hangs under this root, which is the
                // only node that starts opened.
                lista.Insert(0, new MenuTree() { Id = "0", Text = "Raiz", Icon = "", Parent = "#", State = new MenuState() { Opened = true, Selected = false } });
                return await Task.FromResult(lista);
            }
            catch (Exception ex)
            {
                _logger.LogWarning("Method: {0}, Message: {1}", nameof(GetAllTree), ex.Message);
                throw new Exception("Error to try of get menu.");
            }
        }

        public async Task<Menu> GetById(int menuId)
        {
            using SqlData _ldato = new SqlData(_connectionString, "Microsoft.Data.SqlClient");
            try
            {
                _ldato.Parametros.Add("@MenuId", menuId);
                _ldato.Esquema = GetSchema();
                // FirstOrDefault gives null when no row matches. If several rows come back, only
                // the first is kept.
                return await Task.FromResult(_ldato.EjecutarReader<Menu>(new Menu(), "USP_SITE_CONMENU", _ldato.Parametros, _ldato.Esquema, 30).Valor.FirstOrDefault());
            }
            catch (Exception ex)
            {
                _logger.LogWarning("Method: {0}, Message: {1}", nameof(GetById), ex.Message);
                throw new Exception("Error to try of get menu.");
            }
        }

        /// <summary>
        /// Keys are Menu property names and values are the column names the procedure returns. A
        /// new dictionary is built on each call, so changes made by one caller never reach another.
        /// </summary>
        private Dictionary<string, string> GetSchema()
        {
            return new Dictionary<string, string>
            {
                { "MenuId", "IMENU" },
                { "Level","INIVEL" },
                { "ParentMenuId", "IMENUPADRE" },
                { "Name" , "VNOMBRE" },
                { "PictureHtml", "VIMAGENHTML" },
                { "Action" , "VACCION" },
                { "Order" , "IORDEN" },
                { "IsParent", "BPADRE" }
            };
        }

        /// <summary>
        /// The class keeps no disposable fields, since each method disposes its own SqlData, so
        /// this only records the flag.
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
    }
}
