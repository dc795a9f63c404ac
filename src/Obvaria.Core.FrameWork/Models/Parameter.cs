/*
 * Named setting with a Description, whose Value and Type are both kept as strings.
 */
namespace Obvaria.Core.FrameWork.Models
{
    public class Parameter
    {
        public long Id { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public string Type { get; set; }
        public string Value { get; set; }
    }
}
