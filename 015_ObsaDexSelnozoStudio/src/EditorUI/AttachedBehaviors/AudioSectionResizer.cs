/*
 * Splits the height of the element this behavior is attached to between two view-model sections.
 * AudioSection maps audio volume to pixel positions through a linear transform. On every size
 * change the handler reads the element's current DataContext and, if that is a MediaViewModelBase,
 * writes the bottom and top section heights from the shared ratio.
 */
using System.Windows;
using Microsoft.Expression.Interactivity;
using ObsaDex.SelnozoStudio.Editor.ViewModel;

namespace ObsaDex.SelnozoStudio.EditorUI.AttachedBehaviors
{
    public class AudioSectionResizer : Behavior<FrameworkElement>
    {
        #region Statics

        /// <summary>
        /// Static, so every attached instance shares it. The bottom section gets this share of the
        /// height and the top section gets the rest.
        /// </summary>
        public static double RatioOfBottom = 0.65;

        #endregion

        protected override void OnAttached()
        {
            _attachedElement = AssociatedObject;

            _attachedElement.SizeChanged += AttachedElementSizeChanged;
        }

        private MediaViewModelBase MediaVMB
        {
            get
            {
                return _attachedElement.DataContext as MediaViewModelBase;
            }
        }

        private void AttachedElementSizeChanged(object sender, SizeChangedEventArgs e)
        {
            MediaViewModelBase mediaVMB = MediaVMB;
            if (mediaVMB == null)
                return;
            // With ActualHeight 200 and ratio 0.65, bottom is 130 and top is 70, so the two add up
            // to the full height.
            mediaVMB.BottomSectionHeight = _attachedElement.ActualHeight * RatioOfBottom;
            mediaVMB.TopSectionHeight = _attachedElement.ActualHeight * (1.0 - RatioOfBottom);
        }

        #region Fields (1)

        private FrameworkElement _attachedElement;

        #endregion 
    }

    internal struct AudioSection
    {
        public double volume0;
        public double pixel0;
        public double volume1;
        public double pixel1;
        public EditorDataTypes.LinearTransform volumeToPixel;

        public AudioSection(double volume0, double pixel0, double volume1, double pixel1)
        {
            this.volume0 = volume0;
            this.pixel0 = pixel0;
            this.volume1 = volume1;
            this.pixel1 = pixel1;
            // The transform is built once here from the two sample points and reused by every
            // VolumeToPixel call.
            this.volumeToPixel = EditorDataTypes.LinearTransform.InitFromSamplePoints(volume0, pixel0, volume1, pixel1);
        }

        public double VolumeToPixel(double volume)
        {
            return volumeToPixel * volume;
        }

        public bool IsVolumeInRange(double volume)
        {
            // Both ends are inclusive. If volume0 is greater than volume1, no volume is in range.
            return (volume >= this.volume0 && volume <= this.volume1);
        }

    }
}
