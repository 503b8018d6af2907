using System.Drawing;
using ObsaDex.MobileConnect.HttpServer;
using QRCoder;

namespace ObsaDex.MobileConnect
{
    /// <summary>
    /// Draws the connection data of one server as a QR code for the phone to scan.
    /// </summary>
    public class ConnectionQRCodeProvider : IQRCodeProvider
    {
        private readonly IConnectServer _connectServer;

        public ConnectionQRCodeProvider(IConnectServer connectServer)
        {
            _connectServer = connectServer;
        }

        public Image GetQRImage(Color expectedColor)
        {
            using (var generator = new QRCodeGenerator())
            using (QRCodeData data = generator.CreateQrCode(_connectServer.GetConnectionData(), QRCodeGenerator.ECCLevel.Q))
            using (var code = new QRCode(data))
            {
                return code.GetGraphic(10, expectedColor, Color.White, true);
            }
        }
    }
}
