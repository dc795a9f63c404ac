/*
 * An application user with login, name, email, password and Group, plus nullable IdPharmacy,
 * IdCadena and IdCorporacion links, an Active flag and NamePharmacy.
 */
namespace Obvaria.Core.FrameWork.Models.Security
{
    public class User
    {
        public int UserId { get; set; }
        public string Login { get; set; }
        public string Name { get; set; }
        public string Email { get; set; }
        public string Password { get; set; }
        public Group Group { get; set; }
        public int? IdPharmacy { get; set; }
        public int? IdCadena { get; set; }
        public int? IdCorporacion { get; set; }
        public bool Active { get; set; }
        public string NamePharmacy { get; set; }
    }
}
