/*
 * Sends authenticated GET requests to the MTS API, either for one location or for every location
 * the token can reach. Both public methods build a request and pass it to Execute. Execute adds
 * the bearer header and creates a RestClient for the configured server on each call. When a
 * response is unsuccessful, it logs the resource, status and error and resets Data to default.
 */
namespace Plugin.SailPlay.Clients.MtsPremium.Clients
{
    using System.Collections.Generic;
    using Models;
    using RestSharp;
    using Serilog;

    /// <summary>
    /// Клиент API МТС, запросы с токеном авторизации
    /// </summary>
    public class PremiumClient
    {
        private readonly MtsConfig _config;
        private readonly ILogger _logger;

        public PremiumClient(MtsConfig config, ILogger logger)
        {
            _config = config;
            _logger = logger;
        }

        /// <summary>
        /// Данные торговой точки
        /// </summary>
        public IRestResponse<LocationData> GetLocationData(string locationId)
        {
            // The {id} placeholder in the resource is filled with locationId when the request is
            // built.
            return Execute<LocationData>(new RestRequest("api/v1/locations/{id}", Method.GET).AddUrlSegment("id", locationId));
        }

        /// <summary>
        /// Торговые точки, доступные по токену
        /// </summary>
        public IRestResponse<List<LocationData>> GetLocations()
        {
            return Execute<List<LocationData>>(new RestRequest("api/v1/locations", Method.GET));
        }

        private IRestResponse<T> Execute<T>(IRestRequest request)
        {
            request.AddHeader("Authorization", "Bearer " + _config.AuthorizationToken);
            var response = new RestClient(_config.Server).Execute<T>(request);
            if (!response.IsSuccessful)
            {
                _logger?.Warning("MTS request {Resource} failed: {StatusCode} {Error}", request.Resource,
                    response.StatusCode, response.ErrorMessage);
                // Callers that read only Data therefore get null on any failed request, even if
                // the response body could be deserialized.
                response.Data = default;
            }

            return response;
        }
    }
}
