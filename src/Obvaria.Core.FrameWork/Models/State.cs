/*
 * A state lookup item with a long Id and a Name.
 */
namespace Obvaria.Core.FrameWork.Models
{
    public class State
    {
        public long Id { get; set; }
        public string Name { get; set; }
    }
}
