/*
 * Tests the plugin's SailPlay and MTS clients over real HTTP against a LoyaltyServer on a loopback
 * port. xUnit creates a new instance of the class for each test, so every test gets its own
 * server, seeded by the constructor with one store department and one MTS location, and Dispose
 * stops it afterwards. SailPlay tests build their settings through Config, which also drops any
 * cached login token first, while the MTS test passes the server address and token directly.
 * Guests and promocodes are added to the server before the client that reads them is created.
 */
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
            // These three values must match the ones Config returns; if any of them differs, every
            // SailPlay login in these tests is refused.
            _server.StoreDepartments.Add(new StoreDepartment { Id = "1520", Key = "key-1520", PinCode = "4321" });
            // The key is the token the MTS client must send: the test below uses it to see loc-7,
            // and uses "other" to get 401.
            _server.MtsLocations["mts-token"] = new Dictionary<string, string> { ["loc-7"] = "Москва, Тверская, 7" };
        }

        [Fact]
        public void SailPlayLoginAcceptedKeepsToken_RefusedOnWrongPinCode()
        {
            var cache = new CachingService();
            var config = Config();

            var accepted = new LoginClient(config, null, cache).Login();
            Assert.Equal(ResponceStatus.Success, accepted.Data.Status);
            Assert.Equal(accepted.Data.Token, cache.Get<string>(LoginClient.TokenCacheKey));
            // The server makes its token from a Guid in "N" format, which is 32 hex digits with no
            // dashes.
            Assert.Equal(32, accepted.Data.Token.Length);

            // The first token is removed so that the null check after the refused login shows that
            // this attempt stored nothing.
            cache.Remove(LoginClient.TokenCacheKey);
            // "0000" differs from the seeded pin code "4321", so the server replies with status
            // error and a message.
            config.PinCode = "0000";
            var refused = new LoginClient(config, null, cache).Login();
            Assert.Equal(ResponceStatus.Error, refused.Data.Status);
            Assert.NotEmpty(refused.Data.Message);
            Assert.Null(cache.Get<string>(LoginClient.TokenCacheKey));
        }

        [Fact]
        public void SailPlayGuestFoundWithHistory_NotFound()
        {
            var productId = Guid.NewGuid();
            // The dictionary key is the phone the server looks guests up by, and the property
            // names are the users/info fields the client reads; the server adds status and phone
            // to this object in its reply.
            _server.Users["79001234567"] = new
            {
                name = "Анна Петрова",
                tags = new[] { "VIP", "Кофе" },
                points = new { confirmed = 350, unconfirmed = 40 },
                orders = new[] { new { date = "2026-12-01T12:30:00", number = "A-17", price = 1250.5 } },
                points_history = new[] { new { date = "2026-12-01T12:31:00", action = "Покупка", points = 62 } },
                privileges = new[] { new { name = "Скидка 5%", description = "Постоянный гость" } },
                favorite_products = new[] { productId.ToString() },
                actions = new[] { new { name = "Кофе в подарок", description = "Каждый пятый" } }
            };
            var client = new UsersClient(Config(), null, new CachingService());

            var guest = client.GetUserInfo("79001234567").Data;
            Assert.Equal(ResponceStatus.Success, guest.Status);
            // The seeded object has no phone, so Phone can only come from the server echoing the
            // queried number into the reply.
            Assert.Equal(new object[] { "Анна Петрова", "79001234567", "VIP", 350 }, new object[] { guest.Name, guest.Phone, guest.Tags[0], guest.Points.Confirmed });
            var order = Assert.Single(guest.Orders);
            // The reply's date string "2026-12-01T12:30:00" becomes 12:30 on 1 December 2026, and
            // the JSON number 1250.5 becomes the decimal 1250.5m.
            Assert.Equal(new object[] { "A-17", 1250.5m, new DateTime(2026, 12, 1, 12, 30, 0) }, new object[] { order.Number, order.Price, order.Date });
            Assert.Equal(62, Assert.Single(guest.PointsHistory).Points);
            Assert.Equal("Постоянный гость", Assert.Single(guest.Privileges).Description);
            Assert.Equal(productId.ToString(), Assert.Single(guest.FavoriteProducts));
            Assert.Equal("Кофе в подарок", Assert.Single(guest.Actions).Name);

            // A number with no seeded guest gives status error in the data rather than an
            // exception.
            Assert.Equal(ResponceStatus.Error, client.GetUserInfo("79990000000").Data.Status);
        }

        [Fact]
        public void SailPlayPromocodeValid_Invalid()
        {
            _server.Promocodes["WINTER10"] = "Скидка 10% зимой";
            var client = new UsersClient(Config(), null, new CachingService());

            var valid = client.CheckPromocode("WINTER10").Data;
            Assert.Equal(ResponceStatus.Success, valid.Status);
            Assert.Equal("Скидка 10% зимой", valid.Title);

            var invalid = client.CheckPromocode("SUMMER").Data;
            Assert.Equal(ResponceStatus.Error, invalid.Status);
            // The error reply carries only status and message, so Title stays null.
            Assert.Null(invalid.Title);
        }

        [Fact]
        public void MtsLocationFound_UnknownLocation_WrongToken()
        {
            // No login step is needed here: the client sends AuthorizationToken with each request.
            var client = new PremiumClient(new MtsConfig { Server = _server.Url, AuthorizationToken = "mts-token" }, null);

            var found = client.GetLocationData("loc-7");
            Assert.Equal("Москва, Тверская, 7", found.Data.Address);
            Assert.Equal("loc-7", Assert.Single(client.GetLocations().Data).Id);

            var unknown = client.GetLocationData("loc-8");
            // A 404 comes back as StatusCode with null Data instead of being thrown.
            Assert.Equal(HttpStatusCode.NotFound, unknown.StatusCode);
            Assert.Null(unknown.Data);

            var wrongToken = new PremiumClient(new MtsConfig { Server = _server.Url, AuthorizationToken = "other" }, null);
            // With an unknown token the server answers 401, and GetLocationData also gives null
            // Data instead of throwing.
            Assert.Null(wrongToken.GetLocationData("loc-7").Data);
            Assert.Equal(HttpStatusCode.Unauthorized, wrongToken.GetLocations().StatusCode);
        }

        private SailPlayConfig Config()
        {
            // LazyCache's default CachingService constructor uses one shared cache provider, so
            // removing the key here also clears a token cached by an earlier test against another
            // server.
            new CachingService().Remove(LoginClient.TokenCacheKey);
            return new SailPlayConfig { StoreDepartmentId = "1520", StoreDepartmentKey = "key-1520", PinCode = "4321", Server = _server.Url };
        }

        /// <summary>
        /// Closing the listener ends its accept loop, so each test's server stops with the test
        /// instance.
        /// </summary>
        public void Dispose() => _server.Dispose();
    }
}
