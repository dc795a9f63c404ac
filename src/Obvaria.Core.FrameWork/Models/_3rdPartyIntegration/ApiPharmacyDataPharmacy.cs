namespace Obvaria.Core.FrameWork.Models._3rdPartyIntegration
{
    /// <summary>
    /// Holds only the pharmacy Id returned inside ApiPharmacyData.
    /// </summary>
    public class ApiPharmacyDataPharmacy
    {
        public long Id { get; set; }
    }
}
