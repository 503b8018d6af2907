using System.Drawing;

namespace ObsaDex.MobileConnect
{
    /// <summary>
    /// Returns an image containing a QR code containing the given connection data.
    /// </summary>
    public interface IQRCodeCreator
    {
        /// <summary>
        /// Encodes dataToEncode as a QR image drawn in expectedColor.
        /// </summary>
        Image GetQRImage(string dataToEncode, Color expectedColor);
    }
}
