/*
 * Draws a filled envelope of audio levels across a timeline, built from a bound collection of
 * keyframe view models. Each render turns the keyframes into one closed polygon and fills it with
 * Foreground. The polygon's top edge steps through each keyframe's level, and its base runs along
 * the bottom of both sections. The collection's CollectionChanged event reaches the control
 * through a weak event manager. Each item's PropertyChanged is a strong subscription, attached on
 * load or list change and detached on unload, so edits to a subscribed keyframe cause a redraw.
 * The level-to-pixel conversion is shared with AudioLevelKeyframe.
 */
namespace ObsaDex.SelnozoStudio.EditorUI.Timeline
{
    using System;
    using System.ComponentModel;
    using System.Collections.Generic;
    using System.Collections.Specialized;
    using System.Collections.ObjectModel;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media;
    using System.Linq;
    using ObsaDex.SelnozoStudio.Editor.WeakEventManagers;
    using ObsaDex.SelnozoStudio.Editor.ViewModel;

    /// <summary>
    /// Interaction logic for AudioLevelEnvelope.xaml
    /// </summary>
    public partial class AudioLevelEnvelope : UserControl, IWeakEventListener
    {
        /// <summary>
        /// Geometry built by the latest OnRender; it is rebuilt from scratch on every render and
        /// not read elsewhere in this class.
        /// </summary>
        Geometry _audioEnvelopeData;

        /// <summary>
        /// Creates a new instance
        /// </summary>
        public AudioLevelEnvelope()
        {
            this.InitializeComponent();
            // Unloaded is hooked here as well as in Loaded because the Unloaded handler
            // unsubscribes itself, and Loaded puts it back.
            this.Unloaded += AudioLevelEnvelope_Unloaded;
            this.Loaded += AudioLevelEnvelope_Loaded;
        }

        /// <summary>
        /// Restores the per-item PropertyChanged handlers and the Unloaded handler when the control
        /// is loaded again. Existing handlers are removed first so each item holds only one.
        /// </summary>
        void AudioLevelEnvelope_Loaded(object sender, RoutedEventArgs e)
        {
            // Removing before adding keeps a single Unloaded subscription even if Loaded fires
            // twice with no Unloaded in between; removing a handler that is not attached does
            // nothing.
            Unloaded -= AudioLevelEnvelope_Unloaded;
            Unloaded += AudioLevelEnvelope_Unloaded;
            RemoveHandlersFromItems(AudioLevelKeyframeList);
            AddHandlersToItems(AudioLevelKeyframeList);
        }

        /// <summary>
        /// Removes the strong per-item PropertyChanged handlers so keyframe view models no longer
        /// hold this control. The handler also removes itself until the control is loaded again.
        /// </summary>
        void AudioLevelEnvelope_Unloaded(object sender, RoutedEventArgs e)
        {
            Unloaded -= AudioLevelEnvelope_Unloaded;
            RemoveHandlersFromItems(AudioLevelKeyframeList);
        }

        /// <summary>
        /// Called by the weak event manager; returns true only for notifications from
        /// AudioLevelKeyframeCollectionChangedEventHandlerManager, forwarded with the arguments
        /// cast to NotifyCollectionChangedEventArgs, and false for any other manager.
        /// </summary>
        public bool ReceiveWeakEvent(Type managerType, object sender, EventArgs e)
        {
            if(managerType == typeof(AudioLevelKeyframeCollectionChangedEventHandlerManager))
            {
                AudioLevelKeyframeListCollectionChanged(sender, (NotifyCollectionChangedEventArgs)e);
                return true;
            }
            return false;
        }

        /// <summary>
        /// AffectsRender makes replacing the whole collection trigger a redraw, while changes
        /// inside the collection are tracked through the handlers set up in
        /// OnAudioLevelKeyframeListChanged.
        /// </summary>
        public ObservableCollection<AudioLevelKeyframeViewModel> AudioLevelKeyframeList
        {
            get { return (ObservableCollection<AudioLevelKeyframeViewModel>)GetValue(AudioLevelKeyframeListProperty); }
            set { SetValue(AudioLevelKeyframeListProperty, value); }
        }

