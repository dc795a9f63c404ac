/*
 * Pharmacy record whose State, City, Cadena and Zone start as new objects. A dotted path into
 * them, as AsignarValor walks, therefore finds an existing object instead of creating one. Latitud
 * and Longitud are strings, ObvariaOdooId is a long, and Syncronization and Active are flags.
 */
namespace Obvaria.Core.FrameWork.Models
{
    public class Pharmacy
    {
        public long Id { get; set; }
        public string Name { get; set; }
        public string Rif { get; set; }
        public string Direction { get; set; }
        public string Mail { get; set; }
        public string Phone { get; set; }
        public State State { get; set; } = new State();
        public City City { get; set; } = new City();
        public string Codnena { get; set; }
        public string Latitud { get; set; }
        public string Longitud { get; set; }
        public string UrlDefault { get; set; }
        public string UrlSiteBase { get; set; }
        public string Key { get; set; }
        public Cadena Cadena { get; set; } = new Cadena();
        public Zone Zone { get; set; } = new Zone();
        public bool Syncronization { get; set; }
        public long ObvariaOdooId { get; set; }
        public bool Active { get; set; }
    }
}
