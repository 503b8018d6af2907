/*
 * Edits the web-player output settings of the production wizard page and keeps them in step with
 * INuevo. The constructor subscribes to seven INuevo events and Dispose removes the same seven, so
 * the two lists must change together. Changes to video size or encode level send INuevo requests
 * for dimensions, embed dimensions and caption proportion, and a level change also asks for a
 * bitrate; a theme change asks for a controller height. INuevo answers through the Update
 * handlers, which write the corrected values back and raise change notifications.
 */
namespace ObsaDex.SelnozoStudio.Editor.ViewModel
{
    using System;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Windows.Input;
    using ObsaDex.SelnozoStudio.Editor.Command;
    using ObsaDex.SelnozoStudio.EditorDataTypes;
    using ObsaDex.SelnozoStudio.EditorInterfaces;

    /// <summary>
    /// The production wizard page's settings for web-player output, over INuevo. The page edits the
    /// value bundle INuevo hands over in InitNuevoUI; when INuevo asks for the page's values it gets
    /// that bundle back through BundleUIUpdate. Size, level and theme changes are checked by INuevo,
    /// whose answers come back as Update events.
    /// </summary>
    public class NuevoViewModel : ViewModelBase, IDisposable
    {
        private readonly INuevo _nuevo;

        public NuevoViewModel(INuevo nuevo)
        {
            _nuevo = nuevo;
            // Placeholder bundles give bindings objects to read before InitNuevoUI replaces them.
            Values = new NuevoValueBundle();
            Restrictions = new NuevoRestrictionBundle();
            // One item per H264Level member, in enum declaration order, each labelled by
            // LevelName.
            EncodeLevels = new ObservableCollection<EncodeLevelItem>(
                Enum.GetValues(typeof(H264Level)).Cast<H264Level>().Select(level => new EncodeLevelItem(level, LevelName(level))));

            _nuevo.InitNuevoUI += NuevoInitNuevoUI;
            _nuevo.RequestNuevoUIUpdate += NuevoRequestNuevoUIUpdate;
            _nuevo.UpdateValidDimensions += NuevoUpdateValidDimensions;
            _nuevo.UpdateValidBitrate += NuevoUpdateValidBitrate;
            _nuevo.UpdateValidEmbedDimensions += NuevoUpdateValidEmbedDimensions;
            _nuevo.UpdateCaptionBarAreaProportion += NuevoUpdateCaptionBarAreaProportion;
            _nuevo.UpdateControllerHeight += NuevoUpdateControllerHeight;
        }

        public void Dispose()
        {
            _nuevo.InitNuevoUI -= NuevoInitNuevoUI;
            _nuevo.RequestNuevoUIUpdate -= NuevoRequestNuevoUIUpdate;
            _nuevo.UpdateValidDimensions -= NuevoUpdateValidDimensions;
            _nuevo.UpdateValidBitrate -= NuevoUpdateValidBitrate;
            _nuevo.UpdateValidEmbedDimensions -= NuevoUpdateValidEmbedDimensions;
            _nuevo.UpdateCaptionBarAreaProportion -= NuevoUpdateCaptionBarAreaProportion;
            _nuevo.UpdateControllerHeight -= NuevoUpdateControllerHeight;
        }

        #region Values

        public NuevoDisplayMode DisplayMode
        {
            get { return _displayMode; }
            private set { _displayMode = value; OnPropertyChanged("DisplayMode"); }
        }

        /// <summary>
        /// The settings being edited; the page binds to its members.
        /// </summary>
        public NuevoValueBundle Values
        {
            get { return _values; }
            private set { _values = value; OnPropertyChanged("Values"); }
        }

        public NuevoRestrictionBundle Restrictions
        {
            get { return _restrictions; }
            private set { _restrictions = value; OnPropertyChanged("Restrictions"); }
        }

        public ObservableCollection<EncodeLevelItem> EncodeLevels { get; private set; }

        public EncodeLevelItem EncodeLevel
        {
            // Looks up the item matching the bundle's level, so it follows Values replacement;
            // null if no item matches.
            get { return EncodeLevels.FirstOrDefault(item => item.Level == Values.EncodingLevel); }
            set
            {
                // A null choice is ignored, and re-selecting the current level returns early so
                // INuevo gets no repeated requests.
                if (value == null || value.Level == Values.EncodingLevel)
                {
                    return;
                }
                Values.EncodingLevel = value.Level;
                OnPropertyChanged("EncodeLevel");
                // The encode level affects both bitrate and valid dimensions, so both are
                // requested again.
                _nuevo.RequestValidBitrate(value.Level);
                RequestValidDimensions();
            }
        }

        public int VideoWidth
        {
            get { return Values.VideoWidth; }
            set
            {
                // Skipping unchanged values keeps binding write-backs from sending requests.
                // NuevoUpdateValidDimensions writes Values directly rather than through this
                // setter, so INuevo's corrected answer starts no new request.
                if (Values.VideoWidth == value)
                {
                    return;
                }
                Values.VideoWidth = value;
                OnPropertyChanged("VideoWidth");
                RequestValidDimensions();
            }
        }

        public int VideoHeight
        {
            get { return Values.VideoHeight; }
            set
            {
                if (Values.VideoHeight == value)
                {
                    return;
                }
                Values.VideoHeight = value;
                OnPropertyChanged("VideoHeight");
                RequestValidDimensions();
            }
        }

        public int EmbedWidth
        {
            get { return Values.EmbedWidth; }
            // The embed setters check nothing and send no request; NuevoUpdateValidEmbedDimensions
            // writes through them.
            set { Values.EmbedWidth = value; OnPropertyChanged("EmbedWidth"); }
        }

        public int EmbedHeight
        {
            get { return Values.EmbedHeight; }
            set { Values.EmbedHeight = value; OnPropertyChanged("EmbedHeight"); }
        }

