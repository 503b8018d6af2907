/*
 * Styles a Hyperlink by enabled state, and while the mouse is over an enabled link, underlines it
 * and switches to the hover colour. Colours come from a HyperlinkStyles.xaml resource dictionary,
 * loaded on first use and cached per brush per instance. When LinkColorOverride is set it replaces
 * the normal and hover colours, but not the disabled one. Changing the override reapplies the
 * current colour at once.
 */
using System.Windows;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Interactivity;

namespace Identity.Product.UI.AttachedBehaviors
{
    internal class HyperlinkHoverBehavior : Behavior<Hyperlink>
    {
        public static readonly DependencyProperty LinkColorOverrideProperty =
            DependencyProperty.Register(
                "LinkColorOverride",
                typeof(Brush),
                typeof(HyperlinkHoverBehavior),
                new PropertyMetadata(null, OnLinkColorOverrideChanged)
            );

        /// <summary>
        /// Caches for the dictionary brushes; each stays null until its getter first runs.
        /// </summary>
        private Brush _foregroundBrush;
        private Brush _hoverBrush;
        private Brush _disabledBrush;

        protected override void OnAttached()
        {
            base.OnAttached();

            if (AssociatedObject == null) { return; }

            // Sets the starting colour here because no event fires for the initial enabled state.
            AssociatedObject.Foreground = AssociatedObject.IsEnabled
                                              ? ForegroundBrush
                                              : DisabledBrush;

            AssociatedObject.IsEnabledChanged +=
                (sender, e) =>
                    {
                        // Skipped while hovered so an enabled-state change doesn't overwrite the
                        // hover colour; MouseLeave sets the right one afterwards.
                        if (!AssociatedObject.IsMouseOver)
                            AssociatedObject.Foreground = (bool) e.NewValue ? ForegroundBrush : DisabledBrush;
                    };
            AssociatedObject.MouseEnter +=
                (sender, e) =>
                    {
                        // Disabled links get no underline and no hover colour.
                        if (AssociatedObject.IsEnabled)
                        {
                            AssociatedObject.TextDecorations = TextDecorations.Underline;
                            AssociatedObject.Foreground = HoverBrush;
                        }
                    };
            AssociatedObject.MouseLeave +=
                (sender, e) =>
                    {
                        // Leaving restores the normal colour, or the disabled colour when the link
                        // was disabled during the hover.
                        if (AssociatedObject.IsEnabled)
                        {
                            AssociatedObject.TextDecorations = null;
                            AssociatedObject.Foreground = ForegroundBrush;
                        }
                        else
                        {
                            AssociatedObject.Foreground = DisabledBrush;
                        }
                    };
        }

        public Brush LinkColorOverride
        {
            get { return (Brush)GetValue(LinkColorOverrideProperty); }
            set { SetValue(LinkColorOverrideProperty, value); }
        }

        /// <summary>
        /// Applies the new colour at once through ForegroundBrush, which now returns the override;
        /// before attachment there is nothing to update.
        /// </summary>
        private static void OnLinkColorOverrideChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var behavior = d as HyperlinkHoverBehavior;
            if (behavior == null) { return; }

            var hyperlink = behavior.AssociatedObject;
            if (hyperlink != null)
            {
                behavior.AssociatedObject.Foreground = behavior.AssociatedObject.IsEnabled
                                                           ? behavior.ForegroundBrush
                                                           : behavior.DisabledBrush;
            }
        }

        /// <summary>
        /// The override wins on every read. Otherwise the brush under key
        /// Identity.Hyperlink.Foreground is read from a newly created ResourceDictionary on first
        /// use and cached. The cast throws InvalidCastException if that resource is not a
        /// SolidColorBrush.
        /// </summary>
        private Brush ForegroundBrush
        {
            get
            {
                if (LinkColorOverride != null) { return LinkColorOverride; }

                return _foregroundBrush
                       ?? (_foregroundBrush =
                           (SolidColorBrush)
                           (new ResourceDictionary
                                {
                                    Source = new System.Uri(
                                        "/Identity-UI-Win;component/ResourceDictionaries/HyperlinkStyles.xaml",
                                        System.UriKind.RelativeOrAbsolute)
                                })["Identity.Hyperlink.Foreground"]);
            }
        }

        /// <summary>
        /// Same pattern as ForegroundBrush, using the hover colour key.
        /// </summary>
        private Brush HoverBrush
        {
            get
            {
                if (LinkColorOverride != null) { return LinkColorOverride; }

                return _hoverBrush
                       ?? (_hoverBrush =
                           (SolidColorBrush)
                           (new ResourceDictionary
                                {
                                    Source = new System.Uri(
                                        "/Identity-UI-Win;component/ResourceDictionaries/HyperlinkStyles.xaml",
                                        System.UriKind.RelativeOrAbsolute)
                                })["Identity.Hyperlink.HoverColor"]);
            }
        }

        /// <summary>
        /// Ignores LinkColorOverride, so disabled links use the dictionary colour even when an
        /// override is set.
        /// </summary>
        private Brush DisabledBrush
        {
            get
            {
                return _disabledBrush
                       ?? (_disabledBrush =
                           (SolidColorBrush)
                           (new ResourceDictionary
                                {
                                    Source = new System.Uri(
                                        "/Identity-UI-Win;component/ResourceDictionaries/HyperlinkStyles.xaml",
                                        System.UriKind.RelativeOrAbsolute)
                                })["Identity.Hyperlink.DisabledColor"]);
            }
        }
    }
}
