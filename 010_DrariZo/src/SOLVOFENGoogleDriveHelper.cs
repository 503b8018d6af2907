using System;
using System.IO;
using System.Threading;
using Google.Apis.Drive.v2.Data;
using Google.Apis.Drive.v2;
using Google.Apis.Auth;
using Google.Apis.Auth.OAuth2;
using Google.Apis.Util.Store;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;


namespace DrariZo
{
    public class SOLVOFENGoogleDriveHelper
    {
        // get rid of eception if server response is not properly formed.
        public static T ExecuteRequestWithExponentialBackoff<T>(DriveBaseServiceRequest<T> genericReq)
        {
            Random rnd = new Random();
            for (int i = 0; i < 5; i++)
            {
                try
                {
                    return genericReq.Execute();
                }
                catch (Google.GoogleApiException)
                {
                    // Apply exponential backoff.
                    System.Threading.Thread.Sleep((1 << i) * 1000 + rnd.Next(1000 + 1));
                }
            }
            // After five failed attempts it returns default(T), null for the reference types used
            // here. Errors other than GoogleApiException propagate.
            return default(T);
        }

        /// <summary>
        /// Ensures that the folder we are asking for exists and is not in the trash.
        /// </summary>
        /// <param name="Id">a valid id of a folder</param>
        /// <param name="Name">out string name</param>
        /// <param name="service"></param>
        public static void EnsureFolderExistsOnDrive(ref string Id, ref string Name, DriveService service)
        {
            Google.Apis.Drive.v2.Data.File f = null;
            try
            {
                if (!String.IsNullOrEmpty(Id))
                {
                    FilesResource.GetRequest request = service.Files.Get(Id);
                    f = ExecuteRequestWithExponentialBackoff(request);
                }
            }
            catch
            {
                f = null;
            }

            // A missing, trashed or non-folder item resets the caller's values to the root: an
            // empty Id and "My Drive". An empty Id skips the request and also falls back to the
            // root.
            if (f == null || f.Labels.Trashed == true || !IsFolder(f.MimeType))
            {
                Id = string.Empty;
                Name = "My Drive";
                return;
            }
            Name = f.Title;
        }

        /// <summary>
        /// Search for a file based on criteria.
        /// </summary>
        /// <param name="criteria">A list of query strings which contain search criteria to ANDed. 
        /// example new String[]{"'user@example.com' in readers", "trashed = false"};</param>
        /// <param name="service">Drive service which has already been authorized</param>
        /// <returns></returns>
        public static Google.Apis.Drive.v2.Data.File GetFileIfItExistsByQuery(String[] criteria, DriveService service)
        {
            string strQuery = string.Empty;

            int nIndx;
            // Joins the criteria with " and ". An empty array gives an empty query, and a null
            // array throws.
            for (nIndx = 0; nIndx < criteria.Length; ++nIndx)
            {
                strQuery += criteria[nIndx];
                if ((nIndx + 1) < criteria.Length)
                {
                    strQuery += " and ";
                }
            }

            FilesResource.ListRequest request = service.Files.List();
            request.Q = strQuery;
            FileList files = null;
            try
            {
                files =  ExecuteRequestWithExponentialBackoff(request);
            }
            catch 
            {
                files = null;
            }

            //always grabbing the first one because there should only be one?!
            if (files != null && files.Items.Count > 0)
            {
                Google.Apis.Drive.v2.Data.File f = files.Items[0];
                return f;
            }
            return null;
        }

        /// <summary>
        /// Is this a google drive folder
        /// </summary>
        public static bool IsFolder(string strGoogleMimeType)
        {
            // Exact, case-sensitive comparison. A null content type throws.
            return (strGoogleMimeType.CompareTo("application/vnd.google-apps.folder") == 0);
        }

        public static string ReadRegistryStringValue(string strPath, string strKeyname)
        {
            
            // Read path to google drive assets and id.
            object keyValue = Microsoft.Win32.Registry.GetValue(
                strPath,
                strKeyname,
                string.Empty);

            // GetValue returns null when the key path does not exist. A missing value under an
            // existing key returns the empty default.
            if (keyValue == null)
            {
                return string.Empty;
            }
            
            return keyValue.ToString();
        }
    }
}