        public int VideoBitrate
        {
            get { return Values.VideoBitrate; }
            // NuevoUpdateValidBitrate writes through this setter, which only notifies and sends no
            // request.
            set { Values.VideoBitrate = value; OnPropertyChanged("VideoBitrate"); }
        }

        public NuevoOutputTheme NuevoTheme
        {
            get { return Values.NuevoTheme; }
            set
            {
                Values.NuevoTheme = value;
                OnPropertyChanged("NuevoTheme");
                // Every set, even with the same theme, asks for a controller height; the answer
                // arrives through NuevoUpdateControllerHeight.
                _nuevo.RequestControllerHeight(value);
            }
        }

        /// <summary>
        /// The share of the embed size that the caption bar takes, as INuevo last reported it.
        /// </summary>
        public double CaptionBarAreaProportion
        {
            get { return _captionBarAreaProportion; }
            private set { _captionBarAreaProportion = value; OnPropertyChanged("CaptionBarAreaProportion"); }
        }

        public int ControllerHeight
        {
            get { return _controllerHeight; }
            private set { _controllerHeight = value; OnPropertyChanged("ControllerHeight"); }
        }

        public ICommand BrowseStartScreenImageCommand
        {
            get
            {
                // The command is created on first read and cached in the field.
                return _browseStartScreenImageCommand ?? (_browseStartScreenImageCommand = new RelayCommand(() =>
                {
                    string file = _nuevo.BrowseForImageFile();
                    // A null or empty path leaves the stored file location unchanged.
                    if (!string.IsNullOrEmpty(file))
                    {
                        Values.StartScreenThumbnailFileLocation = file;
                        // The file location has no wrapper property of its own, so "Values" is
                        // raised so that bindings through it refresh.
                        OnPropertyChanged("Values");
                    }
                }));
            }
        }

        private void RequestValidDimensions()
        {
            // Each request carries the current bundle values; the replies may overwrite the video
            // size, the embed size and CaptionBarAreaProportion.
            _nuevo.RequestValidDimensions(Values.EncodingLevel, Values.VideoWidth, Values.VideoHeight, Values.FrameRate);
            _nuevo.RequestValidEmbedDimensions(Values.VideoWidth, Values.VideoHeight);
            _nuevo.RequestCaptionAreaProportion(Values.VideoWidth, Values.VideoHeight);
        }

        /// <summary>
        /// "Automatic" for LAuto, else the level's number: L1b gives 1b, L31 gives 3.1.
        /// </summary>
        private static string LevelName(H264Level level)
        {
            if (level == H264Level.LAuto)
            {
                return WPFElementsRes.WPFResources.Manager.GetString("IDS_Nuevo_Automatic");
            }
            // Drops the first character of the member name, so "L31" becomes "31".
            string name = level.ToString().Substring(1);
            // Only a two-character name ending in a digit gets a dot: "31" gives "3.1", while "1b"
            // stays "1b" and a one-character name such as "4" stays as it is.
            return name.Length == 2 && char.IsDigit(name[1]) ? name[0] + "." + name[1] : name;
        }

        #endregion

        #region INuevo events

        private void NuevoInitNuevoUI(object sender, InitNuevoUIEventArgs e)
        {
            DisplayMode = e.DisplayMode;
            // Null bundles become empty ones, so bindings and BundleUIUpdate never receive null.
            Restrictions = e.RestrictionBundle ?? new NuevoRestrictionBundle();
            Values = e.ValueBundle ?? new NuevoValueBundle();
            // The Values setter raises only "Values", so each wrapper property that reads through
            // the bundle is raised by name here.
            foreach (string property in new[] { "EncodeLevel", "VideoWidth", "VideoHeight", "EmbedWidth", "EmbedHeight", "VideoBitrate", "NuevoTheme" })
            {
                OnPropertyChanged(property);
            }
        }

        private void NuevoRequestNuevoUIUpdate(object sender, RequestNuevoUIUpdateEventArgs e)
        {
            // Hands back the bundle object the page has been editing, with every change made
            // through the wrapper properties.
            _nuevo.BundleUIUpdate(Values);
        }

        private void NuevoUpdateValidDimensions(object sender, UpdateValidDimensionsEventArgs e)
        {
            // Writes the bundle directly so that INuevo's valid size does not trigger
            // RequestValidDimensions again.
            Values.VideoWidth = e.ValidWidth;
            Values.VideoHeight = e.ValidHeight;
            OnPropertyChanged("VideoWidth");
            OnPropertyChanged("VideoHeight");
        }

        private void NuevoUpdateValidBitrate(object sender, UpdateValidBitrateEventArgs e)
        {
            VideoBitrate = e.ValidBitrate;
        }

        private void NuevoUpdateValidEmbedDimensions(object sender, UpdateValidDimensionsEventArgs e)
        {
            // These go through the embed setters, which raise notifications but send nothing back
            // to INuevo.
            EmbedWidth = e.ValidWidth;
            EmbedHeight = e.ValidHeight;
        }

        private void NuevoUpdateCaptionBarAreaProportion(object sender, UpdateCaptionBarAreaProportionEventArgs e)
        {
            CaptionBarAreaProportion = e.EmbedCaptionAreaProportion;
        }

        private void NuevoUpdateControllerHeight(object sender, UpdateControllerHeightEventArgs e)
        {
            ControllerHeight = e.ControllerHeight;
        }

        #endregion

        #region Fields

        private NuevoDisplayMode _displayMode;
        private NuevoValueBundle _values;
        private NuevoRestrictionBundle _restrictions;
        private double _captionBarAreaProportion;
        private int _controllerHeight;
        private ICommand _browseStartScreenImageCommand;

        #endregion
    }
}
