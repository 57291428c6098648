/*
 * Looks up a SailPlay guest by phone and checks promocodes, both through Execute, which adds the
 * store token and department id. The token is read from the shared cache under LoginClient's key.
 * When no token is cached, a new LoginClient logs in, and on success it stores the token under
 * that key, so later calls reuse it. Failures are only logged, and the response comes back
 * unchanged, so callers must check Status themselves.
 */
namespace Plugin.SailPlay.Clients.SailPlay.Clients
{
    using LazyCache;
    using Models;
    using RestSharp;
    using Serilog;

    /// <summary>
    /// Запросы SailPlay о гостях и промокодах с токеном торговой точки
    /// </summary>
    public class UsersClient
    {
        private readonly SailPlayConfig _config;
        private readonly ILogger _logger;
        private readonly IAppCache _appCache;

        public UsersClient(SailPlayConfig config, ILogger logger, IAppCache appCache)
        {
            _config = config;
            _logger = logger;
            _appCache = appCache;
        }

        /// <summary>
        /// Гость по номеру телефона, с историей
        /// </summary>
        public IRestResponse<UserInfoResponse> GetUserInfo(string phone)
        {
            return Execute<UserInfoResponse>(new RestRequest("api/v1/users/info/", Method.GET)
                .AddParameter("phone", phone)
                .AddParameter("history", 1));
        }

        /// <summary>
        /// Проверяет, действует ли промокод
        /// </summary>
        public IRestResponse<PromocodeResponse> CheckPromocode(string promocode)
        {
            return Execute<PromocodeResponse>(new RestRequest("api/v1/promocodes/check/", Method.GET)
                .AddParameter("promocode", promocode));
        }

        /// <summary>
        /// The BaseResponse constraint lets Execute read Status and Message on any response type it
        /// returns.
        /// </summary>
        private IRestResponse<T> Execute<T>(IRestRequest request) where T : BaseResponse
        {
            var token = _appCache.Get<string>(LoginClient.TokenCacheKey)
                        ?? new LoginClient(_config, _logger, _appCache).Login().Data?.Token;
            request.AddParameter("token", token).AddParameter("store_department_id", _config.StoreDepartmentId);
            var response = new RestClient(_config.Server).Execute<T>(request);
            // Status counts as Success only when the raw status string is exactly "ok". A null
            // Data, from a transport error or an unreadable body, is also logged, using
            // ErrorMessage instead of Message.
            if (response.Data?.Status != Enums.ResponceStatus.Success)
            {
                _logger?.Warning("SailPlay {Resource} failed: {Message}", request.Resource,
                    response.Data?.Message ?? response.ErrorMessage);
            }

            return response;
        }
    }
}
