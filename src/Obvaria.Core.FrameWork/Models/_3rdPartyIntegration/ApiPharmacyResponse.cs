namespace Obvaria.Core.FrameWork.Models._3rdPartyIntegration
{
    /// <summary>
    /// Response with Error, Message and Data. To reach the pharmacy Id, both Data and Data.Pharmacy
    /// must be non-null.
    /// </summary>
    public class ApiPharmacyResponse
    {
        public ApiPharmacyError Error { get; set; }
        public string Message { get; set; }
        public ApiPharmacyData Data { get; set; }
    }
}
