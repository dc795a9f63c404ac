using Obvaria.Core.FrameWork.Models._3rdPartyIntegration;
using System.Threading.Tasks;

namespace Obvaria.Core.FrameWork.Services
{
    /// <summary>
    /// Generic service for integrating with external APIs (3rd parties).
    /// </summary>
    public interface IExternalApiService
    {
        /// <summary>
        /// The base URL and API key come in on each call, so one instance can target different
        /// third parties.
        /// </summary>
        Task<ApiPharmacyResponse> SendPharmacy(string baseUrl, string apiKey, ApiPharmacyRequest payload);

    }
}
