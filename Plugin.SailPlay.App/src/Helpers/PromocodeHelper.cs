namespace Plugin.SailPlay.App.Helpers
{
    /// <summary>
    /// Состояния промокода SailPlay
    /// </summary>
    public static class PromocodeHelper
    {
        /// <summary>
        /// Статус промокода: не проверен, принят, отклонён
        /// </summary>
        public enum PromocodeStatus
        {
            /// <summary>
            /// Default means not yet checked, which is distinct from a rejected code.
            /// </summary>
            Default,
            Success,
            Fail
        }
    }
}
