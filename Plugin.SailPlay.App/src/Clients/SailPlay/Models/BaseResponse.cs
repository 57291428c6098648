namespace Plugin.SailPlay.Clients.SailPlay.Models
{
    using Enums;
    using RestSharp.Deserializers;

    /// <summary>
    /// Ответ SailPlay: статус "ok" или "error" с сообщением
    /// </summary>
    public class BaseResponse
    {
        [DeserializeAs(Name = "status")]
        public string StatusValue { get; set; }

        /// <summary>
        /// Only the exact string "ok" means success. Null, other casing or any other text gives
        /// Error.
        /// </summary>
        public ResponceStatus Status => StatusValue == "ok" ? ResponceStatus.Success : ResponceStatus.Error;

        public string Message { get; set; }
    }

    /// <summary>
    /// Ответ на вход торговой точки
    /// </summary>
    public class LoginResponse : BaseResponse
    {
        public string Token { get; set; }
    }
}
