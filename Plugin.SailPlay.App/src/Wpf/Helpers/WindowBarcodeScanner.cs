/*
 * Turns key presses on a window into barcode text, for scanners that type like a keyboard. Each
 * KeyDown is mapped to text by ConvertKeyToString, lowercased and appended to a buffer, and its
 * time is recorded; the first press starts a timer that ticks every 300 ms. On a tick, once more
 * than 300 ms have passed since the last press, the timer stops. A buffer of at least three
 * non-blank characters is then logged and passed to the callback, and the buffer is cleared either
 * way. The callback runs on the timer's thread-pool thread, not on the window's dispatcher thread.
 */
namespace Plugin.SailPlay.App.Wpf.Helpers
{
    using Serilog;
    using System;
    using System.CodeDom;
    using System.Timers;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using Keyboard = System.Windows.Input.Keyboard;
    using Key = System.Windows.Input.Key;

    public sealed class WindowBarcodeScanner : IDisposable
    {
        private readonly Timer _processBarcodeTimer;
        private readonly Action<string> _processBarcode;
        /// <summary>
        /// Starts null; string concatenation treats null as empty, and IsNullOrWhiteSpace covers
        /// the unset case.
        /// </summary>
        private string _barcode;
        /// <summary>
        /// Used both as the timer interval and as the quiet gap that ends a barcode.
        /// </summary>
        private readonly TimeSpan _delay = TimeSpan.FromMilliseconds(300);
        /// <summary>
        /// Starts at MinValue, but it is only compared after a key press has set it, since only a
        /// key press starts the timer.
        /// </summary>
        private DateTime _lastKeystroke = DateTime.MinValue;

        public WindowBarcodeScanner(Window view, Action<string> processBarcode)
        {
            view.KeyDown += View_KeyDown;
            _processBarcode = processBarcode;
            // The timer is created stopped; the first key press starts it.
            _processBarcodeTimer = new Timer(_delay.TotalMilliseconds);
            _processBarcodeTimer.Elapsed += Elapsed;
        }

        private void Elapsed(object sender, ElapsedEventArgs e)
        {
            // Example: keys at 0, 50 and 120 ms start the timer at 0. The 300 ms tick sees a 180
            // ms gap and does nothing; the 600 ms tick sees 480 ms, so the buffer is emitted then.
            if (e.SignalTime - _lastKeystroke > _delay)
            {
                try
                {
                    // Stopping before the callback lets the next key press restart the cycle from
                    // a fresh timer start.
                    _processBarcodeTimer.Stop();
                    if (!string.IsNullOrWhiteSpace(_barcode))
                    {
                        // Returning here still runs the finally block, so a one- or two-character
                        // buffer is discarded rather than kept for the next scan.
                        if (_barcode.Length < 3)
                        {
                            return;
                        }

                        Log.Information("Barcode scanned: {Barcode}", _barcode);
                        _processBarcode?.Invoke(_barcode);
                    }
                }
                finally
                {
                    _barcode = string.Empty;
                }
            }
        }

        private void View_KeyDown(object sender, KeyEventArgs e)
        {
            // Lowercasing here undoes the Shift upper-casing of letters in ConvertKeyToString, so
            // letters always arrive lowercase while shifted digits still give their symbols. Keys
            // with no mapping, including Enter, Tab and the numeric keypad digits, add an empty
            // string. A scanner's terminating key therefore does not end the barcode; only the
            // quiet gap does.
            _barcode += ConvertKeyToString(e.Key, e.KeyboardDevice?.Modifiers ?? ModifierKeys.None).ToLower().Replace("\n", "");
            _lastKeystroke = DateTime.Now;
            // The timer keeps ticking while keys keep arriving; each press only moves the
            // last-keystroke time forward.
            if (!_processBarcodeTimer.Enabled)
            {
                _processBarcodeTimer.Start();
            }
        }

        public void Dispose()
        {
            // Stops the timer before disposing it, so it schedules no further ticks.
            if (_processBarcodeTimer != null)
            {
                _processBarcodeTimer.Stop();
                _processBarcodeTimer.Dispose();
            }
        }

