/*
 * Copies the attached element's ActualHeight into the bindable ElementHeight dependency property,
 * so a binding can read the height the element was actually laid out at. OnAttached subscribes to
 * SizeChanged and IsVisibleChanged, and both handlers copy ActualHeight through UpdateHeight.
 * Until one of those events fires, ElementHeight keeps its default of 0.0.
 */
using System.Windows;
using Microsoft.Expression.Interactivity;

namespace ObsaDex.SelnozoStudio.EditorUI.AttachedBehaviors
{
    public class ElementHeightReporter : Behavior<FrameworkElement>
    {
        private FrameworkElement _attachedElement;

        protected override void OnAttached()
        {
            _attachedElement = AssociatedObject;
            _attachedElement.SizeChanged += AttachedElementSizeChanged;
            _attachedElement.IsVisibleChanged += AttachedElementIsVisibleChanged;
            
        }

        void AttachedElementSizeChanged(object sender, SizeChangedEventArgs e)
        {
            UpdateHeight();            
        }

        /// <summary>
        /// A visibility change also triggers a fresh read, so the reported value follows the
        /// element when it is shown or hidden.
        /// </summary>
        void AttachedElementIsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            UpdateHeight();
        }

        private void UpdateHeight()
        {
            ElementHeight = _attachedElement.ActualHeight;  
        }

        public static readonly DependencyProperty ElementHeightProperty = 
            DependencyProperty.Register("ElementHeight", typeof(double), typeof(ElementHeightReporter), new PropertyMetadata(0.0));
        public double ElementHeight
        {
            get { return (double)GetValue(ElementHeightProperty); }
            set { SetValue(ElementHeightProperty, value); }
        }
    }
}
