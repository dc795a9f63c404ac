/*
 * Input for creating a user. GroupId is a plain int, so an unset value arrives as 0, while
 * IdCadena and IdCorporacion may be null.
 */
namespace Obvaria.Core.FrameWork.Models.Security
{
    public class UserRegistrationRequestDto
    {
        public string Login { get; set; }
        public string Name { get; set; }
        public string Email { get; set; }
        public string Password { get; set; }
        public int GroupId { get; set; }
        public int? IdCadena { get; set; }
        public int? IdCorporacion { get; set; }
    }
}
