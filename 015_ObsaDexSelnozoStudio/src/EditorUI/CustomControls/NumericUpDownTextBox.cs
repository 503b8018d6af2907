/*
 * A WPF numeric spin box. It reads its text box, up button and down button from the control
 * template, and keeps a clamped double Value that it raises as a bubbling routed ValueChanged
 * event. Typed text is parsed on every change. Text in range updates Value and marks the control
 * valid, while text out of range or unparsable tints the box and marks it invalid. IsValid drives
 * NeedsTooltip, and TipText is rebuilt from MinValue and MaxValue whenever they are set through
 * their CLR setters.
 */
namespace ObsaDex.SelnozoStudio.EditorUI.CustomControls
{
    using System;
    using System.ComponentModel;
    using System.Diagnostics.CodeAnalysis;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using System.Windows.Media;
    using ObsaDex.SelnozoStudio.EditorUI.CustomControls;

    /// <summary>
    /// Uses both dependency properties and INotifyPropertyChanged, because IsNotMinValue and
    /// IsNotMaxValue are plain computed properties that need manual change notifications.
    /// </summary>
    public class NumericUpDownTextBox : Control, INotifyPropertyChanged
    {
        /// <summary>
        /// The control template must name its parts with these names; any part that is missing is
        /// left null and not wired.
        /// </summary>
        private const string EditableTextBoxTemplateName = "PART_EditableTextBox";
        private const string UpRepeatButtonTemplateName = "PART_UpRepeatButton";
        private const string DownRepeatButtonTemplateName = "PART_DownRepeatButton";
        /// <summary>
        /// Set once, on the first text that parses and falls in range, and never reset for this
        /// instance.
        /// </summary>
        private bool _firstValidText = false;        

        /// <summary>
        /// Every assignment to Value passes through CoerceValue before it is stored, and
        /// OnValueChanged runs only when the coerced value differs from the old one.
        /// </summary>
        public static readonly DependencyProperty ValueProperty = DependencyProperty.Register("Value", typeof(double), typeof(NumericUpDownTextBox), new FrameworkPropertyMetadata(0.0, new PropertyChangedCallback(OnValueChanged), new CoerceValueCallback(CoerceValue)));
        /// <summary>
        /// MinValue and MaxValue have no change callback, so the tip text and notifications update
        /// only when they are set through the CLR setters below.
        /// </summary>
        public static readonly DependencyProperty MinValueProperty = DependencyProperty.Register("MinValue", typeof(double), typeof(NumericUpDownTextBox), new PropertyMetadata(0.0));
        public static readonly DependencyProperty MaxValueProperty = DependencyProperty.Register("MaxValue", typeof(double), typeof(NumericUpDownTextBox), new PropertyMetadata(100.0));
        public static readonly DependencyProperty IncrementProperty = DependencyProperty.Register("Increment", typeof(double), typeof(NumericUpDownTextBox), new PropertyMetadata(1.0));
        public static readonly DependencyProperty IsValidProperty = DependencyProperty.Register("IsValid", typeof(bool), typeof(NumericUpDownTextBox), new PropertyMetadata(true));
        public static readonly DependencyProperty NeedsTooltipProperty = DependencyProperty.Register("NeedsTooltip", typeof(bool), typeof(NumericUpDownTextBox), new PropertyMetadata(false));
        public static readonly DependencyProperty TipTextProperty = DependencyProperty.Register("TipText", typeof(string), typeof(NumericUpDownTextBox), new PropertyMetadata(""));

        public NumericUpDownTextBox()
        {
        }

        private TextBox EditableTextBoxSite { get; set; }

        private RepeatButton UpRepeatButtonSite { get; set; }

        private RepeatButton DownRepeatButtonSite { get; set; }

        static NumericUpDownTextBox()
        {
            // Makes WPF look up the default style, and so the template, keyed by this type.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(NumericUpDownTextBox), new FrameworkPropertyMetadata(typeof(NumericUpDownTextBox)));
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            // The cast with 'as' yields null if the part is absent or is a different type; the
            // null checks below handle that case.
            EditableTextBoxSite = GetTemplateChild(EditableTextBoxTemplateName) as TextBox;
            UpRepeatButtonSite = GetTemplateChild(UpRepeatButtonTemplateName) as RepeatButton;
            DownRepeatButtonSite = GetTemplateChild(DownRepeatButtonTemplateName) as RepeatButton;
            if (UpRepeatButtonSite != null)
            {
                UpRepeatButtonSite.Click += UpButtonClick;
            }
            if (DownRepeatButtonSite != null)
            {
                DownRepeatButtonSite.Click += DownButtonClick;
            }
            if (EditableTextBoxSite != null)
            {
                EditableTextBoxSite.TextChanged += TextChangedHandler;
            }
            // The control itself does not take focus, so keyboard focus goes to the inner text
            // box.
            Focusable = false;
        }

