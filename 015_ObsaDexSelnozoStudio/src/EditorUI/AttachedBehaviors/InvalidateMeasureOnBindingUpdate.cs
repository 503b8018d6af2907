using System.Windows;
using Microsoft.Expression.Interactivity;

namespace ObsaDex.SelnozoStudio.EditorUI.AttachedBehaviors
{
    /// <summary>
    /// This is used to force a <see cref="FrameworkElement"/> to recalculate it's measure. This is useful in data-binding scenarios where there
    /// are off-screen elements that need to recalculate their state when changed off-screen.
    /// </summary>
    /// <remarks>
    /// I know this flys in the face of MVVM, but it so far is the only way to make it do what we need it to do. I have seen some work arounds to
    /// this issue, but none of them worked for our scenario.
    /// </remarks>
    public class InvalidateMeasureOnBindingUpdate : Behavior<FrameworkElement>
    {
        public static readonly DependencyProperty BoolBindingProperty =
            DependencyProperty.Register("BoolBinding", typeof (bool), typeof (InvalidateMeasureOnBindingUpdate), new PropertyMetadata(false, OnBoolBindingChanged));

        private FrameworkElement _attachedElement;

        protected override void OnAttached()
        {
            _attachedElement = AssociatedObject;
        }


        /// <summary>
        /// When this value becomes true, the attached element's measure is invalidated.
        /// </summary>
        public bool BoolBinding
        {
            get
            {
                return (bool)GetValue(BoolBindingProperty);
            }
            set
            {
                SetValue(BoolBindingProperty, value);
            }
        }

        private static void OnBoolBindingChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            //Only do something when the new value is true
            if ((bool) e.NewValue)
                ((InvalidateMeasureOnBindingUpdate) sender).OnBoolBindingChanged();
        }

        private void OnBoolBindingChanged()
        {
            // A change that arrives before the behavior is attached is ignored.
            if (_attachedElement == null)
                return;

            _attachedElement.InvalidateMeasure();
        }
    }
}
