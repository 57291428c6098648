using Plugin.SailPlay.App.Wpf.Base;
using Plugin.SailPlay.App.Wpf.Enums;
using Plugin.SailPlay.App.Wpf.Models.Config;

namespace Plugin.SailPlay.App.Wpf.ViewModels.Config
{
    /// <summary>
    /// Представляет вью-модель окна конфигурации МТС кэшбэкке
    /// </summary>
    internal sealed class MtsCashbackConfiguratorViewModel : BaseViewModel
    {
        /// <summary>
        /// Конкретная модель
        /// </summary>
        public new MtsCashbackConfiguratorModel Model
        {
            // The cast yields null when the base model is of another type. The getters then return
            // defaults.
            get
            {
                return (base.Model as MtsCashbackConfiguratorModel);
            }
        }

        /// <summary>
        /// Адрес API сервера
        /// </summary>
        public string Server
        {
            get
            {
                return Model?.Server;
            }
            set
            {
                Model.Server = value;
            }
        }

        /// <summary>
        /// Токен авторизации
        /// </summary>
        public string AuthorizationToken
        {
            get
            {
                return Model?.AuthorizationToken;
            }
            set
            {
                Model.AuthorizationToken = value;
            }
        }

        /// <summary>
        /// Статус проверки доступа
        /// </summary>
        public AccessStatus Access
        {
            get
            {
                // Without a model the access status reads as None.
                return Model?.Access ?? AccessStatus.None;
            }
            set
            {
                Model.Access = value;
            }
        }

        #region RelayCommand

        /// <summary>
        /// Команда для проверки и сохранения конфигурации
        /// </summary>
        public RelayCommand CheckAccessCommand
        {
            // The model's methods are bound when the property is read, so the model must exist at
            // binding time.
            get
            {
                return new RelayCommand(
                    Model.CheckAccess,
                    Model.CanCheckAccess
                );
            }
        }

        /// <summary>
        /// Команда для сохранения конфигурации
        /// </summary>
        public RelayCommand ApplyCommand
        {
            get
            {
                // Saving is gated separately from the access check by the model's own
                // CanConfigSave.
                return new RelayCommand(
                    Model.ConfigSave,
                    Model.CanConfigSave
                );
            }
        }

        /// <summary>
        /// Команда для закрытия окна конфигурации
        /// </summary>
        public RelayCommand CloseCommand
        {
            // Window is read when the command is built, not when it runs.
            get
            {
                return new RelayCommand(
                    Window.Close
                );
            }
        }

        #endregion RelayCommand

        /// <summary>
        /// Инициализирует новый экземпляр класса
        /// </summary>
        public MtsCashbackConfiguratorViewModel() : base()
        {
            // Always replaces whatever model the base constructor may have set with a fresh one.
            base.Model = new MtsCashbackConfiguratorModel();
        }
    }
}
