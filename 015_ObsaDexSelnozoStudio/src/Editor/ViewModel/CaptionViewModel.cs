/*
 * Holds one caption's state for binding: its id, its parent media, Time as a frame offset that
 * CaptionProvider adds to the media's global start, its text and its selection. Each setter raises
 * a change notification even when the value is unchanged. Split, MergeWithPrevious and DeleteText
 * hand the caption to the shared CaptionManager, which does the work.
 */
using ObsaDex.SelnozoStudio.EditorDataTypes;
using ObsaDex.SelnozoStudio.EditorInterfaces;

namespace ObsaDex.SelnozoStudio.Editor.ViewModel
{
    public class CaptionViewModel : ViewModelBase
    {
        public CaptionViewModel(IPixelsPerFrameProvider pixelsPerFrameProvider, CaptionManager captionManager)
        {
            PixelsPerFrameProvider = pixelsPerFrameProvider;
            CaptionManager = captionManager;
        }

        public IPixelsPerFrameProvider PixelsPerFrameProvider { get; private set; }

        public CaptionManager CaptionManager { get; private set; }

        private ObjectId _captionId;
        public ObjectId CaptionId
        {
            get 
            {
                return _captionId;
            }
            set
            {
                _captionId = value;
                OnPropertyChanged("CaptionId");
            }
          
        }

        private MediaViewModel _parentMedia;
        public MediaViewModel ParentCaptionMedia
        {
            get 
            { 
                return _parentMedia; 
            }
            set 
            {
                _parentMedia = value;
                OnPropertyChanged("ParentCaptionMedia");
            }
        }

        private long _time;
        /// <summary>
        /// Offset in frames from the parent media's start, and it may be negative. CaptionProvider
        /// treats it as the start of a span that ends at the next caption's Time.
        /// </summary>
        public long Time
        {
            get
            {
                return _time;
            }
            set
            {
                _time = value;
                OnPropertyChanged("Time");
            }
        }

        private string _text;
        public string Text
        {
            get
            {
                return _text;
            }
            set
            {
                _text = value;
                OnPropertyChanged("Text");
                // HasText is derived from Text, so bindings to it are told to refresh here.
                OnPropertyChanged("HasText");
            }
        }

        public bool HasText
        {
            get
            {
                // Only the empty string gives false; a null Text gives true.
                return Text != "";
            }
        }

        private bool _isSelected;
        public bool IsSelected
        {
            get { return _isSelected; }
            set 
            { 
                _isSelected = value; 
                OnPropertyChanged("IsSelected"); 
            }
        }

        #region Methods

        public void Split()
        {
            CaptionManager.SplitCaption(this);
        }

        public void MergeWithPrevious()
        {
            CaptionManager.MergeCaptionWithPrevious(this);
        }

        public void DeleteText()
        {
            CaptionManager.DeleteCaptionText(this);
        }

        #endregion
    }
}
