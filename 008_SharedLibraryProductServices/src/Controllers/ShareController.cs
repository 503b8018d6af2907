/*
 * Drives the share flow on top of the library client: a dialog to manage cloud places, a list of
 * places, a dialog to choose a share location, and publishing a file to a location. Each public
 * operation comes as a pair of overloads, one for a WPF owner window and one for a native handle.
 * Each pair passes null or IntPtr.Zero for the owner kind it lacks and calls one of two private
 * methods. Choosing a location and sharing a file to it share one dialog path, and a file name
 * makes it publish after the choice. Publishing and cancelling go through the base class's
 * PublishFile and CancelPublish.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using ObsaDex.CloudServices.Api.Apis.Library.Model;
using SharedLibrary.Product.Services.Configuration;
using SharedLibrary.Product.Services.Model;
using SharedLibrary.Product.Services.NativeInterop;
using SharedLibrary.Product.UI.Implementation;
using SharedLibrary.Product.UI.Interfaces;
using SharedLibrary.Product.UI.ViewModels;
using SharedLibrary.Product.UI.Windows;

namespace SharedLibrary.Product.Services.Controllers
{
    /// <summary>
    /// Manages the user's cloud places, lets the user choose where to share in the share-location
    /// window, and shares files there.
    /// </summary>
    public class ShareController : CloudController, IShareController
    {
        public ShareController(IProductConfiguration productConfiguration, IToken token)
            : base(productConfiguration, token)
        {
        }

        public ShareController(IProductConfiguration productConfiguration, string username, string password)
            : base(productConfiguration, username, password)
        {
        }

        public void ManageCloudPlaces(Window parentWindow)
        {
            ManageCloudPlaces(parentWindow, IntPtr.Zero);
        }

        public void ManageCloudPlaces(IntPtr parentHandle)
        {
            ManageCloudPlaces(null, parentHandle);
        }

        /// <summary>
        /// The places that take shares.
        /// </summary>
        public List<ICloudPlace> GetCloudPlaces()
        {
            // The library client returns only the places that match
            // DestinationAction.DestinationShow.
            return LibraryClient.GetCloudPlaces(DestinationAction.DestinationShow);
        }

        public bool SelectShareLocation(Window parentWindow, IShareProductCallback shareProductCallback)
        {
            // Passes no destination and no file, so the window opens with nothing preselected and
            // only reports the chosen location.
            return SelectShareLocation(parentWindow, IntPtr.Zero, shareProductCallback, null, null);
        }

        public bool SelectShareLocation(IntPtr parentHandle, IShareProductCallback shareProductCallback)
        {
            return SelectShareLocation(null, parentHandle, shareProductCallback, null, null);
        }

        public bool SelectShareLocation(Window parentWindow, IShareProductCallback shareProductCallback, string destinationId)
        {
            // The destination id is handed to the window's view model; with no file this still
            // only selects.
            return SelectShareLocation(parentWindow, IntPtr.Zero, shareProductCallback, destinationId, null);
        }

        public bool SelectShareLocation(IntPtr parentHandle, IShareProductCallback shareProductCallback, string destinationId)
        {
            return SelectShareLocation(null, parentHandle, shareProductCallback, destinationId, null);
        }

        public bool ShareFileToLocation(Window parentWindow, IShareProductCallback productCallback, string destinationId, string fileToShare)
        {
            // Goes through the same dialog as selection; because a file is given, it is shared
            // once a location is chosen.
            return SelectShareLocation(parentWindow, IntPtr.Zero, productCallback, destinationId, fileToShare);
        }

        public bool ShareFileToLocation(IntPtr parentHandle, IShareProductCallback productCallback, string destinationId, string fileToShare)
        {
            return SelectShareLocation(null, parentHandle, productCallback, destinationId, fileToShare);
        }

        public void ShareFileToLocation(string fileToShare, IUploadLocation uploadLocation, IShareProductCallback shareProductCallback)
        {
            // Publishes without a dialog; the callback's started, progress, complete and cancel
            // methods become PublishFile's steps, in that order of parameters.
            PublishFile(fileToShare, uploadLocation, shareProductCallback.OnShareStarted, shareProductCallback.OnShareProgressChanged,
                shareProductCallback.OnShareComplete, shareProductCallback.OnShareCancel);
        }

        /// <summary>
        /// True when no file of that name is at the location, or the user agrees to replace it.
        /// </summary>
        public bool CheckTargetPath(string fileToShare, IUploadLocation uploadLocation)
        {
            // FileNameChecker does both the lookup through the library client and any
            // confirmation.
            return FileNameChecker.CheckForExistingFileAndConfirmOverwrite(LibraryClient, fileToShare, uploadLocation);
        }

        public bool CancelShare()
        {
            // Returns whatever CancelPublish reports.
            return CancelPublish();
        }

        private void ManageCloudPlaces(Window parentWindow, IntPtr parentHandle)
        {
            var viewModel = new ManageDestinationsWindowVm(LibraryClient, UiConfiguration);
            var window = new ManageDestinationsWindow(viewModel);
            // Hooked before the window is shown, so the view model can close the window it is
            // bound to.
            viewModel.OnCloseWindow += (sender, eventArgs) => window.Close();
            ShowDialog(window, parentWindow, parentHandle);
        }

        /// <summary>
        /// Without a file the window only selects a location; with one, the chosen location is
        /// shared to as well. False when the user closes the window without choosing.
        /// </summary>
        private bool SelectShareLocation(Window parentWindow, IntPtr parentHandle, IShareProductCallback shareProductCallback, string destinationId, string fileToShare)
        {
            var viewModel = new ShareLocationWindowVm(LibraryClient, UiConfiguration, destinationId, fileToShare);
            var window = new ShareLocationWindow(viewModel);
            viewModel.OnCloseWindow += (sender, eventArgs) => window.Close();
            ShowDialog(window, parentWindow, parentHandle);

            // A null location means the window closed without a choice, and no callback is made.
            if (viewModel.UploadLocation == null) return false;

            // The location is reported before any share starts, also when a share follows.
            shareProductCallback.OnShareLocationSelected(viewModel.UploadLocation);
            // A null, empty or whitespace-only file name means the call only selects a location.
            if (!string.IsNullOrWhiteSpace(fileToShare))
            {
                ShareFileToLocation(fileToShare, viewModel.UploadLocation, shareProductCallback);
            }
            // True once a location is chosen, even if a share then starts; the outcome of that
            // share reaches the caller through the callback.
            return true;
        }
    }
}
