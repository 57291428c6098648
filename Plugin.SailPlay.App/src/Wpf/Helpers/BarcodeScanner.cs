/*
 * Chooses how barcodes reach the given window. When the machine reports any serial port, a
 * serial-port reader built from the loaded scanner configuration is tried. If there are no ports,
 * or that reader's constructor throws, key presses on the window are read instead. The chosen
 * reader is held in a composite disposable, which is disposed as soon as the window starts
 * closing.
 */
namespace Plugin.SailPlay.App.Wpf.Helpers
{
    using global::System;
    using global::System.Linq;
    using global::System.Reactive.Disposables;
    using global::System.Windows;

    public sealed class BarcodeScanner : IDisposable
    {
        private readonly CompositeDisposable _disposable;
        private readonly Window _view;

        public BarcodeScanner(Window view, Action<string> processBarcode)
        {
            _disposable = new CompositeDisposable();
            if (global::System.IO.Ports.SerialPort.GetPortNames().Any())
            {
                var barcodeScannerConfig = new Plugin.SailPlay.App.Helpers.Config.BarcodeScannerConfigLoader()
                    .Load();
                try
                {
                    _disposable.Add(new ComBarcodeScanner(processBarcode, barcodeScannerConfig));
                }
                catch (Exception)
                {
                    // Any exception from the serial reader's constructor falls back to keyboard
                    // capture on the window.
                    _disposable.Add(new WindowBarcodeScanner(view, processBarcode));
                }
            }
            else
            {
                _disposable.Add(new WindowBarcodeScanner(view, processBarcode));
            }

            view.Closing += OnClosingHandle;
            _view = view;
        }

        private void OnClosingHandle(object sender, global::System.ComponentModel.CancelEventArgs e)
        {
            // The reader is disposed on every Closing event, even if the close is then cancelled.
            Dispose();
            _view.Closing -= OnClosingHandle;
        }

        public void Dispose()
        {
            _disposable?.Dispose();
        }
    }
}
