namespace Plugin.SailPlay.Clients.SailPlay.Enums
{
    /// <summary>
    /// Статус ответа SailPlay
    /// </summary>
    public enum ResponceStatus
    {
        /// <summary>
        /// First member, so it is the default. Any status other than "ok" maps here.
        /// </summary>
        Error,
        Success
    }
}
