/*
 * A client account of pharmacy IdPharm with contact, address and location data. State and City
 * start as empty objects, so nested reads on a new instance do not meet null.
 */
using System;

namespace Obvaria.Core.FrameWork.Models
{
    public class UserClient
    {
        public long Id { get; set; }
        public int IdPharm { get; set; }
        public string Name { get; set; }
        public string LastName { get; set; }
        public string Email { get; set; }
        public string Password { get; set; }
        public string CellPhone { get; set; }
        public string CedRif { get; set; }
        public DateTime DateAdd { get; set; }
        public string Address { get; set; }
        public string ZipCode { get; set; }
        public State State { get; set; } = new State();
        public City City { get; set; } = new City();
        public bool Active { get; set; }
        /// <summary>
        /// Joins the two names with a space: Name "X" and LastName "Y" give "X Y". A null LastName
        /// gives "X " because concatenation treats null as empty.
        /// </summary>
        public string DisplayName => Name + " " + LastName;
    }
}
