/*
 * Nodes point to their parent through the Parent id string, and State holds the opened and
 * selected flags.
 */
namespace Obvaria.Core.FrameWork.Models.Security
{
    /// <summary>
    /// A jsTree node.
    /// </summary>
    public class MenuTree
    {
        public string Id { get; set; }
        public string Text { get; set; }
        public string Parent { get; set; }
        public string Icon { get; set; }
        public MenuState State { get; set; }
    }
}
