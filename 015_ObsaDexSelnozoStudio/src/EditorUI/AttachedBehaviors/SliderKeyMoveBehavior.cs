using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Microsoft.Expression.Interactivity;

namespace ObsaDex.SelnozoStudio.EditorUI.AttachedBehaviors
{
    /// <summary>
    /// Moves the slider with the arrow keys through PreviewKeyDown. Shift uses LargeChange instead
    /// of SmallChange.
    /// </summary>
    class SliderKeyMoveBehavior : Behavior<Slider>
    {
        private Slider _attachedSlider;
        
        protected override void OnAttached()
        {
            _attachedSlider = AssociatedObject;

            _attachedSlider.PreviewKeyDown += AttachedElementKeyDown;
        }

        // WPF's Slider handles single-arrow key movements internally when the mouse isn't focused on it.
        // It doesn't handle shift+arrow movements at all.

        void AttachedElementKeyDown(object sender, KeyEventArgs e)
        {
            var amount = _attachedSlider.SmallChange;
            // Only Shift alone counts. With Ctrl+Shift, Modifiers is not equal to Shift, so
            // SmallChange is used.
            if (Keyboard.Modifiers == ModifierKeys.Shift)
                amount = _attachedSlider.LargeChange;

            var value = _attachedSlider.Value;

            if (_attachedSlider.Orientation == Orientation.Horizontal)
            {
                switch (e.Key)
                {
                    case Key.Left:
                        value -= amount;
                        break;

                    case Key.Right:
                        value += amount;
                        break;
                }
            }
            else
            {
                switch (e.Key)
                {
                    case Key.Down:
                        value -= amount;
                        break;

                    case Key.Up:
                        value += amount;
                        break;
                }
            }

            // The key is marked handled only when the key would move the value. Other keys pass
            // through to the controls behind.
            if (value != _attachedSlider.Value)
            {
                // Minor gripe: the built-in slider only allows the Shift key to be pressed.  Ctrl+Shift+Arrow is ignored!! 
                // Doesn't fall through to the underlying timeline editor!
                e.Handled = true;
            }

            // The result is clamped to [Minimum, Maximum], so a step past either end lands exactly
            // on the limit.
            if (value >= _attachedSlider.Minimum && value <= _attachedSlider.Maximum)
            {
                _attachedSlider.Value = value;
            }
            else if (value < _attachedSlider.Minimum)
            {
                _attachedSlider.Value = _attachedSlider.Minimum;
            }
            else if (value > _attachedSlider.Maximum)
            {
                _attachedSlider.Value = _attachedSlider.Maximum;
            }
        }
    }
}
