/*
 * Edits the MTS server address and authorization token for the cashback mode, and saves them only
 * after a successful access check and administrator confirmation. Its own MtsConfig is loaded from
 * file when constructed and edited in place. Changing either field resets Access to None, which
 * disables saving until CheckAccess succeeds again. ConfigSave writes the file, copies server and
 * token into the shared PluginContext.MtsConfig, refreshes the cached copy and closes the plugin
 * window.
 */
namespace Plugin.SailPlay.App.Wpf.Models.Config
{
    using App.Helpers.Config;
    using Base;
    using Clients.MtsPremium.Clients;
    using Clients.MtsPremium.Models;
    using Enums;
    using LazyCache;
    using Resto.Front.Api.UI;
    using Serilog;
    using System;
    using ValidationRules;
    using Views.Config;

    /// <summary>
    /// Конфигуратор МТС кэшбэк
    /// </summary>
    internal class MtsCashbackConfiguratorModel : BaseModel
    {
        private readonly IViewManager _viewManager;
        private readonly MtsConfig _config;
        private AccessStatus _access;

        public string Server
        {
            get => _config.Server;
            set
            {
                if (_config.Server != value)
                {
                    _config.Server = value;
                    // Any edit voids an earlier check, so a token verified against one server
                    // cannot be saved with a different one.
                    Access = AccessStatus.None;
                    OnPropertyChanged();
                }
            }
        }

        public string AuthorizationToken
        {
            get => _config.AuthorizationToken;
            set
            {
                if (_config.AuthorizationToken != value)
                {
                    _config.AuthorizationToken = value;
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

        /// <summary>
        /// With this constructor _config stays null, and CanCheckAccess returns false before
        /// touching Server, so nothing can be checked or saved.
        /// </summary>
        public MtsCashbackConfiguratorModel()
        {
        }

        public MtsCashbackConfiguratorModel(IViewManager viewManager)
        {
            _config = new MtsConfigLoader().Load();
            _viewManager = viewManager;
            Access = AccessStatus.None;
        }

        public void CheckAccess()
        {
            RunLoadingOperation(() =>
            {
                try
                {
                    var response = new PremiumClient(_config, Log.Logger).GetLocations();
                    // RestSharp's IsSuccessful requires a completed request with a 2xx status;
                    // anything else, including a transport error, gives Fail.
                    Access = response.IsSuccessful ? AccessStatus.Success : AccessStatus.Fail;
                    // Access is set on a worker thread, while the command requery has to happen on
                    // the UI thread, so it goes through the window's dispatcher.
                    ViewModel.Window.Dispatcher?.Invoke(() =>
                    {
                        ((ViewModel.Window as MtsCashbackConfiguratorView)?.ApplyButton.Command as RelayCommand)?.RaiseCanExecuteChanged();
                    });
                }
                catch (Exception e)
                {
                    // Catching here, rather than leaving it to BaseModel, is what lets Access be
                    // set to Fail after an exception.
                    Log.Error(e, e.Message);
                    Access = AccessStatus.Fail;
                }
            });
        }

        public bool CanCheckAccess()
        {
            // Checks run in order, and the null _config test short-circuits before Server or
            // AuthorizationToken read from _config.
            return _config != null
                   && new ServerAddressValidationRule().Validate(Server, null).IsValid
                   && new NotNullStringValidationRule().Validate(AuthorizationToken, null).IsValid;
        }

        public void ConfigSave()
        {
            // If the permission popup is not confirmed, nothing is written and the window stays
            // open.
            if (ViewModel.ShowCheckPermissionPopup(_viewManager))
            {
                RunLoadingOperation(() =>
                {
                    new MtsConfigLoader().Save(_config);
                    // Only server and token are copied, so the shared config keeps its own
                    // LocationId.
                    PluginContext.MtsConfig.Server = _config.Server;
                    PluginContext.MtsConfig.AuthorizationToken = _config.AuthorizationToken;
                    PluginContext.AppCache.Remove(nameof(MtsConfig));
                    // The cached copy under the MtsConfig name expires one minute after saving.
                    PluginContext.AppCache.Add(nameof(MtsConfig), _config, DateTimeOffset.Now.AddMinutes(1));
                    PluginContext.ViewSession.Close();
                });
            }
        }

        public bool CanConfigSave()
        {
            // For example, a valid server and token with Access at None after an edit returns
            // false until a new check succeeds.
            return CanCheckAccess() && Access == AccessStatus.Success;
        }
    }
}
