/*
 * Edits the plugin's feature switches, such as bonus write-off, cheque processing and extended
 * logging, on a configuration object loaded when the model is built. The property setters write
 * straight into that object and notify the view. Nothing reaches storage until ConfigSave, which
 * after a permission check saves the object, puts it in the application cache and closes the view
 * session.
 */
namespace Plugin.SailPlay.App.Wpf.Models.Config
{
    using Base;
    using App.Helpers;
    using App.Helpers.Config;
    using App.Models;
    using LazyCache;
    using Resto.Front.Api.UI;
    using System;

    /// <summary>
    /// Конфигуратор плагина
    /// </summary>
    internal class PluginConfiguratorModel : BaseModel
    {
        private readonly IViewManager _viewManager;
        /// <summary>
        /// Loaded once by the constructor that takes a view manager, then edited in place by the
        /// setters.
        /// </summary>
        private readonly PluginConfig _config;

        public bool EnabledBonusWriteOff
        {
            get => _config.EnabledBonusWriteOff;
            set
            {
                if (_config.EnabledBonusWriteOff != value)
                {
                    _config.EnabledBonusWriteOff = value;
                    OnPropertyChanged();
                }
            }
        }

        public bool EnabledMtsCashback
        {
            get => _config.EnabledMtsCashback;
            set
            {
                if (_config.EnabledMtsCashback != value)
                {
                    _config.EnabledMtsCashback = value;
                    OnPropertyChanged();
                }
            }
        }

        public bool EnabledChequeProcessor
        {
            get => _config.EnabledChequeProcessor;
            set
            {
                if (_config.EnabledChequeProcessor != value)
                {
                    _config.EnabledChequeProcessor = value;
                    OnPropertyChanged();
                }
            }
        }

        public bool EnabledMtsPremium
        {
            get => _config.EnabledMtsPremium;
            set
            {
                if (_config.EnabledMtsPremium != value)
                {
                    _config.EnabledMtsPremium = value;
                    OnPropertyChanged();
                }
            }
        }

        public bool IsEnabledExtendedLogging
        {
            get => _config.IsEnabledExtendedLogging;
            set
            {
                if (_config.IsEnabledExtendedLogging != value)
                {
                    _config.IsEnabledExtendedLogging = value;
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Leaves both fields null, so CanConfigSave reports false and the properties cannot be
        /// read.
        /// </summary>
        public PluginConfiguratorModel()
        {
        }

        public PluginConfiguratorModel(IViewManager viewManager)
        {
            _config = new PluginConfigLoader().Load();
            _viewManager = viewManager;
        }

        public void ConfigSave()
        {
            // When the permission check fails, nothing is saved and the view stays open.
            if (ViewModel.ShowCheckPermissionPopup(_viewManager))
            {
                RunLoadingOperation(() =>
                {
                    new PluginConfigLoader().Save(_config);
                    // Removing first and then adding replaces any cached copy with the edited
                    // object, which expires one minute after the save.
                    PluginContext.AppCache.Remove(nameof(PluginConfig));
                    PluginContext.AppCache.Add(nameof(PluginConfig), _config, DateTimeOffset.Now.AddMinutes(1));
                    PluginContext.ViewSession.Close();
                });
            }
        }

        public bool CanConfigSave()
        {
            try
            {
                // Saving is allowed whenever a configuration was loaded; no field values are
                // validated.
                if (_config == null)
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
    }
}
