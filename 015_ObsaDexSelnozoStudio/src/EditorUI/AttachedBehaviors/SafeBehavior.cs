namespace ObsaDex.SelnozoStudio.EditorUI.AttachedBehaviors
{
    using System.Windows;
    using Microsoft.Expression.Interactivity;

    /// <summary>
    /// A behaviour whose setup runs once the element is loaded and whose cleanup runs when it is
    /// unloaded or the behaviour detached, so handlers never outlive the element's place in the tree.
    /// </summary>
    public abstract class SafeBehavior<T> : Behavior<T> where T : FrameworkElement
    {
        private bool _isSetup;

        protected override void OnAttached()
        {
            base.OnAttached();
            AssociatedObject.Loaded += AssociatedObjectLoaded;
            AssociatedObject.Unloaded += AssociatedObjectUnloaded;
            if (AssociatedObject.IsLoaded)
            {
                Setup();
            }
        }

        protected override void OnDetaching()
        {
            Cleanup();
            AssociatedObject.Loaded -= AssociatedObjectLoaded;
            AssociatedObject.Unloaded -= AssociatedObjectUnloaded;
            base.OnDetaching();
        }

        protected abstract void OnSetup();

        protected abstract void OnCleanup();

        private void AssociatedObjectLoaded(object sender, RoutedEventArgs e)
        {
            Setup();
        }

        private void AssociatedObjectUnloaded(object sender, RoutedEventArgs e)
        {
            Cleanup();
        }

        private void Setup()
        {
            if (!_isSetup)
            {
                _isSetup = true;
                OnSetup();
            }
        }

        private void Cleanup()
        {
            if (_isSetup)
            {
                _isSetup = false;
                OnCleanup();
            }
        }
    }
}
