/*
 * Turns the bindable Text, which may contain <a href="...">label</a> tags, into the TextBlock's
 * inlines: plain runs for ordinary text and Hyperlink elements for parsable links. Inlines are
 * rebuilt whenever Text changes or the behavior attaches. A ClickCommand change is pushed into
 * existing hyperlinks that have no command. Each hyperlink gets a HyperlinkHoverBehavior, and
 * links starting with '#' use SignInWindowCommands.InternalAnchorCommand instead of ClickCommand.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Linq;
using System.Windows.Interactivity;
using System.Collections.Generic;
using Identity.Product.UI.Windows;

namespace Identity.Product.UI.AttachedBehaviors
{
    internal class FormatTextBlockHyperlinksBehavior : Behavior<TextBlock>
    {
        #region Dependency Properties

        /// <summary>
        /// Markup source; the empty-string default yields no inlines.
        /// </summary>
        public static readonly DependencyProperty TextProperty = DependencyProperty.Register(
            "Text",
            typeof(string),
            typeof(FormatTextBlockHyperlinksBehavior),
            new PropertyMetadata("", OnTextChanged));

        public static readonly DependencyProperty ClickCommandProperty = DependencyProperty.Register(
            "ClickCommand", typeof(ICommand), 
            typeof(FormatTextBlockHyperlinksBehavior), 
            new PropertyMetadata(null, OnClickCommandChanged));

        /// <summary>
        /// Has no change callback, so a new LinkColor only reaches hyperlinks built by the next
        /// rebuild.
        /// </summary>
        public static readonly DependencyProperty LinkColorProperty = DependencyProperty.Register(
            "LinkColor",
            typeof(Brush),
            typeof(FormatTextBlockHyperlinksBehavior),
            new PropertyMetadata(Brushes.Blue));

        #endregion // Dependency Properties

        #region Public CLR properties

        public string Text
        {
            get { return GetValue(TextProperty) as string; }
            set { SetValue(TextProperty, value); }
        }

        /// <summary>
        /// Before attachment AssociatedObject is null and nothing is built; OnAttached picks up the
        /// value later.
        /// </summary>
        private static void OnTextChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var behavior = d as FormatTextBlockHyperlinksBehavior;
            if (behavior == null) { return; }

            var textBlock = behavior.AssociatedObject;
            if (textBlock != null)
            {
                ConstructInlines(behavior, textBlock.Inlines, e.NewValue as string);
            }
        }

        public ICommand ClickCommand
        {
            get { return GetValue(ClickCommandProperty) as ICommand; }
            set { SetValue(ClickCommandProperty, value); }
        }

        private static void OnClickCommandChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var behavior = d as FormatTextBlockHyperlinksBehavior;
            if (behavior == null) { return; }

            var textBlock = behavior.AssociatedObject;
            if (textBlock == null) { return; }

            // Only top-level hyperlinks whose Command is still null receive the new command, so
            // internal-anchor links keep theirs.
            UpdateHyperlinkCommands(textBlock.Inlines, e.NewValue as ICommand);
        }

        public Brush LinkColor
        {
            get { return GetValue(LinkColorProperty) as Brush; }
            set { SetValue(LinkColorProperty, value); }
        }

        #endregion // Public CLR properties

        #region Behavior<TextBlock> Overrides

        protected override void OnAttached()
        {
            if (AssociatedObject != null)
            {
                AssociatedObject.Text = string.Empty;
                // Builds from whatever Text was set before attachment, because OnTextChanged
                // skipped it then.
                ConstructInlines(this, AssociatedObject.Inlines, Text);
            }
        }

        #endregion // Behavior<TextBlock> Overrides

        #region Private Implementation

        /// <summary>
        /// Walks only the collection's direct children, so hyperlinks nested inside other inlines
        /// are not updated.
        /// </summary>
        private static void UpdateHyperlinkCommands(IEnumerable<Inline> inlineCollection, ICommand command)
        {
            if (inlineCollection == null) { return; }
            
            foreach (Hyperlink hyperlink in from inline in inlineCollection.OfType<Hyperlink>()
                                            let hyperlink = inline
                                            where hyperlink.Command == null
                                            select hyperlink)
            {
                hyperlink.Command = command;
            }
        }

        private static void ConstructInlines(FormatTextBlockHyperlinksBehavior behavior, InlineCollection inlineCollection, string text)
        {
            inlineCollection.Clear();
            behavior.AssociatedObject.Text = string.Empty; // won't need it anymore...

            if (string.IsNullOrEmpty(text)) { return; }
            else
            {
                var hyperlinkCandidate = string.Empty; // Assume no link candidate to start.
                var linkText = string.Empty;
                // Text starting with '<', or with adjacent tags, produces empty segments, which
                // become empty Runs unless a link is pending.
                foreach (var segment in text.Split(new[] { '<', '>' }))
                {
                    // A: <a href="http://google.com">Google</a>
                    // B: Click here <a href="http://google.com">Google</a> for some google stuff...
                    if (segment.Contains("href="))
                    {
                        hyperlinkCandidate = GetHyperlink(segment); // "http://google.com"
                        linkText = null;
                    }
                    else if (segment.Equals("/a"))
                    {
                        AddHyperlinkToCollection(hyperlinkCandidate, linkText, behavior.ClickCommand, behavior.LinkColor, inlineCollection);
                        hyperlinkCandidate = null;
                        linkText = null;
                    }
                    else if (!string.IsNullOrEmpty(hyperlinkCandidate))
                    {
                        linkText = segment; // Just the data "Google" & the end token will resolve...
                    }
                    else
                    {
                        inlineCollection.Add(new Run(segment));
                    }
                }
            }
        }

        private static string GetHyperlink(string segment)
        {
            var splits = segment.Split(new[] { '"', '\'' }, StringSplitOptions.RemoveEmptyEntries);
            if (splits.Length != 2) { return string.Empty; }
            return splits[1];
        }

        /// <summary>
        /// Adds exactly one inline per call: either the label as a plain Run or a Hyperlink
        /// wrapping that same Run.
        /// </summary>
        private static void AddHyperlinkToCollection(string hlink, string hlinkText, ICommand command, Brush linkColor,
                                                     ICollection<Inline> inlineCollection)
        {
            var textRun = new Run(hlinkText);

            // No actual link, just data...
            if ( string.IsNullOrEmpty(hlink) || string.IsNullOrEmpty(hlinkText) )
            {
                inlineCollection.Add(textRun);
                return;
            }

            // Links starting with '#' go to the internal anchor command. Any other value must be
            // an absolute URI, or the text is shown as plain data.
            var internalLink = hlink[0] == '#';
            System.Uri uri;
            if (!System.Uri.TryCreate(hlink, internalLink ? System.UriKind.Relative : System.UriKind.Absolute, out uri))
            {
                inlineCollection.Add(textRun);
                return;
            }

            var effectiveCommand = internalLink ? SignInWindowCommands.InternalAnchorCommand : command;

            // CommandParameter carries the raw href string, including any leading '#', for the
            // command to interpret.
            var hyperlink = new Hyperlink(textRun)
                                {
                                    Foreground = linkColor,
                                    TextDecorations = null,
                                    NavigateUri = uri,
                                    Command = effectiveCommand,
                                    CommandParameter = hlink
                                };

            // Attaching the hover behavior hooks the hyperlink's mouse and enabled-state events
            // for underline and colour changes.
            Interaction.GetBehaviors(hyperlink).Add(new HyperlinkHoverBehavior());
            inlineCollection.Add(hyperlink);
        }

        #endregion // Private Implementation
    }
}
