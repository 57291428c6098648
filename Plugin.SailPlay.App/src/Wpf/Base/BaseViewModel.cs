/*
 * Links a WPF window, its DataContext and a BaseModel. Attach stores the window, sets Model, and
 * then makes this view model the window's DataContext. Setting Model unhooks the previous model,
 * back-links the new one through its ViewModel property, and re-raises each model PropertyChanged
 * as this object's own. That lets bindings on the view model see model property changes.
 */
namespace Plugin.SailPlay.App.Wpf.Base
{
    using Resto.Front.Api.UI;
    using System.ComponentModel;
    using System.Windows;

    /// <summary>
    /// Базовая вью-модель окна
    /// </summary>
    public abstract class BaseViewModel : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        private BaseModel _model;

        /// <summary>
        /// Модель окна; её изменения передаются представлению
        /// </summary>
        public BaseModel Model
        {
            get => _model;
            set
            {
                if (_model != null)
                    _model.PropertyChanged -= OnModelPropertyChanged;
                _model = value;
                if (_model != null)
                {
                    _model.ViewModel = this;
                    _model.PropertyChanged += OnModelPropertyChanged;
                }
                // A null property name tells WPF bindings that every property may have changed.
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(null));
            }
        }

        /// <summary>
        /// Окно представления
        /// </summary>
        public Window Window { get; set; }

        /// <summary>
        /// Связывает вью-модель с окном и моделью
        /// </summary>
        public TWindow Attach<TWindow>(TWindow view, BaseModel model) where TWindow : Window
        {
            Window = view;
            Model = model;
            view.DataContext = this;
            return view;
        }

        /// <summary>
        /// Запрашивает у пользователя право администратора iiko
        /// </summary>
        public bool ShowCheckPermissionPopup(IViewManager viewManager)
        {
            // A null result from the permission popup means the user was not confirmed, and any
            // other result counts as granted.
            return viewManager.ShowCheckPermissionPopup("B_ADM", true) != null;
        }

        private void OnModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            PropertyChanged?.Invoke(this, e);
        }
    }
}
