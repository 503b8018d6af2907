using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Microsoft.Expression.Interactivity;
using ObsaDex.SelnozoStudio.EditorUI.CustomControls;

namespace ObsaDex.SelnozoStudio.EditorUI.AttachedBehaviors
{
    /// <summary>
    /// This is used to force a <see cref="ForcibleMouseOverRenderThumb"/>'s <see cref="ItemsControl"/> to actually render
    /// its mouseover state. Sometimes, for a <see cref="ItemsControl"/> to actually render its mouseover state
    /// override no matter what, another control (specifically, <see cref="ForcibleMouseOverRenderThumb"/>) must also be
    /// focused.
    /// </summary>
    public class ForceCustomThumbToRenderMouseOver : Behavior<ForcibleMouseOverRenderThumb>
    {
        #region Members
        /// <summary>
		/// The TargetForcibleMouseOverRenderThumbProperty.
		/// </summary>
        public static readonly DependencyProperty TargetForcibleMouseOverRenderThumbProperty =
            DependencyProperty.Register("TargetForcibleMouseOverRenderThumb",
                typeof(ForcibleMouseOverRenderThumb), typeof(ForceCustomThumbToRenderMouseOver),
                new PropertyMetadata(null));

        /// <summary>
        /// The _attached element.
        /// </summary>
        private FrameworkElement _attachedElement;
        #endregion

        #region Methods

        /// <summary>
        /// The on attached.
        /// </summary>
        /// <remarks>
        /// This happens when the behavior is attached to an element, after xaml has loaded.
        /// </remarks>
        protected override void OnAttached()
        {
            _attachedElement = AssociatedObject;
            // Enter and leave toggle the target thumb's flag, so the flag follows the pointer over
            // the attached element, not over the target itself.
            _attachedElement.MouseEnter += AttachedElementMouseEnter;
            _attachedElement.MouseLeave += AttachedElementMouseLeave;
        }

        /// <summary>
        /// Gets or sets the ForcibleMouseOverRenderThumb
        /// </summary>
        public ForcibleMouseOverRenderThumb TargetForcibleMouseOverRenderThumb
        {
            get
            {
                return (ForcibleMouseOverRenderThumb)GetValue(TargetForcibleMouseOverRenderThumbProperty);
            }
            set
            {
                SetValue(TargetForcibleMouseOverRenderThumbProperty, value);
            }
        }

        /// <summary>
        /// Sets the control's ForcerMouseOverRender property to "true".
        /// </summary>
        /// <param name="sender">Parameter not needed in current implementation.</param>
        /// <param name="e">Parameter not needed in current implementation.</param>
        private void AttachedElementMouseEnter(object sender, MouseEventArgs e)
        {
            // With no target bound, hovering has no effect.
            if (TargetForcibleMouseOverRenderThumb == null)
                return;

            TargetForcibleMouseOverRenderThumb.ForcerMouseOverRender = true;
        }

        /// <summary>
        /// Sets the control's ForcerMouseOverRender property to false.
        /// </summary>
        /// <param name="sender">Parameter not needed in current implementation.</param>
        /// <param name="e">Parameter not needed in current implementation.</param>
        private void AttachedElementMouseLeave(object sender, MouseEventArgs e)
        {
            if (TargetForcibleMouseOverRenderThumb == null)
                return;

            // Clearing on leave is required; otherwise the target would keep rendering its
            // mouse-over state.
            TargetForcibleMouseOverRenderThumb.ForcerMouseOverRender = false;
        }

	    #endregion
    }
}
