// Заглушка Awesome.Iiko.ViewSession (NuGet её не отдаёт): поток интерфейса, в котором идут окна плагина.
namespace Awesome.Iiko.ViewSession
{
    using System;
    using System.Threading;
    using System.Windows;
    using System.Windows.Threading;

    /// <summary>
    /// Сеанс окон плагина: свой поток с диспетчером, показ и закрытие окна
    /// </summary>
    public sealed class ViewSession
    {
        private static Thread _thread;
        private static Dispatcher _dispatcher;
        private Action _close;

        /// <summary>
        /// Запускает поток интерфейса
        /// </summary>
        public static void Initialize()
        {
            using (var started = new ManualResetEventSlim())
            {
                _thread = new Thread(() =>
                {
                    _dispatcher = Dispatcher.CurrentDispatcher;
                    started.Set();
                    Dispatcher.Run();
                }) { IsBackground = true, Name = nameof(ViewSession) };
                _thread.SetApartmentState(ApartmentState.STA);
                _thread.Start();
                started.Wait();
            }
        }

        /// <summary>
        /// Останавливает поток интерфейса
        /// </summary>
        public static void Shutdown()
        {
            var dispatcher = _dispatcher;
            if (dispatcher == null) return;
            dispatcher.BeginInvoke(DispatcherPriority.Normal, (Action)dispatcher.InvokeShutdown);
            _thread.Join();
            _dispatcher = null;
        }

        /// <summary>
        /// Создаёт окно в потоке интерфейса и показывает его, ожидая закрытия
        /// </summary>
        public void Show(Func<Window> createView)
        {
            using (var closed = new ManualResetEventSlim())
            {
                _dispatcher.BeginInvoke(DispatcherPriority.Normal, (Action)(() =>
                {
                    try
                    {
                        var window = createView();
                        _close = () => window.Dispatcher.BeginInvoke(DispatcherPriority.Normal, (Action)window.Close);
                        window.ShowDialog();
                    }
                    finally
                    {
                        _close = null;
                        closed.Set();
                    }
                }));
                closed.Wait();
            }
        }

        /// <summary>
        /// Закрывает показанное окно
        /// </summary>
        public void Close()
        {
            _close?.Invoke();
        }
    }
}
