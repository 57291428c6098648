/*
 * Holds serial-port settings for a barcode scanner, with defaults of COM1, 9600 baud, 8 data bits
 * and one stop bit. The settings are bound to BarcodeScannerConfig.xml through the shared loader,
 * so Load returns these defaults whenever that file is missing.
 */
namespace Plugin.SailPlay.App.Helpers.Config
{
    using System.IO.Ports;

    /// <summary>
    /// Настройки COM-сканера штрихкодов
    /// </summary>
    public class BarcodeScannerConfig
    {
        public string PortName { get; set; } = "COM1";

        public int BaudRate { get; set; } = 9600;

        public int DataBits { get; set; } = 8;

        public StopBits StopBits { get; set; } = StopBits.One;
    }

    /// <summary>
    /// Настройки сканера в файле
    /// </summary>
    public class BarcodeScannerConfigLoader : ConfigLoader<BarcodeScannerConfig>
    {
        public BarcodeScannerConfigLoader() : base("BarcodeScannerConfig.xml")
        {
        }
    }
}