        /// <summary>
        /// Maps one key plus the exact modifier state to the text it stands for on a US layout, or
        /// to an empty string for any key not listed. A new KeyConverter is created on every call.
        /// </summary>
        public string ConvertKeyToString(Key key, ModifierKeys modifierKeys)
        {
            var keyConverter = new KeyConverter();

            switch (key)
            {
                case (Key.Space):
                    return " ";
                case (Key.D0):
                    // Shift counts only when it is the sole modifier. With Shift alone the US
                    // symbol is returned, so Shift+D2 gives @; Shift+Ctrl or Shift+Alt on a digit
                    // gives the unshifted text from KeyConverter.
                    if (modifierKeys == ModifierKeys.Shift) { return ")"; } else { return keyConverter.ConvertToInvariantString(key); }
                case (Key.D1):
                    if (modifierKeys == ModifierKeys.Shift) { return "!"; } else { return keyConverter.ConvertToInvariantString(key); }
                case (Key.D2):
                    if (modifierKeys == ModifierKeys.Shift) { return "@"; } else { return keyConverter.ConvertToInvariantString(key); }
                case (Key.D3):
                    if (modifierKeys == ModifierKeys.Shift) { return "#"; } else { return keyConverter.ConvertToInvariantString(key); }
                case (Key.D4):
                    if (modifierKeys == ModifierKeys.Shift) { return "$"; } else { return keyConverter.ConvertToInvariantString(key); }
                case (Key.D5):
                    if (modifierKeys == ModifierKeys.Shift) { return "%"; } else { return keyConverter.ConvertToInvariantString(key); }
                case (Key.D6):
                    if (modifierKeys == ModifierKeys.Shift) { return "^"; } else { return keyConverter.ConvertToInvariantString(key); }
                case (Key.D7):
                    if (modifierKeys == ModifierKeys.Shift) { return "&"; } else { return keyConverter.ConvertToInvariantString(key); }
                case (Key.D8):
                    if (modifierKeys == ModifierKeys.Shift) { return "*"; } else { return keyConverter.ConvertToInvariantString(key); }
                case (Key.D9):
                    if (modifierKeys == ModifierKeys.Shift) { return "("; } else { return keyConverter.ConvertToInvariantString(key); }
                case (Key.A):
                    // Letter keys go through KeyConverter and are upper-cased under Shift alone;
                    // the caller lowercases the result afterwards.
                    if (modifierKeys == ModifierKeys.Shift) { return keyConverter.ConvertToInvariantString(key).ToUpper(); } else { return keyConverter.ConvertToInvariantString(key); }
                case (Key.B):
                    if (modifierKeys == ModifierKeys.Shift) { return keyConverter.ConvertToInvariantString(key).ToUpper(); } else { return keyConverter.ConvertToInvariantString(key); }
                case (Key.C):
                    if (modifierKeys == ModifierKeys.Shift) { return keyConverter.ConvertToInvariantString(key).ToUpper(); } else { return keyConverter.ConvertToInvariantString(key); }
                case (Key.D):
                    if (modifierKeys == ModifierKeys.Shift) { return keyConverter.ConvertToInvariantString(key).ToUpper(); } else { return keyConverter.ConvertToInvariantString(key); }
                case (Key.E):
                    if (modifierKeys == ModifierKeys.Shift) { return keyConverter.ConvertToInvariantString(key).ToUpper(); } else { return keyConverter.ConvertToInvariantString(key); }
                case (Key.F):
                    if (modifierKeys == ModifierKeys.Shift) { return keyConverter.ConvertToInvariantString(key).ToUpper(); } else { return keyConverter.ConvertToInvariantString(key); }
                case (Key.G):
                    if (modifierKeys == ModifierKeys.Shift) { return keyConverter.ConvertToInvariantString(key).ToUpper(); } else { return keyConverter.ConvertToInvariantString(key); }
                case (Key.H):
                    if (modifierKeys == ModifierKeys.Shift) { return keyConverter.ConvertToInvariantString(key).ToUpper(); } else { return keyConverter.ConvertToInvariantString(key); }
                case (Key.I):
                    if (modifierKeys == ModifierKeys.Shift) { return keyConverter.ConvertToInvariantString(key).ToUpper(); } else { return keyConverter.ConvertToInvariantString(key); }
                case (Key.J):
                    if (modifierKeys == ModifierKeys.Shift) { return keyConverter.ConvertToInvariantString(key).ToUpper(); } else { return keyConverter.ConvertToInvariantString(key); }
                case (Key.K):
                    if (modifierKeys == ModifierKeys.Shift) { return keyConverter.ConvertToInvariantString(key).ToUpper(); } else { return keyConverter.ConvertToInvariantString(key); }
                case (Key.L):
                    if (modifierKeys == ModifierKeys.Shift) { return keyConverter.ConvertToInvariantString(key).ToUpper(); } else { return keyConverter.ConvertToInvariantString(key); }
                case (Key.M):
                    if (modifierKeys == ModifierKeys.Shift) { return keyConverter.ConvertToInvariantString(key).ToUpper(); } else { return keyConverter.ConvertToInvariantString(key); }
                case (Key.N):
                    if (modifierKeys == ModifierKeys.Shift) { return keyConverter.ConvertToInvariantString(key).ToUpper(); } else { return keyConverter.ConvertToInvariantString(key); }
                case (Key.O):
                    if (modifierKeys == ModifierKeys.Shift) { return keyConverter.ConvertToInvariantString(key).ToUpper(); } else { return keyConverter.ConvertToInvariantString(key); }
                case (Key.P):
                    if (modifierKeys == ModifierKeys.Shift) { return keyConverter.ConvertToInvariantString(key).ToUpper(); } else { return keyConverter.ConvertToInvariantString(key); }
                case (Key.Q):
                    if (modifierKeys == ModifierKeys.Shift) { return keyConverter.ConvertToInvariantString(key).ToUpper(); } else { return keyConverter.ConvertToInvariantString(key); }
                case (Key.R):
                    if (modifierKeys == ModifierKeys.Shift) { return keyConverter.ConvertToInvariantString(key).ToUpper(); } else { return keyConverter.ConvertToInvariantString(key); }
                case (Key.S):
                    if (modifierKeys == ModifierKeys.Shift) { return keyConverter.ConvertToInvariantString(key).ToUpper(); } else { return keyConverter.ConvertToInvariantString(key); }
                case (Key.T):
                    if (modifierKeys == ModifierKeys.Shift) { return keyConverter.ConvertToInvariantString(key).ToUpper(); } else { return keyConverter.ConvertToInvariantString(key); }
                case (Key.U):
                    if (modifierKeys == ModifierKeys.Shift) { return keyConverter.ConvertToInvariantString(key).ToUpper(); } else { return keyConverter.ConvertToInvariantString(key); }
                case (Key.V):
                    if (modifierKeys == ModifierKeys.Shift) { return keyConverter.ConvertToInvariantString(key).ToUpper(); } else { return keyConverter.ConvertToInvariantString(key); }
                case (Key.W):
                    if (modifierKeys == ModifierKeys.Shift) { return keyConverter.ConvertToInvariantString(key).ToUpper(); } else { return keyConverter.ConvertToInvariantString(key); }
                case (Key.X):
                    if (modifierKeys == ModifierKeys.Shift) { return keyConverter.ConvertToInvariantString(key).ToUpper(); } else { return keyConverter.ConvertToInvariantString(key); }
                case (Key.Y):
                    if (modifierKeys == ModifierKeys.Shift) { return keyConverter.ConvertToInvariantString(key).ToUpper(); } else { return keyConverter.ConvertToInvariantString(key); }
                case (Key.Z):
                    if (modifierKeys == ModifierKeys.Shift) { return keyConverter.ConvertToInvariantString(key).ToUpper(); } else { return keyConverter.ConvertToInvariantString(key); }
                case (Key.Multiply):
                    return "*";
                case (Key.Add):
                    return "+";
                case (Key.Subtract):
                    return "-";
                // Decimal yields ^ and Divide yields :, so a keypad period or slash arrives as
                // those characters.
                case (Key.Decimal):
                    return "^";
                case (Key.Divide):
                    return ":";
                // OEM keys ignore modifiers entirely, so Shift never changes their output; for
                // example, Oem1 always gives : and OemPlus always gives +.
                case (Key.Oem1):
                    return ":";     // Semi-Colon (US)
                case (Key.OemPlus):
                    return "+";
                case (Key.OemComma):
                    return ",";
                case (Key.OemMinus):
                    return "-";
                case (Key.OemPeriod):
                    return ".";
                case (Key.Oem2):
                    return "/";    // Forward Slash (US)
                case (Key.Oem3):
                    return "~";    // Grave Accent (US)
                case (Key.Oem4):
                    return "(";    // Open Bracket (US)
                case (Key.Oem5):
                    return "|";    // Back Slash (US)
                case (Key.Oem6):
                    return ")";    // Close Bracket (US)
                case (Key.Oem7):
                    // (char)34 concatenated with an empty string yields a one-character string
                    // holding the double quote.
                    return (char)34 + "";    // Single Quote (US) - 34 ASCII is double quote (")
                case (Key.Oem102):
                    return "\\";
                // Every other key, including Enter, Tab, Back and the NumPad digit keys,
                // contributes nothing to the barcode.
                default:
                    return string.Empty;

            }
        }
    }
}
