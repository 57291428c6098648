// Заглушка серверов SailPlay и МТС (настоящие здесь недоступны): небольшой сервер на 127.0.0.1,
// отвечающий на запросы клиентов плагина по данным, которые ему передал тест или пример.
namespace LoyaltyServer
{
    using System;
    using System.Collections.Concurrent;
    using System.Collections.Generic;
    using System.Linq;
    using System.Net;
    using System.Net.Sockets;
    using System.Text;
    using System.Threading.Tasks;
    using Newtonsoft.Json;
    using Newtonsoft.Json.Linq;

    /// <summary>
    /// Торговая точка SailPlay
    /// </summary>
    public class StoreDepartment
    {
        public string Id { get; set; }
        public string Key { get; set; }
        public string PinCode { get; set; }
    }

    /// <summary>
    /// Сервер SailPlay и МТС на свободном порту 127.0.0.1
    /// </summary>
    public sealed class LoyaltyServer : IDisposable
    {
        private readonly HttpListener _listener = new HttpListener();
        private readonly ConcurrentDictionary<string, StoreDepartment> _tokens = new ConcurrentDictionary<string, StoreDepartment>();

        public LoyaltyServer()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            var port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            Url = $"http://127.0.0.1:{port}/";
            _listener.Prefixes.Add(Url);
            _listener.Start();
            Task.Run(Listen);
        }

        /// <summary>
        /// Адрес сервера
        /// </summary>
        public string Url { get; }

        /// <summary>
        /// Торговые точки SailPlay
        /// </summary>
        public List<StoreDepartment> StoreDepartments { get; } = new List<StoreDepartment>();

        /// <summary>
        /// Гости SailPlay по телефону: объект с полями ответа users/info (name, tags, points, orders, ...)
        /// </summary>
        public Dictionary<string, object> Users { get; } = new Dictionary<string, object>();

        /// <summary>
        /// Действующие промокоды SailPlay: промокод → название акции
        /// </summary>
        public Dictionary<string, string> Promocodes { get; } = new Dictionary<string, string>();

        /// <summary>
        /// Торговые точки МТС по токену авторизации: идентификатор → адрес
        /// </summary>
        public Dictionary<string, Dictionary<string, string>> MtsLocations { get; } = new Dictionary<string, Dictionary<string, string>>();

        private async Task Listen()
        {
            while (_listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = await _listener.GetContextAsync();
                }
                catch (Exception)
                {
                    return;
                }

                try
                {
                    Handle(context);
                }
                catch (Exception e)
                {
                    Reply(context, 500, new { message = e.Message });
                }
            }
        }

        private void Handle(HttpListenerContext context)
        {
            var path = context.Request.Url.AbsolutePath.TrimEnd('/');
            var query = context.Request.QueryString;
            if (path == "/api/v1/login")
            {
                var department = StoreDepartments.FirstOrDefault(d => d.Id == query["store_department_id"]);
                if (department == null || department.Key != query["store_department_key"] || department.PinCode != query["pin_code"])
                {
                    Reply(context, 200, new { status = "error", message = "Неверные данные торговой точки" });
                    return;
                }

                var token = Guid.NewGuid().ToString("N");
                _tokens[token] = department;
                Reply(context, 200, new { status = "ok", token });
            }
            else if (path == "/api/v1/users/info" || path == "/api/v1/promocodes/check")
            {
                if (!_tokens.TryGetValue(query["token"] ?? "", out var department) || department.Id != query["store_department_id"])
                    Reply(context, 200, new { status = "error", message = "Неверный токен" });
                else if (path == "/api/v1/promocodes/check")
                    Reply(context, 200, Promocodes.TryGetValue(query["promocode"] ?? "", out var title)
                        ? (object)new { status = "ok", title }
                        : new { status = "error", message = "Промокод не найден" });
                else if (Users.TryGetValue(query["phone"] ?? "", out var user))
                {
                    var answer = JObject.FromObject(user);
                    answer["status"] = "ok";
                    answer["phone"] = query["phone"];
                    Reply(context, 200, answer);
                }
                else
                    Reply(context, 200, new { status = "error", message = "Гость не найден" });
            }
            else if (path.StartsWith("/api/v1/locations"))
            {
                var authorization = context.Request.Headers["Authorization"] ?? "";
                if (!MtsLocations.TryGetValue(authorization.Replace("Bearer ", ""), out var locations))
                {
                    Reply(context, 401, new { message = "Unauthorized" });
                    return;
                }

                var id = path.Substring("/api/v1/locations".Length).TrimStart('/');
                if (id.Length == 0)
                    Reply(context, 200, locations.Select(l => new { id = l.Key, address = l.Value }));
                else if (locations.TryGetValue(id, out var address))
                    Reply(context, 200, new { id, address });
                else
                    Reply(context, 404, new { message = "Location not found" });
            }
            else
            {
                Reply(context, 404, new { message = "Not found" });
            }
        }

        private static void Reply(HttpListenerContext context, int statusCode, object body)
        {
            var bytes = Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(body));
            context.Response.StatusCode = statusCode;
            context.Response.ContentType = "application/json; charset=utf-8";
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.Close();
        }

        public void Dispose()
        {
            _listener.Close();
        }
    }
}
