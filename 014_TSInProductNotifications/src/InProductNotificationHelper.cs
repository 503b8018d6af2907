/*
 * Reads typed registry values with defaults and turns packed integers into WPF colours.
 */
using System;
using System.Windows.Media;
using Microsoft.Win32;

namespace TSInProductNotifications
{
    public class InProductNotificationHelper
    {
        public InProductNotificationHelper()
        {
        }

        public static string ReadRegistryStringValue(string strPath, string strKeyname)
        {
            // Registry.GetValue returns null when the key is missing and the given default when
            // only the value name is missing, so both cases yield an empty string.
            object result = Registry.GetValue(strPath, strKeyname, string.Empty);
            if (result == null)
            {
                return string.Empty;
            }

            return result.ToString();
        }

        public static int ReadRegistryIntValue(string strPath, string strKeyname, int nDefault)
        {
            object result = Registry.GetValue(strPath, strKeyname, nDefault);
            if (result == null)
            {
                return nDefault;
            }

            return (int) result;
        }

        public static Color ReadRegistryColorValue(string strPath, string strKeyname, Color clrDefault)
        {
            // A missing value returns the Color default, whose text form round-trips through
            // ColorConverter; a stored string must be a form it accepts, such as "#FF5A8E22" or
            // "White".
            object result = Registry.GetValue(strPath, strKeyname, clrDefault);
            if (result == null)
            {
                return clrDefault;
            }
            string strColorvalue = result.ToString();

            Color clrResult = (Color) ColorConverter.ConvertFromString(strColorvalue);

            return clrResult;
        }

        public static Color ColorFromInt(int n)
        {
            // On a little-endian machine byte 0 is the lowest: 0x00228E5A gives red 90, green 142,
            // blue 34. The top byte is ignored and alpha stays 255.
            byte[] bytes = BitConverter.GetBytes(n);
            return Color.FromRgb(bytes[0], bytes[1], bytes[2]);
        }
    }
}
