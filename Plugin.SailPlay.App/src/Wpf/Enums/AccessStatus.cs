namespace Plugin.SailPlay.App.Wpf.Enums
{
    /// <summary>
    /// Статус проверки доступа к серверу
    /// </summary>
    public enum AccessStatus
    {
        /// <summary>
        /// None means not checked yet; editing the server or token resets Access to it.
        /// </summary>
        None,
        Success,
        Fail
    }
}
