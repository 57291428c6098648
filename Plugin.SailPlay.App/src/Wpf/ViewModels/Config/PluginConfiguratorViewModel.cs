using Plugin.SailPlay.App.Wpf.Base;
using Plugin.SailPlay.App.Wpf.Models.Config;

namespace Plugin.SailPlay.App.Wpf.ViewModels.Config
{
    /// <summary>
    /// Представляет вью-модель окна конфигурации плагина
    /// </summary>
    internal sealed class PluginConfiguratorViewModel  : BaseViewModel
    {
        /// <summary>
        /// Конкретная модель
        /// </summary>
        public new PluginConfiguratorModel Model
        {
            get
            {
                // Null when the base model is not a PluginConfiguratorModel. Every flag then reads
                // as false.
                return (base.Model as PluginConfiguratorModel);
            }
        }

        /// <summary>
        /// Запишет или снимет оплату Sail Play бонусами по скидке
        /// </summary>
        public bool EnabledBonusWriteOff
        {
            get
            {
                // Each flag reads as false without a model. Writing one requires the model.
                return Model?.EnabledBonusWriteOff ?? false;
            }
            set
            {
                Model.EnabledBonusWriteOff = value;
            }
        }

        /// <summary>
        /// Определяет состояние включения службы отправки и отмены чеков
        /// </summary>
        public bool EnabledChequeProcessor
        {
            get
            {
                return Model?.EnabledChequeProcessor ?? false;
            }
            set
            {
                Model.EnabledChequeProcessor = value;
            }
        }

        /// <summary>
        /// Определяет состояние активности приложения с типом лояльности "МТС кэшбэк"
        /// </summary>
        public bool EnabledMtsCashback
        {
            get
            {
                return Model?.EnabledMtsCashback ?? false;
            }
            set
            {
                // The MTS cashback and MTS Premium flags are set independently here. Any rule
                // between them belongs to the model.
                Model.EnabledMtsCashback = value;
            }
        }

        /// <summary>
        /// Определяет состояние активности приложения с типом лояльности "МТС Премиум"
        /// </summary>
        public bool EnabledMtsPremium
        {
            get
            {
                return Model?.EnabledMtsPremium ?? false;
            }
            set
            {
                Model.EnabledMtsPremium = value;
            }
        }


        /// <summary>
        /// Определяет состояние расширенного логгирования
        /// </summary>
        public bool IsEnabledExtendedLogging
        {
            get
            {
                return Model?.IsEnabledExtendedLogging ?? false;
            }
            set
            {
                Model.IsEnabledExtendedLogging = value;
            }
        }

        #region RelayCommand

        /// <summary>
        /// Команда для проверки и сохранения конфигурации
        /// </summary>
        public RelayCommand ApplyCommand
        {
            get
            {
                // Model is dereferenced when the command is built, so it must already exist. The
                // constructor ensures that.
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
                return new RelayCommand(
                    _ =>
                    {
                        // Does nothing when no window is attached, unlike the configurators that
                        // bind Window.Close directly.
                        Window?.Close();
                    }
                );
            }
        }

        #endregion RelayCommand

        /// <summary>
        /// Инициализирует новый экземпляр класса
        /// </summary>
        public PluginConfiguratorViewModel() : base()
        {
            // Always replaces any model set by the base constructor.
            base.Model = new PluginConfiguratorModel();
        }
    }
}
