// Stand-in for the Behavior<T> that 015's behaviours take from Microsoft.Expression.Interactivity
// (the library is not served): the same attachable behaviour as System.Windows.Interactivity's.
using System.Windows;

namespace Microsoft.Expression.Interactivity
{
    public abstract class Behavior<T> : System.Windows.Interactivity.Behavior<T> where T : DependencyObject
    {
    }
}
