/*
 * City record; Name starts empty, but State has no initializer and stays null until set.
 */
namespace Obvaria.Core.FrameWork.Models
{
    public class City
    {
        public long Id { get; set; }
        public bool Active { get; set; }
        public State State { get; set; }
        public string Name { get; set; } = string.Empty;

    }
}
