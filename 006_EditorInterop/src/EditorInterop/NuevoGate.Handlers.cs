/*
 * Handles the native call that opens the Nuevo settings page. The native restriction bundle and
 * value bundle are copied field by field into managed bundles, wrapped with the display mode in
 * InitNuevoUIEventArgs, and raised as InitNuevoUI. SetReporter gives the engine's reporter seven
 * callbacks in one step, and this handler is the first of them.
 */
using System;
using ObsaDex.SelnozoStudio.EditorDataTypes;
using ObsaDex.SelnozoStudio.EditorInterfaces;

namespace EditorInterop
{
    /// <summary>
    /// The page's opening callback, which carries the native bundles, and the handing of the
    /// callbacks to the engine's reporter.
    /// </summary>
    public partial class NuevoGate
    {
        /// <summary>
        /// Native code calls this with pointers to its two bundles. Both are dereferenced without a
        /// null check, so they must be valid for the whole call.
        /// </summary>
        private unsafe void InitNuevoUIHandler(EditorMediaLib.NuevoTypes.NuevoDisplayMode displayMode, EditorMediaLib.NuevoRestrictionBundle* restrictionBundle, EditorMediaLib.NuevoValueBundle* valueBundle)
        {
          InitNuevoUIEventArgs settings = new InitNuevoUIEventArgs();
          // Enums are cast by number, so each managed enum must give its members the same numeric
          // values as its native counterpart. Otherwise the page shows the wrong choice.
          settings.DisplayMode = (NuevoDisplayMode)displayMode;
          NuevoRestrictionBundle restrictions = new NuevoRestrictionBundle();
          // Each restriction is read one to one by name; a field added on the native side stays at
          // its default here until a line is added.
          restrictions.MinimumWidth = restrictionBundle->MinimumWidth;
          restrictions.MinimumHeight = restrictionBundle->MinimumHeight;
          restrictions.MaximumWidth = restrictionBundle->MaximumWidth;
          restrictions.MaximumHeight = restrictionBundle->MaximumHeight;
          restrictions.MinimumQuizOrTOCWidth = restrictionBundle->MinimumQuizOrTOCWidth;
          restrictions.MinimumQuizOrTOCHeight = restrictionBundle->MinimumQuizOrTOCHeight;
          restrictions.HasHotspots = restrictionBundle->HasHotspots;
          restrictions.HotspotFrameRateMin = restrictionBundle->HotspotFrameRateMin;
          restrictions.FrameRateMin = restrictionBundle->FrameRateMin;
          restrictions.FrameRateMax = restrictionBundle->FrameRateMax;
          restrictions.KeyframeRateMin = restrictionBundle->KeyframeRateMin;
          restrictions.KeyframeRateMax = restrictionBundle->KeyframeRateMax;
          restrictions.VideoBitrateMin = restrictionBundle->VideoBitrateMin;
          restrictions.VideoBitrateMax = restrictionBundle->VideoBitrateMax;
          restrictions.VideoQualityMin = restrictionBundle->VideoQualityMin;
          restrictions.VideoQualityMax = restrictionBundle->VideoQualityMax;
          restrictions.CanHaveMultiFiles = restrictionBundle->CanHaveMultiFiles;
          restrictions.HasAudio = restrictionBundle->HasAudio;
          restrictions.CanHaveTableOfContents = restrictionBundle->CanHaveTableOfContents;
          restrictions.CanHaveCaptions = restrictionBundle->CanHaveCaptions;
          restrictions.CanHaveQuizzing = restrictionBundle->CanHaveQuizzing;
          restrictions.HasScreenText = restrictionBundle->HasScreenText;
          // The restrictions are attached before the values are read, but nothing is raised until
          // both are in place.
          settings.RestrictionBundle = restrictions;
          NuevoValueBundle values = new NuevoValueBundle();
          values.ProduceWithController = valueBundle->ProduceWithController;
          values.NuevoTheme = (NuevoOutputTheme)valueBundle->NuevoTheme;
          values.AutoHideControls = valueBundle->AutoHideControls;
          values.PauseAtStart = valueBundle->PauseAtStart;
          values.StartScreenThumbnailType = (ThumbnailType)valueBundle->StartScreenThumbnailType;
          // The address of the embedded wide-string field is passed to Module1, which returns a
          // managed string.
          values.StartScreenThumbnailFileLocation = Module1.WideStringToManaged(&valueBundle->StartScreenThumbnailFileLocation);
          values.EndAction = (EndActionType)valueBundle->EndAction;
          values.EndActionGoToUrlLocation = Module1.WideStringToManaged(&valueBundle->EndActionGoToUrlLocation);
          values.MaintainEmbedAspectRatio = valueBundle->MaintainEmbedAspectRatio;
          values.EmbedWidth = valueBundle->EmbedWidth;
          values.EmbedHeight = valueBundle->EmbedHeight;
          values.MaintainAspectRatio = valueBundle->MaintainAspectRatio;
          values.VideoWidth = valueBundle->VideoWidth;
          values.VideoHeight = valueBundle->VideoHeight;
          values.IsEditingDimension = valueBundle->IsEditingDimension;
          values.IsAutoCalculateEmbedDimensions = valueBundle->IsAutoCalculateEmbedDimensions;
          values.FrameRate = valueBundle->FrameRate;
          values.KeyframeRate = valueBundle->KeyframeRate;
          // EncodeMode, AudioBitrate, ClosedCaptioning, TOCPosition and MarkerDisplay follow the
          // same numeric cast rule as the display mode.
          values.EncodeMode = (EncodingMode)valueBundle->EncodeMode;
          values.VideoBitrate = valueBundle->VideoBitrate;
          values.VideoQuality = valueBundle->VideoQuality;
          values.MultipleFilesBasedOnMarkers = valueBundle->MultipleFilesBasedOnMarkers;
          values.EncodingProfile = (H264Profile)valueBundle->EncodingProfile;
          values.EncodingLevel = (H264Level)valueBundle->EncodingLevel;
          values.EncodeAudio = valueBundle->EncodeAudio;
          values.AudioBitrate = (AudioOutputBitrate)valueBundle->AudioBitrate;
          values.TableOfContents = valueBundle->TableOfContents;
          values.Searchable = valueBundle->Searchable;
          values.Captions = valueBundle->Captions;
          values.ClosedCaptioning = (ClosedCaptionType)valueBundle->ClosedCaptioning;
          values.CaptionsInitiallyVisible = valueBundle->CaptionsInitiallyVisible;
          values.Quizzing = valueBundle->Quizzing;
          values.NumberMarkerEntries = valueBundle->NumberMarkerEntries;
          values.TOCInitiallyVisible = valueBundle->TOCInitiallyVisible;
          values.TOCPosition = (TOCPosition)valueBundle->TOCPosition;
          values.MarkerDisplay = (MarkerDisplay)valueBundle->MarkerDisplay;
          values.AllowCommentsForScreencast = valueBundle->AllowCommentsForScreencast;
          values.LibraryThumbnailType = (ThumbnailType)valueBundle->LibraryThumbnailType;
          values.LibraryThumbnailFileLocation = Module1.WideStringToManaged(&valueBundle->LibraryThumbnailFileLocation);
          // The event is raised only after both bundles are filled, so every handler sees complete
          // settings.
          settings.ValueBundle = values;
          // This gate is passed as the sender.
          raise_InitNuevoUI(this, settings);
        }

        /// <summary>
        /// All seven callbacks go to the reporter in one SetCallbacks call, in the order listed.
        /// That order is the order of the function pointers the reporter receives, so it has to
        /// match what the reporter expects.
        /// </summary>
        public unsafe void SetReporter(void* reporter)
        {
          // Only function pointers are handed over, and a function pointer does not keep its
          // delegate alive. These delegate fields must therefore stay referenced for as long as
          // the reporter can call them.
          BaseGate.HandCallbacks(reporter, "NuevoReporter",
            _initNuevoUIDelegate, _requestNuevoUIDelegate, _updateValidDimensionsDelegate,
            _updateValidBitrateDelegate, _updateValidEmbedDimensionsDelegate,
            _updateCaptionAreaProportionDelegate, _updateControllerHeightDelegate);
        }
    }
}
