namespace Plugin.Tests
{
    using System;
    using System.Collections.Generic;
    using System.Net;
    using LazyCache;
    using LoyaltyServer;
    using Plugin.SailPlay.Clients.MtsPremium.Clients;
    using Plugin.SailPlay.Clients.MtsPremium.Models;
    using Plugin.SailPlay.Clients.SailPlay.Clients;
    using Plugin.SailPlay.Clients.SailPlay.Enums;
    using Plugin.SailPlay.Clients.SailPlay.Models;
    using Xunit;

    public sealed class ClientTests : IDisposable
    {
        private readonly LoyaltyServer _server = new LoyaltyServer();

        public ClientTests()
        {
            _server.StoreDepartments.Add(new StoreDepartment { Id = "1520", Key = "key-1520", PinCode = "4321" });
            _server.MtsLocations["mts-token"] = new Dictionary<string, string> { ["loc-7"] = "Москва, Тверская, 7" };
        }

        [Fact]
        public void SailPlayLoginAcceptedKeepsToken_RefusedOnWrongPinCode()
        {
            var cache = new CachingService();
            var config = new SailPlayConfig { StoreDepartmentId = "1520", StoreDepartmentKey = "key-1520", PinCode = "4321", Server = _server.Url };

            var accepted = new LoginClient(config, null, cache).Login();
            Assert.Equal(ResponceStatus.Success, accepted.Data.Status);
            Assert.Equal(accepted.Data.Token, cache.Get<string>(LoginClient.TokenCacheKey));
            Assert.Equal(32, accepted.Data.Token.Length);

            cache.Remove(LoginClient.TokenCacheKey);
            config.PinCode = "0000";
            var refused = new LoginClient(config, null, cache).Login();
            Assert.Equal(ResponceStatus.Error, refused.Data.Status);
            Assert.NotEmpty(refused.Data.Message);
            Assert.Null(cache.Get<string>(LoginClient.TokenCacheKey));
        }

        [Fact]
        public void MtsLocationFound_UnknownLocation_WrongToken()
        {
            var client = new PremiumClient(new MtsConfig { Server = _server.Url, AuthorizationToken = "mts-token" }, null);

            var found = client.GetLocationData("loc-7");
            Assert.Equal("Москва, Тверская, 7", found.Data.Address);
            Assert.Equal("loc-7", Assert.Single(client.GetLocations().Data).Id);

            var unknown = client.GetLocationData("loc-8");
            Assert.Equal(HttpStatusCode.NotFound, unknown.StatusCode);
            Assert.Null(unknown.Data);

            var wrongToken = new PremiumClient(new MtsConfig { Server = _server.Url, AuthorizationToken = "other" }, null);
            Assert.Null(wrongToken.GetLocationData("loc-7").Data);
            Assert.Equal(HttpStatusCode.Unauthorized, wrongToken.GetLocations().StatusCode);
        }

        public void Dispose() => _server.Dispose();
    }
}
