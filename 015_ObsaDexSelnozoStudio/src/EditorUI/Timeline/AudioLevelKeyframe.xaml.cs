/*
 * Positions one audio keyframe marker inside a timeline track and provides the level-to-pixel
 * mapping also used by AudioLevelEnvelope. Levels run from 0 to TopMaxValue over two stacked
 * linear scales. The bottom section covers 0 to BottomMaxValue and the top section covers
 * BottomMaxValue to TopMaxValue, with y measured downward from the top edge. Resizing, or changing
 * a level, the next-level flag or a section height, recomputes the pixel offsets and moves
 * KeyframeThumb on its canvas.
 */
namespace ObsaDex.SelnozoStudio.EditorUI.Timeline
{
    using System.Windows;
    using System.Windows.Controls;

    /// <summary>
    /// Interaction logic for AudioLevelKeyframe.xaml
    /// </summary>
    public partial class AudioLevelKeyframe : UserControl
    {
        /// <summary>
        /// Shared by every conversion in this class and in AudioLevelEnvelope; changing them at
        /// runtime rescales both mappings but triggers no recalculation.
        /// </summary>
        public static double TopMaxValue = 5;
        public static double BottomMaxValue = 1;

        /// <summary>
        /// Creates a new instance
        /// </summary>
        public AudioLevelKeyframe()
        {
            this.InitializeComponent();
            this.SizeChanged += AudioLevelKeyframeSizeChanged;
        }

        /// <summary>
        /// With finite space the control claims all of it, so it spans the whole track; with an
        /// infinite width or height it falls back to the content's desired size, since a measure
        /// pass must not return infinity.
        /// </summary>
        protected override Size MeasureOverride(Size constraint)
        {
            Size result = base.MeasureOverride(constraint);

            if (double.IsPositiveInfinity(constraint.Width) || double.IsPositiveInfinity(constraint.Height))
            {
                return result;
            }

            return constraint;
        }

        public double AudioLevel
        {
            get { return (double)GetValue(AudioLevelProperty); }
            set { SetValue(AudioLevelProperty, value); }
        }

        public static readonly DependencyProperty AudioLevelProperty =
            DependencyProperty.Register("AudioLevel", typeof(double), typeof(AudioLevelKeyframe), new PropertyMetadata((double)0, OnAudioLevelPropertyChanged));

        public double NextAudioLevel
        {
            get { return (double)GetValue(NextAudioLevelProperty); }
            set { SetValue(NextAudioLevelProperty, value); }
        }

        public static readonly DependencyProperty NextAudioLevelProperty =
            DependencyProperty.Register("NextAudioLevel", typeof(double), typeof(AudioLevelKeyframe), new PropertyMetadata((double)0, OnAudioLevelPropertyChanged));

        /// <summary>
        /// AudioLevel, NextAudioLevel, HasNextAudioKeyframe and both section heights share this
        /// callback, so each change recalculates the offsets immediately.
        /// </summary>
        private static void OnAudioLevelPropertyChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            ((AudioLevelKeyframe)sender).UpdatePointsAndThumb();
        }

        public bool HasNextAudioKeyframe
        {
            get { return (bool)GetValue(HasNextAudioKeyframeProperty); }
            set { SetValue(HasNextAudioKeyframeProperty, value); }
        }

        public static readonly DependencyProperty HasNextAudioKeyframeProperty =
            DependencyProperty.Register("HasNextAudioKeyframe", typeof(bool), typeof(AudioLevelKeyframe), new PropertyMetadata(false, OnAudioLevelPropertyChanged));

        /// <summary>
        /// Derived y offset of AudioLevel; written only by UpdatePointsAndThumb, like
        /// NextAudioLevelPixelOffset.
        /// </summary>
        public double AudioLevelPixelOffset
        {
            get { return (double)GetValue(AudioLevelPixelOffsetProperty); }
            private set { SetValue(AudioLevelPixelOffsetProperty, value); }
        }

        public static readonly DependencyProperty AudioLevelPixelOffsetProperty =
            DependencyProperty.Register("AudioLevelPixelOffset", typeof(double), typeof(AudioLevelKeyframe), new PropertyMetadata((double)0, null));

        public double NextAudioLevelPixelOffset
        {
            get { return (double)GetValue(NextAudioLevelPixelOffsetProperty); }
            private set { SetValue(NextAudioLevelPixelOffsetProperty, value); }
        }

        public static readonly DependencyProperty NextAudioLevelPixelOffsetProperty =
            DependencyProperty.Register("NextAudioLevelPixelOffset", typeof(double), typeof(AudioLevelKeyframe), new PropertyMetadata((double)0, null));

