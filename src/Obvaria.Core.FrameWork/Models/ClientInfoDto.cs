/*
 * Client contact data in which every string starts empty except City and State, which start null,
 * so callers must handle both null and empty.
 */
namespace Obvaria.Core.FrameWork.Models
{
    public class ClientInfoDto
    {
        public string Name { get; set; } = string.Empty;
        public string LastName { get; set; } = string.Empty;
        public string CellPhone { get; set; } = string.Empty;
        public string CedRif { get; set; } = string.Empty;
        public string Address { get; set; } = string.Empty;
        public string City { get; set; }
        public string State { get; set; }
        public string ZipCode { get; set; } = string.Empty;
    }
}
