/*
 * Contract for the Nuevo output settings UI. Each Request method has an event with a matching name
 * and argument type; for example, RequestValidBitrate pairs with UpdateValidBitrate.
 * CanSwitchToH264Level and BrowseForImageFile instead return their answers directly.
 */
namespace ObsaDex.SelnozoStudio.EditorInterfaces
{
    using System;
    using ObsaDex.SelnozoStudio.EditorDataTypes;

    public interface INuevo
    {
        event EventHandler<InitNuevoUIEventArgs> InitNuevoUI;
        event EventHandler<RequestNuevoUIUpdateEventArgs> RequestNuevoUIUpdate;

        event EventHandler<UpdateValidDimensionsEventArgs> UpdateValidDimensions;
        event EventHandler<UpdateValidBitrateEventArgs> UpdateValidBitrate;
        /// <summary>
        /// Shares UpdateValidDimensionsEventArgs with UpdateValidDimensions, so a handler can tell
        /// them apart only by which event it subscribed to.
        /// </summary>
        event EventHandler<UpdateValidDimensionsEventArgs> UpdateValidEmbedDimensions;

        event EventHandler<UpdateCaptionBarAreaProportionEventArgs> UpdateCaptionBarAreaProportion;
        event EventHandler<UpdateControllerHeightEventArgs> UpdateControllerHeight;

        void BundleUIUpdate(NuevoValueBundle bundle);

        /// <summary>
        /// Answers synchronously with a bool, unlike the Request methods, which return void.
        /// </summary>
        bool CanSwitchToH264Level(H264Level eLevel, int nWidth, int nHeight, int nFrameRate, int nBitrate);

        void RequestValidDimensions(H264Level eLevel, int nWidth, int nHeight, int nFrameRate);

        void RequestValidBitrate(H264Level eLevel);

        void RequestValidEmbedDimensions(int videoWidth, int videoHeight);

        void RequestCaptionAreaProportion(int videoWidth, int videoHeight);

        void RequestControllerHeight(NuevoOutputTheme eTheme);

        /// <summary>
        /// Returns a string directly rather than through an event.
        /// </summary>
        string BrowseForImageFile();
    }
}
