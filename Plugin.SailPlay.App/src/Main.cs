/*
 * Adds four settings buttons to the iiko Front plugins menu and one SailPlay button to the order
 * edit screen. Each registration's disposable handle is pushed onto the caller's stack, so
 * disposing those handles removes the buttons. Stop only closes whatever window is open in the
 * shared view session. Every button opens its window through PluginContext.ViewSession, so
 * PluginContext.Initialize has to run before any button is pressed.
 */
namespace Plugin.SailPlay
{
    using System;
    using System.Collections.Generic;
    using System.Windows;
    using Plugin.SailPlay.App.Helpers;
    using Plugin.SailPlay.App.Wpf.Views;
    using Plugin.SailPlay.App.Wpf.Views.Config;

    /// <summary>
    /// Регистрирует кнопки плагина в iiko Front
    /// </summary>
    public static class Main
    {
        /// <summary>
        /// Регистрирует кнопки; каждая регистрация снимается при освобождении подписок
        /// </summary>
        public static void Run(Stack<IDisposable> subscriptions, string projectName, string releaseType, string releaseVersion)
        {
            var operations = Resto.Front.Api.PluginContext.Operations;
            subscriptions.Push(operations.AddButtonToPluginsMenu("SailPlay: настройки плагина",
                viewManager => PluginContext.ViewSession.Show(() => PluginConfiguratorView.Generator(viewManager))));
            subscriptions.Push(operations.AddButtonToPluginsMenu("SailPlay: настройки SailPlay",
                viewManager => PluginContext.ViewSession.Show(() => SailPlayConfiguratorView.Generator(viewManager))));
            subscriptions.Push(operations.AddButtonToPluginsMenu("SailPlay: настройки МТС кэшбэк",
                viewManager => PluginContext.ViewSession.Show(() => MtsCashbackConfiguratorView.Generator(viewManager))));
            subscriptions.Push(operations.AddButtonToPluginsMenu("SailPlay: настройки МТС Премиум",
                viewManager => PluginContext.ViewSession.Show(() => MtsPremiumConfiguratorView.Generator(viewManager))));
            subscriptions.Push(operations.AddButtonToOrderEditScreen("SailPlay", (viewManager, order) =>
            {
                // A null window means nothing is minimized, since no plugin window is open yet.
                // Input is limited to 12 characters, and cancelling the keyboard returns the empty
                // starting text.
                var phone = KeyboardHelper.ShowKeyboard(viewManager, null, "Телефон гостя", string.Empty, 12);
                // A blank phone opens the anonymous preferences window for the order, and any
                // other text opens guest info for that phone. The cast to Window gives both
                // branches of the conditional a common type.
                PluginContext.ViewSession.Show(() => string.IsNullOrWhiteSpace(phone)
                    ? (Window)AnonymousPreferencesView.Generator(viewManager, order)
                    : OrderGuestInfoView.Generator(viewManager, order, phone));
            }));
        }

        /// <summary>
        /// Закрывает открытое окно плагина
        /// </summary>
        public static void Stop()
        {
            // The null-conditional call lets Stop run even if Initialize never did.
            PluginContext.ViewSession?.Close();
        }
    }
}
