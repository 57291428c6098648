using Plugin.SailPlay.App.Wpf.Base;
using Plugin.SailPlay.App.Wpf.Enums;
using Plugin.SailPlay.App.Wpf.Models.Config;

namespace Plugin.SailPlay.App.Wpf.ViewModels.Config
{
    /// <summary>
    /// Представляет вью-модель окна конфигурации SailPlay
    /// </summary>
    internal sealed class SailPlayConfiguratorViewModel : BaseViewModel
    {
        /// <summary>
        /// Конкретная модель
        /// </summary>
        public new SailPlayConfiguratorModel Model
        {
            get
            {
                // The cast gives null for a model of another type. The getters then fall back to
                // null or None.
                return (base.Model as SailPlayConfiguratorModel);
            }
        }

        /// <summary>
        /// Адрес API сервера SailPlay
        /// </summary>
        public string Server
        {
            get
            {
                // The string getters return null without a model. The setters always need one.
                return Model?.Server;
            }
            set
            {
                Model.Server = value;
            }
        }

        /// <summary>
        /// Код продажи
        /// </summary>
        public string PinCode
        {
            get
            {
                return Model?.PinCode;
            }
            set
            {
                Model.PinCode = value;
            }
        }

        /// <summary>
        /// Уникальный идентификатор торговой точки
        /// </summary>
        public string StoreDepartmentId
        {
            get
            {
                return Model?.StoreDepartmentId;
            }
            set
            {
                Model.StoreDepartmentId = value;
            }
        }

        /// <summary>
        /// Ключ магазина
        /// </summary>
        public string StoreDepartmentKey
        {
            get
            {
                return Model?.StoreDepartmentKey;
            }
            set
            {
                Model.StoreDepartmentKey = value;
            }
        }


        /// <summary>
        /// Статус проверки доступа
        /// </summary>
        public AccessStatus Access
        {
            get
            {
                // None is shown until a model reports another status.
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
            get
            {
                // Binds the model's methods when the property is read. A missing model throws at
                // that point.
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
                // Saving has its own can-execute, so it can be enabled or disabled independently
                // of the access check.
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
            get
            {
                // Window must be set before this property is read.
                return new RelayCommand(
                    Window.Close
                );
            }
        }

        #endregion RelayCommand

        /// <summary>
        /// Инициализирует новый экземпляр класса
        /// </summary>
        public SailPlayConfiguratorViewModel() : base()
        {
            // A fresh model is created every time, replacing anything set by the base constructor.
            base.Model = new SailPlayConfiguratorModel();
        }

    }
}
