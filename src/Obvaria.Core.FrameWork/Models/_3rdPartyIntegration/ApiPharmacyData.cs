namespace Obvaria.Core.FrameWork.Models._3rdPartyIntegration
{
    /// <summary>
    /// Wraps the Pharmacy object found inside an API response's Data.
    /// </summary>
    public class ApiPharmacyData
    {
        public ApiPharmacyDataPharmacy Pharmacy { get; set; }
    }
}