        public double BottomSectionHeight
        {
            get { return (double)GetValue(BottomSectionHeightProperty); }
            set { SetValue(BottomSectionHeightProperty, value); }
        }

        public static readonly DependencyProperty BottomSectionHeightProperty =
            DependencyProperty.Register("BottomSectionHeight", typeof(double), typeof(AudioLevelKeyframe), new PropertyMetadata(0.0, OnAudioLevelPropertyChanged));

        public double TopSectionHeight
        {
            get { return (double)GetValue(TopSectionHeightProperty); }
            set { SetValue(TopSectionHeightProperty, value); }
        }

        public static readonly DependencyProperty TopSectionHeightProperty =
            DependencyProperty.Register("TopSectionHeight", typeof(double), typeof(AudioLevelKeyframe), new PropertyMetadata(0.0, OnAudioLevelPropertyChanged));

        private void UpdatePointsAndThumb()
        {
            AudioLevelPixelOffset = PixelOffsetFromAudioLevel(AudioLevel, BottomSectionHeight, TopSectionHeight);
            // Without a next keyframe the next offset equals the current one, giving a flat
            // segment.
            NextAudioLevelPixelOffset = HasNextAudioKeyframe ? PixelOffsetFromAudioLevel(NextAudioLevel, BottomSectionHeight, TopSectionHeight) : AudioLevelPixelOffset;

            // The thumb's top edge is placed at the level's offset within its canvas.
            Canvas.SetTop(KeyframeThumb, AudioLevelPixelOffset);
        }

        /// <summary>
        /// Maps a level to a y offset, clamping out-of-range values. With bottom 40 and top 20:
        /// level 5 or more gives 0, level 3 gives 20 - 2*20/4 = 10, level 1 gives 20, level 0.5
        /// gives 40 - 20 + 20 = 40, and 0 or less gives 60. Both branches give 20 at level 1, so
        /// the mapping is continuous at the section boundary.
        /// </summary>
        public static double PixelOffsetFromAudioLevel(double audioLevel, double bottomSectionHeight, double topSectionHeight)
        {
            double result;
            if (audioLevel >= TopMaxValue)
            {
                //we cap the audio at 5.  So an audio value less than 0 is at the bottom
                result = 0;
            }
            else if (audioLevel <= 0)
            {
                // Mute or negative levels sit on the bottom edge of the lower section.
                result = bottomSectionHeight + topSectionHeight;
            }
                //we have up to 5 stops on our max (audio percentage) so that 100% doesn't crush the waveform against the edge of the timeline
            else if (audioLevel >= BottomMaxValue)
            {
                var normalized = audioLevel - BottomMaxValue;
                result = topSectionHeight - (normalized * topSectionHeight) / (TopMaxValue - BottomMaxValue);
            }
            else
            {
                result = bottomSectionHeight - (audioLevel * bottomSectionHeight) + topSectionHeight;
            }

            return result;
        }

        /// <summary>
        /// Inverse of PixelOffsetFromAudioLevel with the same clamps. With bottom 40 and top 20:
        /// offset 10 gives (20 - 10) * 4 / 20 + 1 = 3, and offset 40 gives (60 - 40) * 1 / 40 =
        /// 0.5. Offset 60 or more gives 0, and offset 0 or less gives 5.
        /// </summary>
        public static double AudioLevelFromPixelOffset(double offset, double bottomSectionHeight, double topSectionHeight)
        {
            double audioLevel;
            double totalSectionHeight = bottomSectionHeight + topSectionHeight;
            if (offset >= totalSectionHeight)
            {
                //clamp the audio to mute since our world bottoms out at 0
                audioLevel = 0;
            }
            else if (offset <= 0)
            {
                //clamp the audio to its loudest value that we allow
                audioLevel = TopMaxValue;
            }
                //because we have different scales for the top and bottom sections, we need to linearly transform twice to size properly
            else if (offset <= topSectionHeight)
            {
                double normalized = topSectionHeight - offset;
                // Reached only when 0 < offset <= topSectionHeight, so topSectionHeight is
                // positive here and the division never sees zero.
                audioLevel = normalized * (TopMaxValue - BottomMaxValue) / topSectionHeight + BottomMaxValue;
            }
            else
            {
                double normalized = totalSectionHeight - offset;
                // Reached only when topSectionHeight < offset < the total height, so
                // bottomSectionHeight is positive here.
                audioLevel = (normalized * BottomMaxValue) / (bottomSectionHeight);
            }

            return audioLevel;
        }

        /// <summary>
        /// Recomputes the offsets and the thumb position whenever the control is resized.
        /// </summary>
        private void AudioLevelKeyframeSizeChanged(object sender, SizeChangedEventArgs e)
        {
            UpdatePointsAndThumb();
        }
    }
}
