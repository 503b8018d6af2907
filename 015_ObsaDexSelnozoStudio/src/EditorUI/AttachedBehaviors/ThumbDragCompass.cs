/*
 * Reports the dominant direction of a thumb drag through two bindable bool properties. The first
 * DragDelta of a drag decides: if the horizontal change is larger in absolute value,
 * IsHorizontalDrag is set, otherwise IsVerticalDrag. Later deltas in the same drag are ignored.
 * DragCompleted clears both flags and re-arms the check for the next drag.
 */
using System.Windows.Controls.Primitives;
using System;
using System.Windows;
using Microsoft.Expression.Interactivity;

namespace ObsaDex.SelnozoStudio.EditorUI.AttachedBehaviors
{
    class ThumbDragCompass : Behavior<Thumb>
    {
        Thumb _attachedElement;

        public static readonly DependencyProperty IsHorizontalDragProperty = 
            DependencyProperty.Register("IsHorizontalDrag",
                                        typeof(bool),
                                        typeof(ThumbDragCompass),
                                        new PropertyMetadata(false));
        public static readonly DependencyProperty IsVerticalDragProperty =
            DependencyProperty.Register("IsVerticalDrag",
                                        typeof(bool),
                                        typeof(ThumbDragCompass),
                                        new PropertyMetadata(false));

        /// <summary>
        /// True until the first delta of a drag has been classified; reset by DragCompleted.
        /// </summary>
        bool _isFirstDelta = true;
        public bool IsHorizontalDrag
        {
            get { return (bool)GetValue(IsHorizontalDragProperty); }
            set { SetValue(IsHorizontalDragProperty, value); }
        }

        public bool IsVerticalDrag
        {
            get { return (bool)GetValue(IsVerticalDragProperty); }
            set { SetValue(IsVerticalDragProperty, value); }
        }

        protected override void OnAttached()
        {
            _attachedElement = AssociatedObject;
            _attachedElement.DragDelta += AttachedElementDragDelta;
            _attachedElement.DragCompleted += AttachedElementDragCompleted;
        }

        void AttachedElementDragDelta(
            object sender,
            DragDeltaEventArgs e)
        {
            if(!_isFirstDelta)
            {
                return;
            }

            _isFirstDelta = false;
            // Ties, including a delta of (0, 0), count as vertical; for example, (5, -2) gives
            // horizontal and (-3, 3) gives vertical. Only one flag becomes true per drag.
            if(Math.Abs(e.HorizontalChange) >
               Math.Abs(e.VerticalChange))
            { 
                IsHorizontalDrag = true;
            }
            else
            {
                IsVerticalDrag = true;
            }
        }
        void AttachedElementDragCompleted(
            object sender,
            DragCompletedEventArgs e)
        {
            // Re-arming here means a drag that never completes leaves its direction latched.
            _isFirstDelta = true;
            IsHorizontalDrag = false;
            IsVerticalDrag = false;        
        }

    }
}