        public void SelectAll()
        {
            // Requires the template to have supplied the text box; this method does not check for
            // null.
            EditableTextBoxSite.SelectAll();
        }

        public bool Focus()
        {
            // Returns the inner text box's result rather than focusing the control, which is not
            // focusable.
            return EditableTextBoxSite.Focus();
        }

        protected override void OnLostFocus(RoutedEventArgs e)
        {
            // Refreshes NeedsTooltip from the latest IsValid state when focus leaves.
            CheckTooltipStatus();
            base.OnLostFocus(e);
        }

        [SuppressMessage("Microsoft.Reliability", "CA2000:DisposeObjectsBeforeLosingScope", Justification = "Nothing to dispose")]
        public double FinalValue
        {
            // Reads the raw text rather than Value, so the result is not clamped to MinValue and
            // MaxValue.
            get
            {
                double doubleValue;
                System.Globalization.NumberStyles styles = System.Globalization.NumberStyles.Float;

                // Trying CurrentUICulture first for the CT1785 to succeed on different locale's but would like to still support decimal point system
                if (!double.TryParse(EditableTextBoxSite.Text, styles, System.Globalization.CultureInfo.CurrentUICulture, out doubleValue))
                {
                    // Fallback for a culture whose decimal separator is a comma: "1.5" fails there
                    // because Float style lacks AllowThousands, and the invariant parse gives 1.5.
                    // If both parses fail, TryParse leaves doubleValue at 0, so 0 is returned.
                    double.TryParse(EditableTextBoxSite.Text, styles, System.Globalization.CultureInfo.InvariantCulture, out doubleValue);
                }
                return doubleValue;
            }
        }

        public bool cleared { get; set; }

        private void CheckTooltipStatus()
        {
            NeedsTooltip = !IsValid;
        }

        private void UpdateTipString()
        {
            // The resource format string receives MinValue and MaxValue as arguments 0 and 1.
            TipText = string.Format(WPFElementsRes.WPFResources.Manager.GetString("IDS_Enter_Number_Range"), MinValue, MaxValue);
        }

        private void UpButtonClick(object sender, EventArgs e)
        {
            // Going through the Value setter means coercion applies: at Max 100 with Increment 1,
            // the 101 becomes 100, and no ValueChanged is raised.
            Value += Increment;
        }

        private void DownButtonClick(object sender, EventArgs e)
        {
            Value -= Increment;
        }

