/*
 * Keeps the playhead thumb on its Canvas in step with two dependency properties. Construction and
 * any change to PixelsPerFrame or PlayheadFrame place the thumb's centre on the frame's pixel.
 * Dragging works the other way: the thumb's new centre is turned into a frame and written to
 * PlayheadFrame, which binds two-way by default and whose change callback then moves the thumb.
 */
namespace ObsaDex.SelnozoStudio.EditorUI.TimelineUI
{
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;

    /// <summary>
    /// The playhead line over the timeline. Its thumb sits at PlayheadFrame times PixelsPerFrame;
    /// dragging it moves PlayheadFrame.
    /// </summary>
    public partial class SelectionPlayhead : UserControl
    {
        public static readonly DependencyProperty PixelsPerFrameProperty = DependencyProperty.Register(
            "PixelsPerFrame", typeof(double), typeof(SelectionPlayhead), new PropertyMetadata(1.0, OnPositionChanged));

        public static readonly DependencyProperty PlayheadFrameProperty = DependencyProperty.Register(
            "PlayheadFrame", typeof(long), typeof(SelectionPlayhead),
            new FrameworkPropertyMetadata(0L, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnPositionChanged));

        public SelectionPlayhead()
        {
            InitializeComponent();
            // Needed here because the property callbacks run only on a change, not for the default
            // values.
            UpdateThumbPosition();
        }

        public double PixelsPerFrame
        {
            get { return (double)GetValue(PixelsPerFrameProperty); }
            set { SetValue(PixelsPerFrameProperty, value); }
        }

        public long PlayheadFrame
        {
            get { return (long)GetValue(PlayheadFrameProperty); }
            set { SetValue(PlayheadFrameProperty, value); }
        }

        private static void OnPositionChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((SelectionPlayhead)d).UpdateThumbPosition();
        }

        private void UpdateThumbPosition()
        {
            // The thumb is centred on the frame's pixel.
            Canvas.SetLeft(PlayheadThumb, PlayheadFrame * PixelsPerFrame - PlayheadThumb.Width / 2);
        }

        private void PlayheadThumbDragDelta(object sender, DragDeltaEventArgs e)
        {
            // With a zero or negative scale no frame can be worked out, so the drag is ignored.
            if (PixelsPerFrame <= 0)
            {
                return;
            }
            double x = Canvas.GetLeft(PlayheadThumb) + PlayheadThumb.Width / 2 + e.HorizontalChange;
            // Example: thumb width 10 at left 95 with PixelsPerFrame 2 has its centre at 100; a
            // 7-pixel drag gives 107 / 2 = 53.5, which rounds to even as 54. A drag left of the
            // start is clamped to frame 0.
            PlayheadFrame = Math.Max(0, (long)Math.Round(x / PixelsPerFrame));
        }
    }
}
