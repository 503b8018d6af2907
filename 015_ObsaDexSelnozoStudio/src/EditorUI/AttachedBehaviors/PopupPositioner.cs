/*
 * Makes a Popup recompute its placement when a chosen routed event or dependency property fires on
 * a watched element, or when PixelsPerFrame is coerced while attached. The watched element is
 * RepositionTarget, which setup fills with the popup's PlacementTarget unless the property is data
 * bound. Its change callback moves the handlers from the old element to the new one. Every trigger
 * ends in RepositionPopup, which calls Popup's non-public Reposition method through reflection.
 */
using System;
using System.ComponentModel;
using System.Reflection;
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Data;

namespace ObsaDex.SelnozoStudio.EditorUI.AttachedBehaviors
{
    class PopupPositioner : SafeBehavior<Popup>
    {
        Popup _attachedElement;

        /// <summary>
        /// Passed to AddHandler so the routed event is still heard after an earlier handler has
        /// marked it handled.
        /// </summary>
        public bool HandledEventsToo { get; set; }
        /// <summary>
        /// RepositionRoutedEvent and RepositionDependencyProperty are read at the moment handlers
        /// are added and removed, so set them before RepositionTarget gets a value and leave them
        /// unchanged while a target is set.
        /// </summary>
        public RoutedEvent RepositionRoutedEvent { get; set; }
        public DependencyProperty RepositionDependencyProperty { get; set; }

        public PopupPositioner() { }

        public static readonly DependencyProperty RepositionTargetProperty =
            DependencyProperty.Register("RepositionTarget",
                                        typeof(UIElement),
                                        typeof(PopupPositioner),
                                        new PropertyMetadata(null, OnRepositionTargetChanged)
                                       );
        
        protected override void OnSetup()
        {
            _attachedElement = AssociatedObject;
            // A binding wins; an unbound target falls back to PlacementTarget, and if that is null
            // no handlers are added.
            if(!BindingOperations.IsDataBound(this, RepositionTargetProperty))
            {
                RepositionTarget = _attachedElement.PlacementTarget;
            }
        }

        protected override void OnCleanup()
        {
            RemoveHandlers(RepositionTarget);
        }

        void AddHandlers(UIElement uielement)
        {
            if(uielement == null)
            {
                return;
            }

            if(RepositionRoutedEvent != null)
            {
                uielement.AddHandler(RepositionRoutedEvent, new RoutedEventHandler(RepositionHandler), HandledEventsToo);
            }

            if(RepositionDependencyProperty != null)
            {
                // Property changes are observed through a descriptor for the element's runtime
                // type; the same handler delegate is passed to RemoveValueChanged so that removal
                // matches.
                DependencyPropertyDescriptor.FromProperty(RepositionDependencyProperty, uielement.GetType()).AddValueChanged(uielement, RepositionHandler);
            }
        }

        void RemoveHandlers(UIElement uielement)
        {
            if(uielement == null)
            {
                return;
            }

            if(RepositionRoutedEvent != null)
            {
                uielement.RemoveHandler(RepositionRoutedEvent, new RoutedEventHandler(RepositionHandler));
            }

            if(RepositionDependencyProperty != null)
            {
                DependencyPropertyDescriptor.FromProperty(RepositionDependencyProperty, uielement.GetType()).RemoveValueChanged(uielement, RepositionHandler);
            }
        }

        public UIElement RepositionTarget
        {
            get { return (UIElement)GetValue(RepositionTargetProperty); }
            set { SetValue(RepositionTargetProperty, value); }
        }

        /// <summary>
        /// Runs on every assignment of RepositionTarget, including the one in OnSetup, so handlers
        /// stay attached only to the current target.
        /// </summary>
        static void OnRepositionTargetChanged(object sender,
                                              DependencyPropertyChangedEventArgs e)
        {
            if(e.OldValue != null)
            {
                ((PopupPositioner)sender).RemoveHandlers((UIElement)e.OldValue);
            }
            if(e.NewValue != null)
            {
                ((PopupPositioner)sender).AddHandlers((UIElement)e.NewValue);
            }
        }

        void RepositionHandler(object sender,
                               EventArgs e)
        {
            RepositionPopup();
        }

        void RepositionPopup()
        {
            // Reflection calls Popup's internal Reposition on the attached popup with no
            // arguments; _attachedElement must already be set by OnSetup.
            typeof(Popup).InvokeMember("Reposition",
                                   BindingFlags.InvokeMethod |
                                    BindingFlags.Instance |
                                    BindingFlags.NonPublic,
                                   null,
                                   _attachedElement,
                                   null);
        }

        /// <summary>
        /// Defaults to 0; setting it triggers a reposition through the coerce callback rather than
        /// the change callback.
        /// </summary>
        public static readonly DependencyProperty PixelsPerFrameProperty =
            DependencyProperty.Register("PixelsPerFrame",
                                        typeof(double),
                                        typeof(PopupPositioner),
                                        new FrameworkPropertyMetadata((double)0, OnPixelsPerFrameChanged, CoercePixelsPerFrameChanged)
                                       );


        public double PixelsPerFrame
        {
            get { return (double)GetValue(PixelsPerFrameProperty); }
            set { SetValue(PixelsPerFrameProperty, value); }
        }

        static void OnPixelsPerFrameChanged(object sender,
                                            DependencyPropertyChangedEventArgs e)
        {
        }

        /// <summary>
        /// Works as a change hook: each coercion while attached repositions the popup, and the
        /// value is returned unchanged.
        /// </summary>
        static object CoercePixelsPerFrameChanged(DependencyObject d,
                                                  object value)
        {
            if(d is PopupPositioner && ((PopupPositioner)d)._attachedElement != null)
            {
                ((PopupPositioner)d).OnPixelsPerFrameChanged();
            }
            return (double)value;
        }

        void OnPixelsPerFrameChanged()
        {
            RepositionPopup();
        }
    }
}
