/*
 * Edits the service connection settings (store department id and key, pin code and server address)
 * on a configuration object loaded when the model is built. The settings must pass a login check
 * before they may be saved. Changing any of the four resets Access to None, and CheckAccess sets
 * it to Success or Fail from a login attempt. CanConfigSave requires both valid text in the view's
 * boxes and Access equal to Success. Saving follows a permission check, writes the configuration,
 * caches it and closes the view session.
 */
namespace Plugin.SailPlay.App.Wpf.Models.Config
{
    using App.Helpers;
    using App.Helpers.Config;
    using Base;
    using Clients.SailPlay.Models;
    using Enums;
    using LazyCache;
    using Resto.Front.Api.UI;
    using Serilog;
    using System;
    using ValidationRules;
    using Views.Config;

    /// <summary>
    /// Конфигуратор SailPlay
    /// </summary>
    internal class SailPlayConfiguratorModel : BaseModel
    {
        private readonly IViewManager _viewManager;
        private readonly SailPlayConfig _config;
        private AccessStatus _access;

        public string StoreDepartmentId
        {
            get => _config.StoreDepartmentId;
            set
            {
                if (_config.StoreDepartmentId != value)
                {
                    _config.StoreDepartmentId = value;
                    // Resetting Access forces a new successful CheckAccess before saving, because
                    // the earlier result was for different settings.
                    Access = AccessStatus.None;
                    OnPropertyChanged();
                }
            }
        }

        public string StoreDepartmentKey
        {
            get => _config.StoreDepartmentKey;
            set
            {
                if (_config.StoreDepartmentKey != value)
                {
                    _config.StoreDepartmentKey = value;
                    Access = AccessStatus.None;
                    OnPropertyChanged();
                }
            }
        }

        public string PinCode
        {
            get => _config.PinCode;
            set
            {
                if (_config.PinCode != value)
                {
                    _config.PinCode = value;
                    Access = AccessStatus.None;
                    OnPropertyChanged();
                }
            }
        }

        public string Server
        {
            get => _config.Server;
            set
            {
                if (_config.Server != value)
                {
                    _config.Server = value;
                    Access = AccessStatus.None;
                    OnPropertyChanged();
                }
            }
        }

        public AccessStatus Access
        {
            get => _access;
            set
            {
                if (_access != value)
                {
                    _access = value;
                    OnPropertyChanged();
                }
            }
        }


        public SailPlayConfiguratorModel()
        {
        }

        public SailPlayConfiguratorModel(IViewManager viewManager)
        {
            _config = new SailPlayConfigLoader().Load();
            _viewManager = viewManager;
            // Starts as None, so CanConfigSave is false until a check succeeds.
            Access = AccessStatus.None;
        }

        public void CheckAccess()
        {
            RunLoadingOperation(() =>
            {
                try
                {
                    // Logs in with the current, possibly unsaved settings and a new cache
                    // instance.
                    var loginClient = new Clients.SailPlay.Clients.LoginClient(_config, Log.Logger, new CachingService());
                    var response = loginClient.Login();
                    // A missing response, a missing body and any status other than Success all
                    // count as Fail.
                    if (response == null)
                    {
                        Access = AccessStatus.Fail;
                        return;
                    }

                    var responceContent = response.Data;
                    if (responceContent == null)
                    {
                        Access = AccessStatus.Fail;
                    }
                    else
                    {
                        if (responceContent.Status == Clients.SailPlay.Enums.ResponceStatus.Success)
                        {
                            Access = AccessStatus.Success;
                        }
                        else
                        {
                            Access = AccessStatus.Fail;
                        }
                    }

                    // Asks the Apply button's command to re-query its can-execute state now that
                    // Access has changed. This happens only when the window is a
                    // SailPlayConfiguratorView whose button holds a RelayCommand.
                    ViewModel.Window.Dispatcher?.Invoke(() =>
                    {
                        ((ViewModel.Window as SailPlayConfiguratorView)?.ApplyButton.Command as RelayCommand)?.RaiseCanExecuteChanged();
                    });
                }
                catch (System.Exception e)
                {
                    // On an exception the button is not refreshed here, but Access is still set to
                    // Fail.
                    Log.Error(e, e.Message);
                    Access = AccessStatus.Fail;
                }
            });
        }

        public bool CanCheckAccess()
        {
            try
            {
                if (_config == null)
                {
                    return false;
                }

                // Reads the view's text boxes rather than the config values; a window of any other
                // type throws here, and the catch returns false.
                var view = (SailPlayConfiguratorView)ViewModel.Window;

                if (new NotNullStringValidationRule().Validate(view.StoreDepartmentIdTextBox.Text, null).IsValid == false)
                {
                    return false;
                }

                if (new NotNullStringValidationRule().Validate(view.StoreDepartmentKeyTextBox.Text, null).IsValid == false)
                {
                    return false;
                }

                if (new NotNullStringValidationRule().Validate(view.PinCodeTextBox.Text, null).IsValid == false)
                {
                    return false;
                }

                if (new ServerAddressValidationRule().Validate(view.ServerTextBox.Text, null).IsValid == false)
                {
                    return false;
                }

                return true;
            }
            catch
            {
                return false;
            }
        }

        public void ConfigSave()
        {
            // Without permission nothing happens. With it, the configuration is saved and cached
            // for one minute, replacing any earlier cached copy, and the view session is closed.
            if (ViewModel.ShowCheckPermissionPopup(_viewManager))
            {
                RunLoadingOperation(() =>
                {
                    new SailPlayConfigLoader().Save(_config);
                    PluginContext.AppCache.Remove(nameof(SailPlayConfig));
                    PluginContext.AppCache.Add(nameof(SailPlayConfig), _config, DateTimeOffset.Now.AddMinutes(1));
                    PluginContext.ViewSession.Close();
                });
            }
        }

        public bool CanConfigSave()
        {
            // Example: valid text with Access still None after an edit gives false; only after
            // CheckAccess sets Success does it give true.
            if (CanCheckAccess() == false)
            {
                return false;
            }

            if (Access != AccessStatus.Success)
            {
                return false;
            }

            return true;
        }
    }
}
