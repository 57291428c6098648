namespace Plugin.SailPlay.App.Wpf.Controls.NotificationBar
{
    /// <summary>
    /// Тип уведомления
    /// </summary>
    public enum NotificationType
    {
        /// <summary>
        /// None is the default before any notification is set.
        /// </summary>
        None,
        Success,
        Error
    }
}
