/*
 * A flat menu row that links to its parent through ParentMenuId and carries its Level, Order,
 * IsParent flag, PictureHtml, Action and Selected flag.
 */
namespace Obvaria.Core.FrameWork.Models.Security
{
    public class Menu
    {
        public int MenuId { get; set; }
        public int Level { get; set; }
        public int ParentMenuId { get; set; }
        public string Name { get; set; }
        public string PictureHtml { get; set; }
        public string Action { get; set; }
        public int Order { get; set; }
        public bool IsParent { get; set; }
        public bool Selected { get; set; }
    }
}
