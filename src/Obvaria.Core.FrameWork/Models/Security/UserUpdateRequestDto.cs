/*
 * Input for updating the user identified by UserId. It carries Active but, unlike the registration
 * input, has no Password field.
 */
namespace Obvaria.Core.FrameWork.Models.Security
{
    public class UserUpdateRequestDto
    {
        public int UserId { get; set; }
        public string Login { get; set; }
        public string Name { get; set; }
        public string Email { get; set; }
        public int GroupId { get; set; }
        public int? IdCadena { get; set; }
        public int? IdCorporacion { get; set; }
        public bool Active { get; set; }
    }
}