        public static readonly DependencyProperty AudioLevelKeyframeListProperty =
            DependencyProperty.Register("AudioLevelKeyframeList", typeof(ObservableCollection<AudioLevelKeyframeViewModel>), typeof(AudioLevelEnvelope), 
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.AffectsRender, OnAudioLevelKeyframeListChanged));

        /// <summary>
        /// Moves subscriptions from the old collection to the new one: the item PropertyChanged
        /// handlers and the weak CollectionChanged listener are removed from the old collection
        /// before both are added to the new one, so a replaced list no longer causes redraws.
        /// </summary>
        private static void OnAudioLevelKeyframeListChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            var envelope = sender as AudioLevelEnvelope;
            var oldValue = e.OldValue as ObservableCollection<AudioLevelKeyframeViewModel>;
            var newValue = e.NewValue as ObservableCollection<AudioLevelKeyframeViewModel>;

            if (oldValue != null)
            {
                envelope.RemoveHandlersFromItems(oldValue);
                AudioLevelKeyframeCollectionChangedEventHandlerManager.RemoveListener(oldValue, envelope);
            }

            envelope.AddHandlersToItems(newValue);
            AudioLevelKeyframeCollectionChangedEventHandlerManager.AddListener(newValue, envelope);
        }

        /// <summary>
        /// Keeps item subscriptions in step with the collection: removed keyframes lose the redraw
        /// handler and added ones gain it.
        /// </summary>
        void AudioLevelKeyframeListCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if(e.OldItems != null)
            {
                foreach (INotifyPropertyChanged keyframe in e.OldItems)
                {
                    keyframe.PropertyChanged -= AudioKeyframePropertyChanged;
                }
            }

            if(e.NewItems != null)
            {
                foreach (INotifyPropertyChanged keyframe in e.NewItems)
                {
                    keyframe.PropertyChanged += AudioKeyframePropertyChanged;
                }
            }
        }

        /// <summary>
        /// A null list is ignored, so a cleared AudioLevelKeyframeList does not throw here.
        /// </summary>
        private void AddHandlersToItems(IEnumerable<AudioLevelKeyframeViewModel> items)
        {
            if (items == null)
            {
                return;
            }
            foreach (var item in items)
            {
                item.PropertyChanged += AudioKeyframePropertyChanged;
            }
        }

        private void RemoveHandlersFromItems(IEnumerable<AudioLevelKeyframeViewModel> items)
        {
            if (items == null)
            {
                return;
            }
            foreach (var item in items)
            {
                item.PropertyChanged -= AudioKeyframePropertyChanged;
            }
        }

        /// <summary>
        /// A property change of any name on any subscribed keyframe schedules a full re-render.
        /// </summary>
        void AudioKeyframePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            InvalidateVisual();
        }

        /// <summary>
        /// Length of the media in frames; the filled area extends to MediaDuration *
        /// PixelsPerFrame, e.g. 300 frames at 2 pixels per frame ends at x = 600.
        /// </summary>
        public long MediaDuration
        {
            get { return (long)GetValue(MediaDurationProperty); }
            set { SetValue(MediaDurationProperty, value); }
        }

        public static readonly DependencyProperty MediaDurationProperty =
            DependencyProperty.Register("MediaDuration", typeof(long), typeof(AudioLevelEnvelope), new FrameworkPropertyMetadata(0L, FrameworkPropertyMetadataOptions.AffectsRender));

        /// <summary>
        /// Horizontal scale shared by keyframe times and MediaDuration; at the default 0 every x
        /// coordinate collapses to 0.
        /// </summary>
        public double PixelsPerFrame
        {
            get { return (double)GetValue(PixelsPerFrameProperty); }
            set { SetValue(PixelsPerFrameProperty, value); }
        }

        public static readonly DependencyProperty PixelsPerFrameProperty =
            DependencyProperty.Register("PixelsPerFrame", typeof(double), typeof(AudioLevelEnvelope), new FrameworkPropertyMetadata((double)0, FrameworkPropertyMetadataOptions.AffectsRender));

        /// <summary>
        /// Heights of the two vertical bands used by PixelOffsetFromAudioLevel; their sum is the y
        /// coordinate of the envelope's base.
        /// </summary>
        public double BottomSectionHeight
        {
            get { return (double)GetValue(BottomSectionHeightProperty); }
            set { SetValue(BottomSectionHeightProperty, value); }
        }

        public static readonly DependencyProperty BottomSectionHeightProperty =
            DependencyProperty.Register("BottomSectionHeight", typeof(double), typeof(AudioLevelEnvelope), new FrameworkPropertyMetadata(0.0, FrameworkPropertyMetadataOptions.AffectsRender));

        public double TopSectionHeight
        {
            get { return (double)GetValue(TopSectionHeightProperty); }
            set { SetValue(TopSectionHeightProperty, value); }
        }

        public static readonly DependencyProperty TopSectionHeightProperty =
            DependencyProperty.Register("TopSectionHeight", typeof(double), typeof(AudioLevelEnvelope), new FrameworkPropertyMetadata(0.0, FrameworkPropertyMetadataOptions.AffectsRender));

        /// <summary>
        /// Each render rebuilds the geometry from the current property values and fills it with
        /// Foreground, with no outline pen.
        /// </summary>
        protected override void OnRender(DrawingContext drawingContext)
        {
            _audioEnvelopeData = ConvertAudioPointCollectionToGeometry(AudioLevelKeyframeList, MediaDuration, PixelsPerFrame, BottomSectionHeight, TopSectionHeight);
            drawingContext.DrawGeometry(Foreground, null, _audioEnvelopeData);
        }

        /// <summary>
        /// Builds the polygon in pixel space. It starts on the base under the first keyframe's x
        /// and rises to that keyframe's level. Each keyframe then adds a line to its next
        /// keyframe's time and level, or, when it has no next one, a flat line to the media end.
        /// Example with sections 40 and 20, 2 pixels per frame, duration 100, keyframes (time 0,
        /// level 1) then (time 50, level 3): points (0,60), (0,20), (100,10), (200,10), (200,60).
        /// </summary>
        public static Geometry ConvertAudioPointCollectionToGeometry(ObservableCollection<AudioLevelKeyframeViewModel> audioPointList, double mediaDuration, double pixelsPerFrame, double bottomSectionHeight, double topSectionHeight)
        {
            var geometry = new GeometryGroup();

            // An empty GeometryGroup is returned for a null or empty list, so OnRender still has a
            // geometry to draw.
            if (audioPointList == null || audioPointList.Count < 1)
            {
                return geometry;
            }

            var path = new PathGeometry();
            var pathFigureCollection = new PathFigureCollection();

            double offset = AudioLevelKeyframe.PixelOffsetFromAudioLevel(audioPointList[0].KeyframeValue, bottomSectionHeight, topSectionHeight);
            double xPos = (audioPointList[0].KeyframeTime) * pixelsPerFrame;
            var pathFigure = new PathFigure { StartPoint = new Point(xPos, bottomSectionHeight + topSectionHeight) };
            // Segments are created with isStroked false, so only the filled area matters, matching
            // the null pen in OnRender.
            pathFigure.Segments.Add(new LineSegment(new Point(xPos, offset), false));

            // Segment ends come from each keyframe's NextKeyframe link rather than from the
            // following list element, so the outline follows that chain.
            foreach (var keyframe in audioPointList)
            {
                offset = AudioLevelKeyframe.PixelOffsetFromAudioLevel(keyframe.KeyframeValue, bottomSectionHeight, topSectionHeight);
                double nextOffset = keyframe.HasNextKeyframe ? AudioLevelKeyframe.PixelOffsetFromAudioLevel(keyframe.NextKeyframe.KeyframeValue, bottomSectionHeight, topSectionHeight) : offset;

                xPos = keyframe.HasNextKeyframe ? (keyframe.NextKeyframe.KeyframeTime) * pixelsPerFrame : mediaDuration * pixelsPerFrame;
                pathFigure.Segments.Add(new LineSegment(new Point(xPos, nextOffset), false));
            }
            pathFigure.Segments.Add(new LineSegment(new Point(mediaDuration * pixelsPerFrame, bottomSectionHeight + topSectionHeight), false));

            // Closing the figure joins the base point at the media end back to the start point,
            // completing the area under the envelope.
            pathFigure.IsClosed = true;

            pathFigureCollection.Add(pathFigure);
            path.Figures = pathFigureCollection;
            geometry.Children.Add(path);

            return geometry;
        }
    }
}
