/*
 * Holds the state of one linked text box as dependency properties on a Freezable: its current
 * value, whether it has errors, and an initial valid value that is copied into LinkedValidText
 * whenever it changes.
 */
using System.Windows;

using ObsaDex.SelnozoStudio.EditorDataTypes;

namespace ObsaDex.SelnozoStudio.EditorUI.ProductionWizardUI.AttachedBehaviors
{
    public class LinkedTextBoxInfo : Freezable
    {
        /// <summary>
        /// Freezable requires this factory for creating copies; it returns an empty instance.
        /// </summary>
        protected override Freezable CreateInstanceCore()
        {
            return new LinkedTextBoxInfo();
        }

        /// <summary>
        /// Plain CLR property, so setting it raises no change notification and a binding cannot
        /// target it; the callback below seeds it.
        /// </summary>
        public string LinkedValidText { get; set; }

        public static readonly DependencyProperty LinkedHasErrorsProperty = DependencyProperty.Register("LinkedHasErrors",
                                        typeof(bool), typeof(LinkedTextBoxInfo), new PropertyMetadata(false));

        public bool LinkedHasErrors
        {
            get { return (bool)GetValue(LinkedHasErrorsProperty); }
            set { SetValue(LinkedHasErrorsProperty, value); }
        }

        public static readonly DependencyProperty LinkedValueProperty = DependencyProperty.Register("LinkedValue",
                                        typeof(string), typeof(LinkedTextBoxInfo), new PropertyMetadata(string.Empty));

        public string LinkedValue
        {
            get { return (string) GetValue(LinkedValueProperty); }
            set { SetValue(LinkedValueProperty, value); }
        }

        public static readonly DependencyProperty InitialValidLinkedValueProperty = DependencyProperty.Register("InitialValidLinkedValue",
                                        typeof(string), typeof(LinkedTextBoxInfo), new PropertyMetadata(string.Empty, OnInitalValidValueChanged));

        /// <summary>
        /// Runs only when the value actually changes, so assigning the default empty string to a
        /// new instance leaves LinkedValidText null.
        /// </summary>
        private static void OnInitalValidValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var sourceInfo = (LinkedTextBoxInfo) d;
            sourceInfo.LinkedValidText = sourceInfo.InitialValidLinkedValue;
        }

        public string InitialValidLinkedValue
        {
            get { return (string) GetValue(InitialValidLinkedValueProperty); }
            set { SetValue(InitialValidLinkedValueProperty, value); }
        }
    }
}
