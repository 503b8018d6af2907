// Stand-in for Microsoft.Expression.Interactions' GoToStateAction (the library is not served): moves
// the nearest control that holds the owner to the named visual state.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interactivity;
using System.Windows.Media;

namespace Microsoft.Expression.Interactivity.Core
{
    public class GoToStateAction : System.Windows.Interactivity.TriggerAction
    {
        public string StateName { get; set; }

        public bool UseTransitions { get; set; } = true;

        protected internal override void Invoke(object parameter)
        {
            var element = AssociatedObject as FrameworkElement;
            for (var node = AssociatedObject; node != null; node = VisualTreeHelper.GetParent(node))
            {
                var control = node as Control;
                if (control != null && VisualStateManager.GoToState(control, StateName, UseTransitions))
                {
                    return;
                }
            }
            if (element != null)
            {
                VisualStateManager.GoToElementState(element, StateName, UseTransitions);
            }
        }
    }
}
