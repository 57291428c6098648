namespace Plugin.SailPlay.Clients.SailPlay.Clients
{
    using LazyCache;
    using Models;
    using RestSharp;
    using Serilog;

    /// <summary>
    /// Вход торговой точки в SailPlay; токен хранится в кэше для следующих запросов
    /// </summary>
    public class LoginClient
    {
        /// <summary>
        /// Ключ токена SailPlay в кэше
        /// </summary>
        public const string TokenCacheKey = "SailPlayToken";

        private readonly SailPlayConfig _config;
        private readonly ILogger _logger;
        private readonly IAppCache _appCache;

        public LoginClient(SailPlayConfig config, ILogger logger, IAppCache appCache)
        {
            _config = config;
            _logger = logger;
            _appCache = appCache;
        }

        /// <summary>
        /// Выполняет вход с идентификатором, ключом и пинкодом торговой точки
        /// </summary>
        public IRestResponse<LoginResponse> Login()
        {
            // For a GET request RestSharp puts these parameters into the query string.
            var request = new RestRequest("api/v1/login/", Method.GET)
                .AddParameter("store_department_id", _config.StoreDepartmentId)
                .AddParameter("store_department_key", _config.StoreDepartmentKey)
                .AddParameter("pin_code", _config.PinCode);
            var response = new RestClient(_config.Server).Execute<LoginResponse>(request);
            // Data is null when the body could not be read, so only a parsed "ok" status stores
            // the token.
            if (response.Data?.Status == Enums.ResponceStatus.Success)
            {
                // The token is kept under TokenCacheKey, where UsersClient looks for it before
                // each request.
                _appCache.Add(TokenCacheKey, response.Data.Token);
            }
            else
            {
                // The server message is logged first; the transport error is logged only when no
                // message was parsed.
                _logger?.Warning("SailPlay login failed: {Message}", response.Data?.Message ?? response.ErrorMessage);
            }

            return response;
        }
    }
}
