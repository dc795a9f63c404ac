namespace Obvaria.Core.FrameWork.Models._3rdPartyIntegration
{
    /// <summary>
    /// Error details of an API response: the Msg text and a string Code.
    /// </summary>
    public class ApiPharmacyError
    {
        public string Msg { get; set; }
        public string Code { get; set; }
    }
}
