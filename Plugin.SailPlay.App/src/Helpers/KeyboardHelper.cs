namespace Plugin.SailPlay.App.Helpers
{
    using Resto.Front.Api.UI;
    using System.Windows;

    /// <summary>
    /// Ввод текста с экранной клавиатуры iiko
    /// </summary>
    public static class KeyboardHelper
    {
        /// <summary>
        /// Сворачивает окно плагина, показывает клавиатуру iiko и возвращает введённый текст;
        /// при отмене возвращает исходный текст
        /// </summary>
        public static string ShowKeyboard(IViewManager viewManager, Window window, string caption, string text, int maxLength)
        {
            // Window may be null. WindowState is changed through the window's Dispatcher because
            // the caller may be off its UI thread.
            var state = window?.Dispatcher.Invoke(() =>
            {
                var previous = window.WindowState;
                window.WindowState = WindowState.Minimized;
                return previous;
            });
            try
            {
                return viewManager.ShowKeyboard(caption, text, maxLength) ?? text;
            }
            finally
            {
                // Restores the saved state even if the keyboard throws. With no window, nothing is
                // changed.
                window?.Dispatcher.Invoke(() => window.WindowState = state.Value);
            }
        }
    }
}
