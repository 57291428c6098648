using Plugin.SailPlay.App.Wpf.Base;
using Plugin.SailPlay.App.Wpf.Models.Config;

namespace Plugin.SailPlay.App.Wpf.ViewModels.Config
{
    /// <summary>
    /// Представляет вью-модель всплывающего окна данных о торговой точке  МТС кэшбэк
    /// </summary>
    public class CheckingPointSaleDataViewModel : BaseViewModel
    {
        /// <summary>
        /// Конкретная модель
        /// </summary>
        public new CheckingPointSaleDataModel Model
        {
            // This class never creates its model. It must be assigned from outside before the
            // commands or setters are used.
            get
            {
                return (base.Model as CheckingPointSaleDataModel);
            }
        }

        /// <summary>
        /// Адрес торговой точки
        /// </summary>
        public string Address
        {
            get
            {
                // Reads as null until a model is assigned.
                return Model?.Address;
            }
            set
            {
                Model.Address = value;
            }
        }

        #region RelayCommand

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
                        // No null check here, so running the command without a model throws.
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
                        Model.Cancel();
                    }
                );
            }
        }

        #endregion RelayCommand
    }
}
