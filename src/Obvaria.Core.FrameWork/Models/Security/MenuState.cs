/*
 * Opened and Selected flags for a MenuTree node's State.
 */
namespace Obvaria.Core.FrameWork.Models.Security
{
    public class MenuState
    {
        public bool Opened { get; set; }
        public bool Selected { get; set; }
    }
}
