/*
 * Declares menu management: add, update, delete, lookup by id, a flat list and a tree of MenuTree
 * nodes.
 */
using Obvaria.Core.FrameWork.Models.Security;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Obvaria.Core.FrameWork.Services.Security
{
    public interface IMenu
    { 
        Task<Menu> Add(Menu menu);
        Task<Menu> Update(Menu menu);
        Task<bool> Delete(int menuId);
        Task<Menu> GetById(int menuId);
        Task<List<Menu>> GetAll();        
        Task<List<MenuTree>> GetAllTree();
        /// <summary>
        /// UpLevel and DownLevel each take a menu id and report success as a bool.
        /// </summary>
        Task<bool> UpLevel(int menuId);
        Task<bool> DownLevel(int menuId);
    }
}
