/*
 * Forwards each INuevo member to the native engine by interface name and member name. Void members
 * go through Call, members that return a value go through Query typed as their return type, and
 * arguments go across in declared order.
 */
using ObsaDex.SelnozoStudio.EditorDataTypes;
using ObsaDex.SelnozoStudio.EditorInterfaces;

namespace EditorInterop
{
    /// <summary>
    /// The managed-to-native half of the gate: each INuevo call goes on to the editor's engine.
    /// </summary>
    public partial class NuevoGate
    {
        /// <summary>
        /// Engine is built here from _NuevoConfigUpdater rather than from a project manager, so
        /// every call below goes to whatever that pointer holds.
        /// </summary>
        private unsafe EditorMediaLib.ProjectManager Engine { get { return EditorMediaLib.ProjectManager.FromPointer(_NuevoConfigUpdater); } }

        public virtual string BrowseForImageFile() { return Engine.Query<string>("INuevo", nameof(BrowseForImageFile)); }
        public virtual void BundleUIUpdate(NuevoValueBundle bundle) { Engine.Call("INuevo", nameof(BundleUIUpdate), bundle); }
        public virtual bool CanSwitchToH264Level(H264Level eLevel, int nWidth, int nHeight, int nFrameRate, int nBitrate) { return Engine.Query<bool>("INuevo", nameof(CanSwitchToH264Level), eLevel, nWidth, nHeight, nFrameRate, nBitrate); }
        /// <summary>
        /// The Request calls return nothing; SetReporter hands the reporter update callbacks that
        /// match them by name.
        /// </summary>
        public virtual void RequestCaptionAreaProportion(int videoWidth, int videoHeight) { Engine.Call("INuevo", nameof(RequestCaptionAreaProportion), videoWidth, videoHeight); }
        public virtual void RequestControllerHeight(NuevoOutputTheme eTheme) { Engine.Call("INuevo", nameof(RequestControllerHeight), eTheme); }
        public virtual void RequestValidBitrate(H264Level eLevel) { Engine.Call("INuevo", nameof(RequestValidBitrate), eLevel); }
        public virtual void RequestValidDimensions(H264Level eLevel, int nWidth, int nHeight, int nFrameRate) { Engine.Call("INuevo", nameof(RequestValidDimensions), eLevel, nWidth, nHeight, nFrameRate); }
        public virtual void RequestValidEmbedDimensions(int videoWidth, int videoHeight) { Engine.Call("INuevo", nameof(RequestValidEmbedDimensions), videoWidth, videoHeight); }
    }
}
