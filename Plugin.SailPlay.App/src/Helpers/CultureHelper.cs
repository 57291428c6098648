namespace Plugin.SailPlay.App.Helpers
{
    using System.Resources;

    /// <summary>
    /// Строки интерфейса из ресурсов плагина
    /// </summary>
    public static class CultureHelper
    {
        /// <summary>
        /// The base name must match the embedded resource name, or lookups fail.
        /// </summary>
        private static readonly ResourceManager Strings =
            new ResourceManager("Plugin.SailPlay.App.Resources.Strings", typeof(CultureHelper).Assembly);

        /// <summary>
        /// Возвращает строку по ключу; ключ, если строки нет
        /// </summary>
        public static string GetCultureString(string key)
        {
            // A missing key returns the key itself, so the UI shows the key instead of nothing.
            return Strings.GetString(key) ?? key;
        }
    }
}
