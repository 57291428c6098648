/*
 * Shows an MTS location's address for confirmation. Apply and Cancel set the attached window's
 * DialogResult to true or false. For a window opened with ShowDialog, this closes it and returns
 * that result to the code that opened it.
 */
namespace Plugin.SailPlay.App.Wpf.Models.Config
{
    using Base;

    /// <summary>
    /// Подтверждение торговой точки МТС по её адресу
    /// </summary>
    public class CheckingPointSaleDataModel : BaseModel
    {
        private string _address;

        public string Address
        {
            get => _address;
            set
            {
                if (_address != value)
                {
                    _address = value;
                    OnPropertyChanged();
                }
            }
        }

        public CheckingPointSaleDataModel(string address)
        {
            // Sets the backing field directly, so no change event is raised during construction.
            _address = address;
        }

        public void Apply()
        {
            ViewModel.Window.DialogResult = true;
        }

        public void Cancel()
        {
            ViewModel.Window.DialogResult = false;
        }
    }
}
