/*
 * Base class for window models. It raises PropertyChanged for derived properties, holds the
 * loading message the view shows, and runs long work on a thread-pool task. RunLoadingOperation
 * sets the message on the calling thread, runs the operation in the background, logs any exception
 * through the static Serilog logger instead of rethrowing, and clears the message afterwards in
 * every case. BaseViewModel sets ViewModel when a model is attached and relays these change
 * events.
 */
namespace Plugin.SailPlay.App.Wpf.Base
{
    using Serilog;
    using System;
    using System.ComponentModel;
    using System.Runtime.CompilerServices;
    using System.Threading.Tasks;

    /// <summary>
    /// Базовая модель окна
    /// </summary>
    public abstract class BaseModel : INotifyPropertyChanged, IDisposable
    {
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Вью-модель, которой принадлежит модель
        /// </summary>
        public BaseViewModel ViewModel { get; set; }

        private string _loadingMessage;

        /// <summary>
        /// Сообщение о выполняемой операции
        /// </summary>
        public string LoadingMessage
        {
            get => _loadingMessage;
            set
            {
                if (_loadingMessage != value)
                {
                    _loadingMessage = value;
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Сообщает об изменении свойства
        /// </summary>
        protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Выполняет операцию вне потока интерфейса, показывая сообщение о загрузке
        /// </summary>
        protected Task RunLoadingOperation(Action operation)
        {
            // The message is set before Task.Run, so it is visible before the work starts.
            LoadingMessage = "Загрузка...";
            return Task.Run(() =>
            {
                try
                {
                    operation();
                }
                catch (Exception e)
                {
                    // Exceptions are swallowed here, so the returned task always completes
                    // successfully and never reports the failure to an awaiting caller.
                    Log.Error(e, e.Message);
                }
                finally
                {
                    // This runs on the background thread, so the PropertyChanged event for
                    // LoadingMessage is raised off the UI thread.
                    ClearLoadingMessage();
                }
            });
        }

        /// <summary>
        /// Убирает сообщение о загрузке
        /// </summary>
        protected void ClearLoadingMessage()
        {
            LoadingMessage = null;
        }

        public void Dispose()
        {
            Dispose(true);
        }

        protected virtual void Dispose(bool disposing)
        {
            // Clearing the event drops every subscriber, including a view model's relay handler,
            // so later property changes reach nobody.
            PropertyChanged = null;
        }
    }
}
