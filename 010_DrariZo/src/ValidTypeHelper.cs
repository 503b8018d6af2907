/*
 * Sorts Drive items and local file names into accepted media kinds using one static table of
 * extension and content-type pairs. IsValidItem hands a Drive file's content type and extension to
 * IsValidMimeType, which tests them against a bit mask of accepted categories. IsValidExtension,
 * GetValidExtension and GetValidMimeTypeForExtension each scan the same table from the top, so the
 * earliest matching entry wins. GetValidExportInfo picks an image export link out of a dictionary.
 * The table is the only state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Google.Apis.Drive.v2.Data;
using Google.Apis.Drive.v2;

namespace DrariZo
{
    public class ValidTypeHelper
    {
        /// <summary>
        /// Each category is one bit, so masks combine with OR: ACCEPTIMAGES | ACCEPTAUDIO is 1 | 4
        /// = 5, and ACCEPTALL is 15.
        /// </summary>
        public enum ValidFileFlags { ACCEPTIMAGES = 1 << 0, ACCEPTVIDEOS = 1 << 1, ACCEPTAUDIO = 1 << 2, ACCEPTFOLDERS = 1 << 3, ACCEPTALL = (ACCEPTIMAGES | ACCEPTVIDEOS | ACCEPTAUDIO | ACCEPTFOLDERS) };
        public struct GoogleDriveExtensionMimeType
        {
            public string strExtension;
            public string strMimetype;
        }

        /// <summary>
        /// Order matters for reverse lookups: image/jpeg maps back to "jpg" before "jpeg", and
        /// video/mp4 to "mp4" before "trec". The "camrec" entry has an empty content type, so type
        /// lookups skip it, but IsValidExtension still accepts it.
        /// </summary>
        public static ValidTypeHelper.GoogleDriveExtensionMimeType[] ExtensionMimeTypeFields = new GoogleDriveExtensionMimeType[]      {new GoogleDriveExtensionMimeType {strExtension = "png", strMimetype = "image/png"},
                                                 new GoogleDriveExtensionMimeType {strExtension = "jpg", strMimetype = "image/jpeg"},
                                                 new GoogleDriveExtensionMimeType {strExtension = "jpeg", strMimetype = "image/jpeg"},
                                                 new GoogleDriveExtensionMimeType {strExtension = "bmp", strMimetype = "image/bmp"},
                                                 new GoogleDriveExtensionMimeType {strExtension = "gif", strMimetype = "image/gif"},
                                                 new GoogleDriveExtensionMimeType {strExtension = "avi", strMimetype = "video/x-msvideo"},
                                                 new GoogleDriveExtensionMimeType {strExtension = "camrec", strMimetype = ""},
                                                 new GoogleDriveExtensionMimeType {strExtension = "mpg", strMimetype = "video/mpeg"},
                                                 new GoogleDriveExtensionMimeType {strExtension = "mp4", strMimetype = "video/mp4"},
                                                 new GoogleDriveExtensionMimeType {strExtension = "trec", strMimetype = "video/mp4"},
                                                 new GoogleDriveExtensionMimeType {strExtension = "mov", strMimetype = "video/quicktime"},
                                                 new GoogleDriveExtensionMimeType {strExtension = "mpeg", strMimetype = "video/mpeg"},
                                                 new GoogleDriveExtensionMimeType {strExtension = "wmv", strMimetype = "video/x-ms-wmv"},
                                                 new GoogleDriveExtensionMimeType {strExtension = "swf", strMimetype = "application/x-shockwave-flash"},
                                                 new GoogleDriveExtensionMimeType {strExtension = "wav", strMimetype = "audio/x-wav"},
                                                 new GoogleDriveExtensionMimeType {strExtension = "mp3", strMimetype = "audio/mpeg"},
                                                 new GoogleDriveExtensionMimeType {strExtension = "wma", strMimetype = "audio/x-ms-wma"}};

        public static bool IsValidItem(Google.Apis.Drive.v2.Data.File file, ValidFileFlags flags)
        {
            // A missing extension becomes an empty string, because the video test calls Contains
            // on it.
            return IsValidMimeType(file.MimeType, string.IsNullOrEmpty(file.FileExtension) ? string.Empty : file.FileExtension, flags);
        }

        /// <summary>
        /// Categories are tested in the order folder, image, video, audio, and each test is a
        /// substring match on the content type, so "image/png" passes under ACCEPTIMAGES or
        /// ACCEPTALL.
        /// </summary>
        public static bool IsValidMimeType(string mimeType, string extension, ValidFileFlags flags)
        {
            // No type provided, hence can't accept an item without a type
            if (string.IsNullOrEmpty(mimeType))
            {
                // An empty type is rejected even under ACCEPTALL.
                return false;
            }
            // Reject folders from videos, image api and audio api's.
            if (((flags & ValidFileFlags.ACCEPTFOLDERS) == ValidFileFlags.ACCEPTFOLDERS) &&
                (mimeType.Contains("application/vnd.google-apps.folder")))
            {
                // Without the folder bit, a folder type falls through; it holds none of the later
                // substrings, so it ends as false.
                return true;
            }
            else if (((flags & ValidFileFlags.ACCEPTIMAGES) == ValidFileFlags.ACCEPTIMAGES) &&
                    (mimeType.Contains("image/")))
            {
                return true;
            }
            else if (((flags & ValidFileFlags.ACCEPTVIDEOS) == ValidFileFlags.ACCEPTVIDEOS) &&
                    ((mimeType.Contains("video/")) ||
                    (mimeType.Contains("application/x-shockwave-flash")) ||
                    (mimeType.Contains("application/msword") && extension.Contains("camrec"))))
            {
                // A file typed application/msword counts as video only when its extension contains
                // "camrec".
                return true;
            }
            else if (((flags & ValidFileFlags.ACCEPTAUDIO) == ValidFileFlags.ACCEPTAUDIO) &&
                    (mimeType.Contains("audio/")))
            {
                return true;
            }
            // Reached when no category allowed by the mask matches the type.
            return false;
        }

        public static bool IsValidExtension(string strExtension)
        {
            // No extension provided, hence can't accept an item without an extension
            if (string.IsNullOrEmpty(strExtension))
            {
                return false;
            }

            int nIndx;
            for (nIndx = 0; nIndx < ExtensionMimeTypeFields.Length; ++nIndx)
            {
                // Exact match ignoring case: "PNG" passes, "png.bak" does not.
                if (String.Compare(strExtension, ExtensionMimeTypeFields[nIndx].strExtension, true) == 0)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Both ref values stay unchanged when the dictionary is null or has no JPEG or PNG key.
        /// </summary>
        public static void GetValidExportInfo(IDictionary<String, String> exportLinksData, ref string exportLink, ref string extension)
        {
            if (exportLinksData == null)
            {
                return;
            }
            
            // Matches later in the loop overwrite earlier ones, so when both a JPEG and a PNG key
            // exist, the last one enumerated wins.
            foreach (KeyValuePair<string, string> pair in exportLinksData)
            {
                if (pair.Key.Contains("image/jpeg"))
                {
                    exportLink = pair.Value;
                    extension = "jpg";
                }
                if (pair.Key.Contains("image/png"))
                {
                    exportLink = pair.Value;
                    extension = "png";
                }
            }
        }

        public static void GetValidExtension(ref string strExtension, string strMimeType)
        {
            // A blank or unknown extension takes the first table entry of the same content type;
            // entries with an empty content type are skipped.
            if (IsValidExtension(strExtension))
            {
                // An extension already in the table is kept even if it disagrees with the content
                // type.
                return;
            }

            int nIndx;
            for (nIndx = 0; nIndx < ExtensionMimeTypeFields.Length; ++nIndx)
            {
                if (!String.IsNullOrEmpty(ExtensionMimeTypeFields[nIndx].strMimetype) &&
                    String.Compare(strMimeType, ExtensionMimeTypeFields[nIndx].strMimetype, true) == 0)
                {
                    // For example, an empty extension with "image/jpeg" becomes "jpg"; an unknown
                    // type leaves the extension unchanged.
                    strExtension = ExtensionMimeTypeFields[nIndx].strExtension;
                    return;
                }
            }
        }

        public static string GetValidMimeTypeForExtension(string strExtension)
        {
            int nIndx;
            for (nIndx = 0; nIndx < ExtensionMimeTypeFields.Length; ++nIndx)
            {
                // Suffix match after lowercasing both sides, so a whole file name such as
                // "Clip.MP4" yields "video/mp4". The input is not split at a dot, so "xmp4"
                // matches as well.
                if (!String.IsNullOrEmpty(ExtensionMimeTypeFields[nIndx].strMimetype) && 
                     strExtension.ToLower().EndsWith(ExtensionMimeTypeFields[nIndx].strExtension.ToLower()))
                {
                    return ExtensionMimeTypeFields[nIndx].strMimetype;
                }
            }
            // Returned for unknown suffixes and for "camrec", whose type is empty.
            return string.Empty;
        }

        public static string GetValidMimeType(string strFullPath)
        {
            // With no dot, LastIndexOf gives -1 and the +1 makes it 0, so the whole string is
            // matched. For example, "a.b/c.wav" gives "wav", which returns "audio/x-wav".
            return GetValidMimeTypeForExtension(strFullPath.Substring(strFullPath.LastIndexOf('.') + 1));
        }
    }
}
