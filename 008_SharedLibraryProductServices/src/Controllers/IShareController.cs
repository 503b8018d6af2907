/*
 * Declares the share workflow: managing and listing cloud places, selecting a share location,
 * sharing a file to a destination, checking a target path and cancelling. Most entry points come
 * in pairs, one taking a WPF Window and one a native window handle, so that both kinds of host can
 * supply the parent.
 */
using System.Collections.Generic;
using System.Windows;
using SharedLibrary.Product.Services.NativeInterop;
using SharedLibrary.Product.UI.Interfaces;

namespace SharedLibrary.Product.Services.Controllers
{
    public interface IShareController
    {
        void ManageCloudPlaces( Window parentWindow );
        void ManageCloudPlaces( System.IntPtr parentHandle );
        List<ICloudPlace> GetCloudPlaces();

        bool SelectShareLocation( Window parentWindow, IShareProductCallback shareProductCallback );
        bool SelectShareLocation( System.IntPtr parentHandle, IShareProductCallback shareProductCallback );
        /// <summary>
        /// These overloads add a destinationId, naming a specific destination for the selection.
        /// </summary>
        bool SelectShareLocation( Window parentWindow, IShareProductCallback shareProductCallback, string destinationId );
        bool SelectShareLocation( System.IntPtr parentHandle, IShareProductCallback shareProductCallback, string destinationId );

        bool ShareFileToLocation( Window parentWindow, IShareProductCallback productCallback, string destinationId, string fileToShare );
        bool ShareFileToLocation( System.IntPtr parentHandle, IShareProductCallback productCallback, string destinationId, string fileToShare );
        /// <summary>
        /// Unlike the window-based forms, this overload takes an IUploadLocation and returns void.
        /// No success flag comes back to the caller directly, leaving the callback as the reporting
        /// path.
        /// </summary>
        void ShareFileToLocation( string fileToShare, IUploadLocation uploadLocation, IShareProductCallback shareProductCallback );

        /// <summary>
        /// Takes the same file and IUploadLocation pair as the void ShareFileToLocation overload.
        /// </summary>
        bool CheckTargetPath(string fileToShare, IUploadLocation uploadLocation);

        bool CancelShare();
    }
}
