/*
 * Backs a window that sets up the remote service connection: it shows the authorization token and
 * location id, checks them against the service and saves them. The values start from
 * PluginContext.MtsConfig and are edited through an on-screen keyboard, each edit returning the
 * screen to its default stage. Apply asks the service for the location's data and shows the
 * returned address for confirmation. After a permission check, it writes the values into
 * PluginContext.MtsConfig and to storage. SuccessStage and FailStage record the outcome, and
 * DefaultStage is true when neither is set.
 */
namespace Plugin.SailPlay.App.Wpf.Models.Config
{
    using App.Helpers;
    using App.Helpers.Config;
    using Base;
    using Clients.MtsPremium.Clients;
    using Resto.Front.Api.UI;
    using Serilog;
    using System;
    using System.Windows;

    /// <summary>
    /// Окно конфигурирования Премии для iiko
    /// </summary>
    public class MtsPremiumConfiguratorModel : BaseModel
    {
        private readonly IViewManager _viewManager;

        private bool _successStage;

        public bool SuccessStage
        {
            get => _successStage;
            set
            {
                if (!_successStage.Equals(value))
                {
                    _successStage = value;
                    // Both stage setters also raise a change for DefaultStage, since it is
                    // computed from these two flags and has no setter of its own.
                    OnPropertyChanged(nameof(DefaultStage));
                    OnPropertyChanged();
                }
            }
        }

        private bool _failStage;

        public bool FailStage
        {
            get => _failStage;
            set
            {
                if (!_failStage.Equals(value))
                {
                    _failStage = value;
                    OnPropertyChanged(nameof(DefaultStage));
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// The three Set…Stage helpers keep the flags exclusive, because each of them writes both
        /// flags.
        /// </summary>
        public bool DefaultStage => !SuccessStage && !FailStage;

        private string _authorizationToken;

        public string AuthorizationToken
        {
            get => _authorizationToken;
            set
            {
                if (_authorizationToken != value)
                {
                    _authorizationToken = value;
                    OnPropertyChanged();
                }
            }
        }

        private string _locationId;

        public string LocationId
        {
            get => _locationId;
            set
            {
                if (_locationId != value)
                {
                    _locationId = value;
                    OnPropertyChanged();
                }
            }
        }

        public MtsPremiumConfiguratorModel(IViewManager viewManager)
        {
            _viewManager = viewManager;
            // Initial values are copied from the shared configuration inside a loading operation,
            // so the screen starts in the default stage with the saved token and location id.
            RunLoadingOperation(() =>
            {
                SetDefaultStage();
                AuthorizationToken = PluginContext.MtsConfig.AuthorizationToken;
                LocationId = PluginContext.MtsConfig.LocationId;
            });
        }

        public void ShowAuthorizationTokenKeyboard()
        {
            try
            {
                AuthorizationToken = KeyboardHelper.ShowKeyboard(_viewManager, ViewModel.Window, "", AuthorizationToken, 128);
                // Any edit discards a previous success or failure result, since that result no
                // longer matches the values on screen.
                SetDefaultStage();
            }
            catch (Exception e)
            {
                Log.Error(e, e.Message);
            }
        }

        public void ShowLocationIdKeyboard()
        {
            try
            {
                LocationId = KeyboardHelper.ShowKeyboard(_viewManager, ViewModel.Window, "", LocationId, 128);
                SetDefaultStage();
            }
            catch (Exception e)
            {
                Log.Error(e, e.Message);
            }
        }

        public void Cancel()
        {
            ViewModel.Window.Dispatcher?.Invoke(() => ViewModel.Window.Close());
        }

        public void Apply()
        {
            RunLoadingOperation(() =>
            {
                try
                {
                    // Only the token and location id come from the form; the server address is
                    // carried over from the current shared configuration, and this object is what
                    // gets saved.
                    var config = new Clients.MtsPremium.Models.MtsConfig
                    {
                        Server = PluginContext.MtsConfig.Server,
                        AuthorizationToken = AuthorizationToken,
                        LocationId = LocationId
                    };

                    var client = new PremiumClient(config, null);
                    var response = client.GetLocationData(LocationId);
                    // The result is handled on the window's dispatcher because it changes bound
                    // properties and opens a dialog; if the window has no dispatcher, nothing is
                    // shown or saved.
                    ViewModel.Window.Dispatcher?.Invoke(() =>
                    {
                        // A request that did not complete, or completed without data, only sets
                        // the fail stage; nothing is saved.
                        if (response.ResponseStatus != RestSharp.ResponseStatus.Completed)
                        {
                            SetFailStage();
                            return;
                        }

                        if (response.Data == null)
                        {
                            SetFailStage();
                            return;
                        }

                        var checkingPointSaleDataView = Views.Config.CheckingPointSaleDataView.Generator(response.Data.Address);
                        // The user must confirm the returned address; declining returns to the
                        // default stage without saving.
                        if (checkingPointSaleDataView.ShowDialog() == true)
                        {
                            ViewModel.Window.Dispatcher.Invoke(() => ViewModel.Window.WindowState = WindowState.Minimized);
                            // If the permission popup returns null, the method leaves without
                            // saving and without changing the stage; the finally block still
                            // restores the window.
                            if (_viewManager.ShowCheckPermissionPopup("B_ADM", true) == null) return;
                            PluginContext.MtsConfig.AuthorizationToken = AuthorizationToken;
                            PluginContext.MtsConfig.LocationId = LocationId;
                            new MtsConfigLoader().Save(config);
                            SetSuccessStage();
                        }
                        else
                        {
                            SetDefaultStage();
                        }
                    });
                }
                finally
                {
                    // Runs however the check ends, including after an exception, so the window is
                    // maximized again and the loading message cleared.
                    ViewModel.Window.Dispatcher.Invoke(() => ViewModel.Window.WindowState = WindowState.Maximized);
                    ClearLoadingMessage();
                }
            });
        }

        public void ClearingInput()
        {
            try
            {
                // Clears both fields but leaves the stage flags as they were.
                AuthorizationToken = string.Empty;
                LocationId = string.Empty;
            }
            catch (Exception e)
            {
                Log.Error(e, e.Message);
            }
        }

        private void SetSuccessStage()
        {
            FailStage = false;
            SuccessStage = true;
        }

        private void SetFailStage()
        {
            FailStage = true;
            SuccessStage = false;
        }

        private void SetDefaultStage()
        {
            FailStage = false;
            SuccessStage = false;
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
        }
    }
}