        private void TextChangedHandler(object sender, TextChangedEventArgs tceArgs)
        {
            double dValue;
            string sValue = (EditableTextBoxSite.Text ?? string.Empty).ToString();
            var cuiDecimalSep = System.Globalization.CultureInfo.InvariantCulture.NumberFormat.NumberDecimalSeparator[0];
            var cuiShellDecimalSep = System.Globalization.CultureInfo.CurrentUICulture.NumberFormat.NumberDecimalSeparator[0];
            // Only the local copy is changed, so under a comma culture "1.5" is parsed as "1,5"
            // while the box still shows "1.5".
            sValue = sValue.Replace(cuiDecimalSep, cuiShellDecimalSep);

            // When the flag is set, the next edit empties the box without validating it. Because
            // the flag is cleared only after Clear returns, a TextChanged raised by Clear itself
            // also takes this path.
            if (cleared)
            {
                EditableTextBoxSite.Clear();
                cleared = false;
                return;
            }

            // Unlike FinalValue, this parse allows thousands separators and parses only with
            // CurrentUICulture.
            bool bResult = double.TryParse(sValue, System.Globalization.NumberStyles.AllowLeadingWhite | System.Globalization.NumberStyles.AllowTrailingWhite | System.Globalization.NumberStyles.AllowLeadingSign | System.Globalization.NumberStyles.AllowDecimalPoint | System.Globalization.NumberStyles.AllowThousands | System.Globalization.NumberStyles.AllowExponent, System.Globalization.CultureInfo.CurrentUICulture, out dValue);
            // Both bounds are inclusive, so with the defaults, 0 and 100 are valid and 100.5 is
            // not.
            if ((bResult) && (dValue >= MinValue) && (dValue <= MaxValue))
            {
                EditableTextBoxSite.Background = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
                // When the culture formats 12 as "12", text "12." matches "12" + "." and Value is
                // left unchanged while the text ends in a bare point.
                if (sValue != dValue.ToString() + ".")
                {
                    Value = dValue;
                }
                IsValid = true;
                if (!_firstValidText)
                {
                    // select all on first valid text typed so that they don't have to select to change the current value.
                    EditableTextBoxSite.SelectAll();
                    _firstValidText = true;
                }
            }
            else
            {
                // A semi-transparent red tint marks invalid text; the valid branch resets the
                // background to fully transparent.
                EditableTextBoxSite.Background = new SolidColorBrush(Color.FromArgb(64, 255, 0, 0));
                IsValid = false;
            }
            CheckTooltipStatus();
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string name)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(name));
            }
        }

        public double Value
        {
            get
            {
                return (double)GetValue(ValueProperty);
            }
            set
            {
                // Bindings and styles that set ValueProperty directly bypass this setter, so the
                // two notifications below fire only for assignments made through this CLR
                // property.
                SetValue(ValueProperty, value);
                OnPropertyChanged("IsNotMinValue");
                OnPropertyChanged("IsNotMaxValue");
            }
        }

        public double MinValue
        {
            get
            {
                return (double)GetValue(MinValueProperty);
            }
            set
            {
                SetValue(MinValueProperty, value);
                OnPropertyChanged("IsNotMinValue");
                UpdateTipString();
            }
        }

        public double MaxValue
        {
            get
            {
                return (double)GetValue(MaxValueProperty);
            }
            set
            {
                SetValue(MaxValueProperty, value);
                OnPropertyChanged("IsNotMaxValue");
                UpdateTipString();
            }
        }

        public double Increment
        {
            get
            {
                return (double)GetValue(IncrementProperty);
            }
            set
            {
                SetValue(IncrementProperty, value);
            }
        }

        public bool IsNotMaxValue
        {
            get
            {
                // Exact equality works at the bound because coercion stores MaxValue itself, not a
                // nearby value.
                return !(Value == MaxValue);
            }
        }

        public bool IsNotMinValue
        {
            get
            {
                return !(Value == MinValue);
            }
        }

        public bool IsValid
        {
            get
            {
                return (bool)GetValue(IsValidProperty);
            }
            set
            {
                SetValue(IsValidProperty, value);
            }
        }

        public bool NeedsTooltip
        {
            get
            {
                return (bool)GetValue(NeedsTooltipProperty);
            }
            set
            {
                SetValue(NeedsTooltipProperty, value);
            }
        }

        public string TipText
        {
            get
            {
                return (string) GetValue(TipTextProperty);
            }
            set
            {
                SetValue(TipTextProperty, value);
            }
        }

        private static void OnValueChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            NumericUpDownTextBox numericUpDown = (NumericUpDownTextBox)obj;
            // Packs the old and new values with the routed event identifier so that handlers up
            // the tree receive typed doubles.
            RoutedPropertyChangedEventArgs<double> e = new RoutedPropertyChangedEventArgs<double>((double)args.OldValue, (double)args.NewValue, ValueChangedEvent);
            numericUpDown.OnValueChanged(e);
        }

        private static object CoerceValue(DependencyObject element, object value)
        {
            double newValue = (double)value;
            NumericUpDownTextBox numericUpDown = (NumericUpDownTextBox)element;
            // Clamps to the range: with Min 0 and Max 100, 150 becomes 100 and -5 becomes 0. If
            // Min exceeds Max, the result is always Min; for example, Min 10, Max 5 and 7 give 10.
            newValue = Math.Max(numericUpDown.MinValue, Math.Min(numericUpDown.MaxValue, newValue));
            return newValue;
        }

        /// <summary>
        /// Registered with a bubbling strategy, so ancestors can handle ValueChanged from any
        /// instance.
        /// </summary>
        public static readonly RoutedEvent ValueChangedEvent = EventManager.RegisterRoutedEvent("ValueChanged", RoutingStrategy.Bubble, typeof(RoutedPropertyChangedEventHandler<double>), typeof(NumericUpDownTextBox));

        public event RoutedPropertyChangedEventHandler<double> ValueChanged
        {
            add
            {
                AddHandler(ValueChangedEvent, value);
            }
            remove
            {
                RemoveHandler(ValueChangedEvent, value);
            }
        }

        /// <summary>
        /// Virtual so that subclasses can act on or suppress the change before the event is raised.
        /// </summary>
        protected virtual void OnValueChanged(RoutedPropertyChangedEventArgs<double> args)
        {
            RaiseEvent(args);
        }
    }
}
