/*
 * Posts a pharmacy-creation request to an external HTTP API and turns every outcome into an
 * ApiPharmacyResponse instead of throwing. The injected HttpClient is kept for the life of the
 * object, while the base URL and API key are passed in on each call. A missing key, a missing URL,
 * or any exception from sending or parsing yields a response whose Error has the code
 * sys_http_error.
 */
using Microsoft.Extensions.Logging;
using Obvaria.Core.FrameWork.Models._3rdPartyIntegration;
using Obvaria.Core.FrameWork.Services;
using System;
using System.Net.Http;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;

namespace Obvaria.Core.FrameWork.Repositories
{
    public class ExternalApiService : IExternalApiService
    {
        private readonly HttpClient _httpClient;
        private readonly ILogger<ExternalApiService> _logger;

        public ExternalApiService(HttpClient httpClient, ILogger<ExternalApiService> logger)
        {
            _httpClient = httpClient;
            _logger = logger;
        }


        public async Task<ApiPharmacyResponse> SendPharmacy(string baseUrl, string apiKey, ApiPharmacyRequest payload)
        {
            try
            {
                // The key is checked before the URL, so when both are null or empty only the key
                // message comes back.
                if (string.IsNullOrEmpty(apiKey))
                {
                    _logger.LogError("Error comunicándose con la API externa para crear la farmacia: La API KEY no fue provista.");
                    return new ApiPharmacyResponse()
                    {
                        Error = new ApiPharmacyError()
                        {
                            Msg = "La API KEY no fue provista.",
                            Code = "sys_http_error"
                        },
                        Message = "Error interno de comunicación."
                    };
                }

                if (string.IsNullOrEmpty(baseUrl))
                {
                    _logger.LogError("Error comunicándose con la API externa para crear la farmacia: La URL no fue provista.");
                    return new ApiPharmacyResponse()
                    {
                        Error = new ApiPharmacyError()
                        {
                            Msg = "La URL no fue provista.",
                            Code = "sys_http_error"
                        },
                        Message = "Error interno de comunicación."
                    };
                }

                // The payload is serialized with default System.Text.Json options, so property
                // names go out exactly as declared on ApiPharmacyRequest.
                var httpContent = new StringContent(JsonSerializer.Serialize(payload), Encoding.UTF8, "application/json");

                // Trailing slashes are trimmed so that a base ending in /v1/ and one ending in /v1
                // both become .../v1/pharmacy.
                var request = new HttpRequestMessage(HttpMethod.Post, baseUrl.TrimEnd('/') + "/pharmacy");
                request.Headers.Add("X-API-KEY", apiKey);
                request.Content = httpContent;

                // The status code is not inspected; the body is read and parsed in the same way
                // for any status.
                var result = await _httpClient.SendAsync(request);

                var res = await result.Content.ReadAsStringAsync();

                // Default options match property names case-sensitively; a body that is not valid
                // JSON throws and is handled by the catch below.
                return JsonSerializer.Deserialize<ApiPharmacyResponse>(res);
            }
            catch (Exception ex)
            {
                // Network failures, timeouts and parse errors all end here, and the exception text
                // is passed back in Error.Msg rather than rethrown.
                _logger.LogError(ex, "Error comunicándose con la API externa para crear la farmacia.");
                return new ApiPharmacyResponse()
                {
                    Error = new ApiPharmacyError()
                    {
                        Msg = ex.Message,
                        Code = "sys_http_error"
                    },
                    Message = "Error interno de comunicación."
                };
            }
        }
    }
}
