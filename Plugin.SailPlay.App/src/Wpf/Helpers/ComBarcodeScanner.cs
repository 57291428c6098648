/*
 * Reads barcodes from every serial port the system lists, opening each port in the background.
 * Baud rate, data bits and stop bits from the configuration are applied only to the port whose
 * name matches it. Text from any port has control characters stripped and is appended to one
 * shared buffer, and each arrival records its time and starts the timer if it is idle. The timer
 * hands the buffer to the callback once no data has arrived for more than 300 ms, then clears it.
 */
namespace Plugin.SailPlay.App.Wpf.Helpers
{
    using Serilog;
    using System;
    using System.IO.Ports;
    using System.Reactive.Disposables;
    using System.Threading.Tasks;
    using System.Timers;
    using App.Helpers.Config;

    public sealed class ComBarcodeScanner : IDisposable
    {
        private readonly CompositeDisposable _disposable;
        private readonly Timer _processBarcodeTimer;
        private readonly Action<string> _processBarcode;
        private string _barcode;
        private readonly TimeSpan _delay = TimeSpan.FromMilliseconds(300);
        private DateTime _lastKeystroke = DateTime.MinValue;

        public ComBarcodeScanner(Action<string> processBarcode, BarcodeScannerConfig barcodeScannerConfig)
        {
            _disposable = new CompositeDisposable();
            foreach (var portName in SerialPort.GetPortNames())
            {
                try
                {
                    var serialPort = new SerialPort {PortName = portName};
                    if (portName == barcodeScannerConfig.PortName)
                    {
                        serialPort.BaudRate = barcodeScannerConfig.BaudRate;
                        serialPort.DataBits = barcodeScannerConfig.DataBits;
                        serialPort.StopBits = barcodeScannerConfig.StopBits;
                    }

                    serialPort.DataReceived += DataReceived;
                    // Opening runs on the thread pool, so a slow port does not hold up the
                    // constructor; a failure there is only logged, and the port stays in the
                    // disposable list.
                    Task.Run(() =>
                    {
                        try
                        {
                            serialPort.Open();
                        }
                        catch (Exception e)
                        {
                            Log.Error(e, "Failed to open connection to {ComName} scanner:{ErrorMessage}", portName,
                                e.Message);
                        }
                    });
                    _disposable.Add(serialPort);
                }
                catch (Exception e)
                {
                    Log.Error(e, e.Message);
                }
            }

            _processBarcode = processBarcode;
            _processBarcodeTimer = new Timer(_delay.TotalMilliseconds);
            _processBarcodeTimer.Elapsed += Elapsed;
        }

        private void Elapsed(object sender, ElapsedEventArgs e)
        {
            // Acts only after a quiet gap longer than the delay. Example: data at 0 ms and 100 ms,
            // with the timer started at 0 ms; the 300 ms tick sees a 200 ms gap and waits, and the
            // 600 ms tick sees 500 ms and emits.
            if (e.SignalTime - _lastKeystroke > _delay)
            {
                try
                {
                    _processBarcodeTimer.Stop();
                    if (!string.IsNullOrWhiteSpace(_barcode))
                    {
                        // Fragments shorter than three characters are dropped, because the finally
                        // block still clears them after this return.
                        if (_barcode.Length < 3)
                        {
                            return;
                        }

                        Log.Information("Barcode com scanned: {Barcode}", _barcode);
                        // The callback runs on the timer's thread-pool thread, not on a UI
                        // dispatcher thread.
                        _processBarcode?.Invoke(_barcode);
                    }
                }
                finally
                {
                    _barcode = string.Empty;
                }
            }
        }


        private void DataReceived(object sender, SerialDataReceivedEventArgs e)
        {
            SerialPort serialPort = (SerialPort) sender;
            _barcode += serialPort.ReadExisting()
                .Replace("\0", "")
                .Replace("\x07", "")
                .Replace("\x08", "")
                .Replace("\x0C", "")
                .Replace("\n", "")
                .Replace("\r", "")
                .Replace("\t", "")
                .Replace("\v", "");
            _lastKeystroke = DateTime.Now;
            if (!_processBarcodeTimer.Enabled)
            {
                _processBarcodeTimer.Start();
            }
        }

        public void Dispose()
        {
            _disposable?.Dispose();
        }
    }
}
