/*
 * Returns an image holding a QR code drawn in the requested color.
 */
using System.Drawing;

namespace ObsaDex.MobileConnect
{
    public interface IQRCodeProvider
    {
        Image GetQRImage(Color expectedColor);
    }
}
