using Plugin.SailPlay.App.Wpf.Base;
using Plugin.SailPlay.App.Wpf.Models.Config;

namespace Plugin.SailPlay.App.Wpf.ViewModels.Config
{
    /// <summary>
    /// View model for the MTS Premium configurator. It creates no model of its own, so one must be
    /// assigned from outside.
    /// </summary>
    public class MtsPremiumConfiguratorViewModel : BaseViewModel
    {
        /// <summary>
        /// Конкретная модель
        /// </summary>
        public new MtsPremiumConfiguratorModel Model
        {
            get
            {
                return (base.Model as MtsPremiumConfiguratorModel);
            }
        }

        /// <summary>
        /// Ключ магазина
        /// </summary>
        public string AuthorizationToken
        {
            get
            {
                // Getters return defaults without a model. Setters and commands need one.
                return Model?.AuthorizationToken;
            }
            set
            {
                Model.AuthorizationToken = value;
            }
        }
        /// <summary>
        /// Уникальный идентификатор торговой точки
        /// </summary>
        public string LocationId
        {
            get
            {
                return Model?.LocationId;
            }
            set
            {
                Model.LocationId = value;
            }
        }

        /// <summary>
        /// Определяет этап успешного ввода пинкода и показа настроек магазина
        /// </summary>
        public bool SuccessStage
        {
            get
            {
                // Success and fail default to false without a model, while DefaultStage defaults
                // to true. An empty view therefore shows the checking stage.
                return Model?.SuccessStage ?? false;
            }
            set
            {
                Model.SuccessStage = value;
            }
        }
        /// <summary>
        /// Определяет этап неудачного ввода пинкода
        /// </summary>
        public bool FailStage
        {
            get
            {
                return Model?.FailStage ?? false;
            }
            set
            {
                Model.FailStage = value;
            }
        }
        /// <summary>
        /// Определяет этап проверки введенного пинкода
        /// </summary>
        public bool DefaultStage
        {
            get
            {
                // Read-only here. The stage is switched only through the model.
                return Model?.DefaultStage ?? true;
            }
        }
        #region RelayCommand

        /// <summary>
        /// Команда для отображения виртуальной клавиатуры для ввода токена авторизации
        /// </summary>
        public RelayCommand ShowAuthorizationTokenKeyboardCommand
        {
            get
            {
                // Every read returns a new command. The model must already be set when it runs.
                return new RelayCommand(
                    _ =>
                    {
                        Model.ShowAuthorizationTokenKeyboard();
                    }
                );
            }
        }

        /// <summary>
        /// Команда для отображения виртуальной клавиатуры для ввода торговой точки
        /// </summary>
        public RelayCommand ShowLocationIdKeyboardCommand
        {
            get
            {
                return new RelayCommand(
                    _ =>
                    {
                        Model.ShowLocationIdKeyboard();
                    }
                );
            }
        }

        /// <summary>
        /// Команда для применения данных
        /// </summary>
        public RelayCommand ApplyCommand
        {
            get
            {
                return new RelayCommand(
                    _ =>
                    {
                        Model.Apply();
                    }
                );
            }
        }

        /// <summary>
        /// Команда для отмены
        /// </summary>
        public RelayCommand CancelCommand
        {
            get
            {
                return new RelayCommand(
                    _ =>
                    {
                        // Cancel and Apply have no can-execute check, so they are always enabled.
                        Model.Cancel();
                    }
                );
            }
        }

        /// <summary>
        /// Команда для очистки ввода
        /// </summary>
        public RelayCommand ClearingInputCommand
        {
            get
            {
                return new RelayCommand(
                    _ =>
                    {
                        Model.ClearingInput();
                    }
                );
            }
        }
        #endregion RelayCommand
    }
}
