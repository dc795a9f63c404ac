namespace Obvaria.Core.FrameWork.Models._3rdPartyIntegration
{
    /// <summary>
    /// Pharmacy data for the pharmacy API request: Id, Name, Rif, CityId, Code, and the phone,
    /// address and email contact fields.
    /// </summary>
    public class ApiPharmacyRequest
    {
        public long Id { get; set; }
        public string Name { get; set; }
        public string Rif { get; set; }
        public long CityId { get; set; }
        public string Code { get; set; }
        public string Phone { get; set; }
        public string Address { get; set; }
        public string Email { get; set; }
    }
}
