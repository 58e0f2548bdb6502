/*
 * A TextBox that holds a double Value and keeps its Text as that value formatted with
 * DecimalPlaces digits. OnPreviewTextInput filters typed characters. Accepted input marks the box
 * as editing, which swaps the foreground to EditingForeground, and TextToValue commits the edit
 * when keyboard focus leaves; Return forces this by moving focus to an ancestor. Arrow and page
 * keys step Value directly. Each stored change to Value passes through OnValueChanged, which
 * clamps it to Minimum..Maximum, applies AlwaysNegative, rewrites Text and, with LogStep,
 * recomputes both step sizes; a static MirrorPanel, when set, shows an enlarged copy of the text
 * while the box has keyboard focus.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;

namespace ObveVan.DALROTO.Framework.Wpf.Controls
{
    #region NumericTextBox

    public class NumericTextBox : TextBox
    {
        /// <summary>
        /// Static, so one panel is shared by every NumericTextBox; it is read at each keyboard
        /// focus change, so setting it affects boxes that gain focus afterwards.
        /// </summary>
        public static Panel MirrorPanel = null; //set this to a parent panel to show the text as a mirror
        /// <summary>
        /// Label shown in MirrorPanel while this box holds keyboard focus; it is created on focus
        /// gain, then removed and nulled on focus loss.
        /// </summary>
        Label MirrorLabel = null;

        public NumericTextBox()
        {
            // Keyboard focus gain and loss drive the mirror label and the commit of typed text.
            this.GotKeyboardFocus += new KeyboardFocusChangedEventHandler(NumericTextBox_GotKeyboardFocus);
            this.LostKeyboardFocus += new KeyboardFocusChangedEventHandler(NumericTextBox_LostKeyboardFocus);
            Binding binding = new Binding("Value");
            binding.Source = this;
            AllowDrop = false;
        }

        /// <summary>
        /// Builds the same mirror label as NumericTextBox_GotKeyboardFocus, for the routed GotFocus
        /// event.
        /// </summary>
        void NumericTextBox_GotFocus(object sender, RoutedEventArgs e)
        {
            if (MirrorPanel != null)
            {
                MirrorLabel = new Label();
                Binding binding = new Binding();
                binding.Source = this;
                binding.Path = new PropertyPath("Text");
                binding.Mode = BindingMode.OneWay;
                MirrorLabel.SetBinding(ContentControl.ContentProperty, binding);
                binding = new Binding();
                binding.Source = this;
                binding.Path = new PropertyPath("Foreground");
                binding.Mode = BindingMode.OneWay;
                MirrorLabel.SetBinding(Control.ForegroundProperty, binding);
                MirrorLabel.Background = Brushes.Transparent;
                MirrorLabel.Opacity = 0.8;
                MirrorLabel.Focusable = false;
                MirrorLabel.IsHitTestVisible = false;
                MirrorLabel.FontSize = this.FontSize * 10;
                MirrorLabel.FontWeight = this.FontWeight;
                MirrorLabel.HorizontalAlignment = HorizontalAlignment.Center;
                MirrorLabel.HorizontalContentAlignment = HorizontalAlignment.Stretch;
                MirrorLabel.VerticalAlignment = VerticalAlignment.Center;
                MirrorLabel.VerticalContentAlignment = VerticalAlignment.Stretch;
                MirrorPanel.Children.Add(MirrorLabel);
            }
        }

        /// <summary>
        /// The label's Content and Foreground follow this box's Text and Foreground one way, so the
        /// mirror updates while typing and turns to EditingForeground during an edit. It is drawn
        /// at ten times the font size (FontSize 12 gives 120), semi-transparent, and takes neither
        /// focus nor hit tests, so it doesn't catch input meant for the panel.
        /// </summary>
        void NumericTextBox_GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            if (MirrorPanel != null)
            {
                MirrorLabel = new Label();
                Binding binding = new Binding();
                binding.Source = this;
                binding.Path = new PropertyPath("Text");
                binding.Mode = BindingMode.OneWay;
                MirrorLabel.SetBinding(ContentControl.ContentProperty, binding);
                binding = new Binding();
                binding.Source = this;
                binding.Path = new PropertyPath("Foreground");
                binding.Mode = BindingMode.OneWay;
                MirrorLabel.SetBinding(Control.ForegroundProperty, binding);
                MirrorLabel.Background = Brushes.Transparent;
                MirrorLabel.Opacity = 0.8;
                MirrorLabel.Focusable = false;
                MirrorLabel.IsHitTestVisible = false;
                MirrorLabel.FontSize = this.FontSize * 10;
                MirrorLabel.FontWeight = this.FontWeight;
                MirrorLabel.HorizontalAlignment = HorizontalAlignment.Center;
                MirrorLabel.HorizontalContentAlignment = HorizontalAlignment.Stretch;
                MirrorLabel.VerticalAlignment = VerticalAlignment.Center;
                MirrorLabel.VerticalContentAlignment = VerticalAlignment.Stretch;
                MirrorPanel.Children.Add(MirrorLabel);
            }
        }

        /// <summary>
        /// Counterpart for the routed LostFocus event: commits a pending edit and removes the
        /// mirror label.
        /// </summary>
        void NumericTextBox_LostFocus(object sender, RoutedEventArgs e)
        {
            if (Editing) { TextToValue(); }

            if (MirrorPanel != null)
            {
                MirrorPanel.Children.Remove(MirrorLabel);
                MirrorLabel = null;
            }
        }

        /// <summary>
        /// Commits any typed text before the mirror goes away; ClearFocus on Return reaches this
        /// handler as focus moves to an ancestor.
        /// </summary>
        void NumericTextBox_LostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            if (Editing) { TextToValue(); }

            if (MirrorPanel != null)
            {
                MirrorPanel.Children.Remove(MirrorLabel);
                MirrorLabel = null;
            }
        }

        private bool allowSpace = false;
        /// <summary>
        /// True between accepted input and the next commit or step; it is assigned only through
        /// Editing, so the colours follow it.
        /// </summary>
        private bool editing = false;
        /// <summary>
        /// Digits kept after the decimal point; both the rounding in Value and the format in
        /// ValueToText use it, and at 0 OnPreviewTextInput rejects the decimal separator.
        /// </summary>
        private int decimalPlaces = 0;

        protected override void OnMouseDoubleClick(MouseButtonEventArgs e)
        {
            base.OnMouseDoubleClick(e);
            // Selecting everything lets the next typed digit or minus sign replace the whole
            // value.
            SelectAll();
        }

        protected override void OnPreviewTextInput(TextCompositionEventArgs e)
        {
            base.OnPreviewTextInput(e);

            // The separator and minus sign come from the current culture, the same culture the
            // default TryParse and ToString in TextToValue and ValueToText use.
            NumberFormatInfo numberFormatInfo = CultureInfo.CurrentCulture.NumberFormat;
            string decimalSeparator = numberFormatInfo.NumberDecimalSeparator;
            string negativeSign = numberFormatInfo.NegativeSign;

            bool isValid = false;

            // True when the whole text is selected, which lets a minus sign replace text that
            // already contains one.
            bool isSelected = (SelectedText == Text);

            // A decimal separator is accepted once, and only when decimals are allowed.
            if (e.Text == decimalSeparator && !Text.Contains(decimalSeparator) && DecimalPlaces > 0)
            {
                isValid = true;
            }
            else if (e.Text == negativeSign && !Text.Contains(negativeSign))
            {
                isValid = true;
            }
            else if (e.Text == negativeSign && isSelected)
            {
                isValid = true;
            }
            else if (e.Text == decimalSeparator && !Editing && DecimalPlaces > 0)
            {
                // This is reached when the text already holds a separator but no edit is under
                // way, e.g. the box shows 1.50 from ValueToText with two places: typing the
                // separator clears the text so a new fraction can start.
                Text = "";
                isValid = true;
            }
            else
            {
                // Any other input is accepted only if it parses as a double on its own, which lets
                // single digits through.
                double time;
                isValid = Double.TryParse(e.Text, out time);
            }

            // A handled event keeps the character out of the text; accepted input starts an edit
            // and switches to EditingForeground.
            e.Handled = !isValid;
            if (!e.Handled) { Editing = true; }
        }

        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            base.OnPreviewKeyDown(e);

            // Return moves focus away instead of inserting anything; the resulting
            // LostKeyboardFocus commits the text.
            if (e.Key == Key.Return || e.Key == Key.Return) { ClearFocus(); e.Handled = true; }
            // Deleting characters also counts as an edit, so the text is parsed again on focus
            // loss.
            if (e.Key == Key.Delete || e.Key == Key.Back) { Editing = true; }
            // Steps act on Value, not on the typed text: the setter rewrites Text from Value, so
            // uncommitted typing is replaced, and Editing is cleared because nothing is left to
            // commit. With Value 5 and SmallStep 1 this gives 6, still clamped by OnValueChanged.
            // SmallStep defaults to 0, so the key changes nothing until a step is set.
            if (e.Key == Key.Up && !Keyboard.IsKeyDown(Key.LeftShift) && !Keyboard.IsKeyDown(Key.RightShift)) { Value += SmallStep; Editing = false; e.Handled = true; }
            // Shift+Up and Page Up add BigStep; the Shift test keeps this line and the plain Up
            // line from both firing for one key press.
            if (e.Key == Key.Up && (Keyboard.IsKeyDown(Key.LeftShift) || Keyboard.IsKeyDown(Key.RightShift)) || e.Key == Key.Prior) { Value += BigStep; Editing = false; e.Handled = true; }
            if (e.Key == Key.Down && !Keyboard.IsKeyDown(Key.LeftShift) && !Keyboard.IsKeyDown(Key.RightShift)) { Value -= SmallStep; Editing = false; e.Handled = true; }
            if (e.Key == Key.Down && (Keyboard.IsKeyDown(Key.LeftShift) || Keyboard.IsKeyDown(Key.RightShift)) || e.Key == Key.Next) { Value -= BigStep; Editing = false; e.Handled = true; }
        }

        /// <summary>
        /// Gives focus to the nearest focusable ancestor that is not a button, starting at the
        /// logical Parent and then climbing the visual tree; if none is found, focus stays where it
        /// is.
        /// </summary>
        private void ClearFocus()
        {
            DependencyObject scope = Parent;

            while (scope != null)
            {
                UIElement element = scope as UIElement;

                if (element != null && element.Focusable && !(element is System.Windows.Controls.Primitives.ButtonBase))
                {
                    element.Focus();
                    break;
                }

                scope = VisualTreeHelper.GetParent(scope);
            }
        }

        /// <summary>
        /// Switching the edit state swaps Foreground between EditingForeground and
        /// DefaultForeground and keeps the caret the same colour.
        /// </summary>
        private bool Editing
        {
            get { return editing; }
            set
            {
                editing = value;
                Foreground = editing ? (Brush)GetValue(EditingForegroundProperty) : (Brush)GetValue(DefaultForegroundProperty);
                CaretBrush = Foreground;
            }
        }

        #region dependency properties ##################################

        #region EditingForeground

        public static readonly DependencyProperty EditingForegroundProperty =
            DependencyProperty.Register("EditingForeground", typeof(Brush), typeof(NumericTextBox),
            new PropertyMetadata(Brushes.Red, OnEditingForegroundChanged));

        /// <summary>
        /// The new brush is applied at once only during an edit; otherwise it takes effect at the
        /// next Editing change.
        /// </summary>
        static void OnEditingForegroundChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            NumericTextBox numericTextBox = (NumericTextBox)obj;
            Brush brush = (Brush)args.NewValue;

            if (numericTextBox.Editing) { numericTextBox.Foreground = brush; }
        }

        public Brush EditingForeground
        {
            set { SetValue(EditingForegroundProperty, value); }
            get { return (Brush)GetValue(EditingForegroundProperty); }
        }
        #endregion

        #region DefaultForeground

        public static readonly DependencyProperty DefaultForegroundProperty =
           DependencyProperty.Register("DefaultForeground", typeof(Brush), typeof(NumericTextBox),
           new PropertyMetadata(Brushes.Black, OnDefaultForegroundChanged));

        /// <summary>
        /// The brush is applied regardless of the edit state, so during an edit the text shows the
        /// default brush until Editing is next set.
        /// </summary>
        static void OnDefaultForegroundChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            NumericTextBox numericTextBox = (NumericTextBox)obj;
            Brush brush = (Brush)args.NewValue;

            numericTextBox.Foreground = brush;
            numericTextBox.CaretBrush = brush;
        }

        public Brush DefaultForeground
        {
            set { SetValue(DefaultForegroundProperty, value); }
            get { return (Brush)GetValue(DefaultForegroundProperty); }
        }
        #endregion

        #region AlwaysNegative

        /// <summary>
        /// When true, OnValueChanged turns any positive value into its negation; setting the flag
        /// itself leaves the current Value untouched.
        /// </summary>
        public static readonly DependencyProperty AlwaysNegativeProperty =
            DependencyProperty.Register("AlwaysNegative", typeof(Boolean), typeof(NumericTextBox),
            new PropertyMetadata(false));

        public bool AlwaysNegative
        {
            set { SetValue(AlwaysNegativeProperty, value); }
            get { return (bool)GetValue(AlwaysNegativeProperty); }
        }
        #endregion

        #region Maximum

        public static readonly DependencyProperty MaximumProperty =
            DependencyProperty.Register("Maximum", typeof(Double), typeof(NumericTextBox),
            new PropertyMetadata(Double.MaxValue, OnMaximumChanged));

        /// <summary>
        /// A maximum at or below Minimum is rolled back to the old value through SetCurrentValue,
        /// which leaves bindings in place; otherwise Value is pulled down to it. E.g. Value 80 and
        /// a new Maximum of 50 give Value 50.
        /// </summary>
        static void OnMaximumChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            NumericTextBox numericTextBox = (NumericTextBox)obj;
            double max = (double)args.NewValue;

            if (max <= numericTextBox.Minimum) { numericTextBox.SetCurrentValue(MaximumProperty, args.OldValue); return; }
            numericTextBox.Value = Math.Min(numericTextBox.Value, max);
        }

        public double Maximum
        {
            // Checks the same rule before SetValue; Value = Value then re-rounds and reformats
            // Text.
            set { if (Maximum != value && value > Minimum) { SetValue(MaximumProperty, value); Value = Value; } }
            get { return (double)GetValue(MaximumProperty); }
        }
        #endregion

        #region Minimum

        public static readonly DependencyProperty MinimumProperty =
           DependencyProperty.Register("Minimum", typeof(Double), typeof(NumericTextBox),
           new PropertyMetadata(Double.MinValue, OnMinimumChanged));

        /// <summary>
        /// Mirrors OnMaximumChanged: a minimum at or above Maximum is rolled back, otherwise Value
        /// is raised to it.
        /// </summary>
        static void OnMinimumChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            NumericTextBox numericTextBox = (NumericTextBox)obj;
            double min = (double)args.NewValue;

            if (min >= numericTextBox.Maximum) { numericTextBox.SetCurrentValue(MinimumProperty, args.OldValue); return; }
            numericTextBox.Value = Math.Max(numericTextBox.Value, min);
        }

        public double Minimum
        {
            set { if (Minimum != value && value < Maximum) { SetValue(MinimumProperty, value); Value = Value; } }
            get { return (double)GetValue(MinimumProperty); }
        }
        #endregion

        #region Value

        public static readonly DependencyProperty ValueProperty =
            DependencyProperty.Register("Value", typeof(Double), typeof(NumericTextBox),
            new PropertyMetadata(0.0, OnValueChanged));

        /// <summary>
        /// Clamping and negation assign Value again and return, so the callback runs again with the
        /// corrected value and does the text and step work then. E.g. with Minimum 0, Maximum 10
        /// and a new value of 12, Value becomes 10 and the second call formats 10.
        /// </summary>
        static void OnValueChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            NumericTextBox numericTextBox = (NumericTextBox)obj;
            double value = (double)args.NewValue;

            if (value < numericTextBox.Minimum) { numericTextBox.Value = numericTextBox.Minimum; return; }
            if (value > numericTextBox.Maximum) { numericTextBox.Value = numericTextBox.Maximum; return; }
            if (value > 0 && numericTextBox.AlwaysNegative) { numericTextBox.Value *= -1; return; }

            numericTextBox.ValueToText();

            // Steps are chosen by the new value: below 100 gives SmallStep 1, below 1000 gives 10,
            // below 10000 gives 100, otherwise 1000, and BigStep is ten times that. E.g. 250 gives
            // 10 and 100; negative values fall in the first band.
            if (numericTextBox.LogStep)
            {
                double step = 0;
                if (value < 100) step = 1;
                else if (value < 1000) step = 10;
                else if (value < 10000) step = 100;
                else step = 1000;
                numericTextBox.SmallStep = step;
                numericTextBox.BigStep = step * 10;
            }
        }

        public double Value
        {
            set
            {
                // Rounds with Math.Round's default to-even midpoint rule (2.5 at 0 places becomes
                // 2) and writes only when the rounded value differs, so OnValueChanged isn't
                // re-entered for no change. Text is rewritten either way, so a typed 5.0 committed
                // onto a Value of 5 is shown as 5.
                if (Value != Math.Round(value, DecimalPlaces))
                {
                    SetValue(ValueProperty, Math.Round(value, DecimalPlaces));
                }
                ValueToText();
            }
            get { return (double)GetValue(ValueProperty); }
        }

        public int DecimalPlaces
        {
            get
            {
                return decimalPlaces;
            }
            set
            {
                // Negative counts are treated as 0; Value = Value re-rounds the current value to
                // the new precision and reformats Text. E.g. 2.345 at 3 places becomes 2.3 when
                // set to 1.
                if (value < 0)
                {
                    decimalPlaces = 0;
                }
                else
                {
                    decimalPlaces = value;
                }
                Value = Value;
            }
        }
        #endregion

        #region SmallStep

        /// <summary>
        /// Amount that Up and Down add or subtract; it stays 0 until set or until LogStep assigns
        /// it.
        /// </summary>
        public static readonly DependencyProperty SmallStepProperty =
            DependencyProperty.Register("SmallStep", typeof(Double), typeof(NumericTextBox),
            new PropertyMetadata(0.0, OnSmallStepChanged));

        public double SmallStep
        {
            set { SetValue(SmallStepProperty, value); }
            get { return (double)GetValue(SmallStepProperty); }
        }

        static void OnSmallStepChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            NumericTextBox numericTextBox = (NumericTextBox)obj;
            double value = (double)args.NewValue;

            numericTextBox.SmallStep = value;
        }
        #endregion

        #region BigStep

        public static readonly DependencyProperty BigStepProperty =
            DependencyProperty.Register("BigStep", typeof(Double), typeof(NumericTextBox),
            new PropertyMetadata(0.0, OnBigStepChanged));

        static void OnBigStepChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            NumericTextBox numericTextBox = (NumericTextBox)obj;
            double value = (double)args.NewValue;

            numericTextBox.BigStep = value;
        }

        public double BigStep
        {
            set { SetValue(BigStepProperty, value); }
            get { return (double)GetValue(BigStepProperty); }
        }
        #endregion

        #region LogStep

        /// <summary>
        /// When true, each stored Value change recomputes SmallStep and BigStep in OnValueChanged,
        /// overwriting values set by hand.
        /// </summary>
        public static readonly DependencyProperty LogStepProperty =
            DependencyProperty.Register("LogStep", typeof(bool), typeof(NumericTextBox),
            new PropertyMetadata(false));

        public bool LogStep
        {
            set { SetValue(LogStepProperty, value); }
            get { return (bool)GetValue(LogStepProperty); }
        }
        #endregion
        #endregion

        /// <summary>
        /// Formats with fixed-point "F" plus DecimalPlaces in the current culture, e.g. 3 with two
        /// places gives 3.00 where the separator is a period.
        /// </summary>
        private void ValueToText()
        {
            this.Text = Value.ToString("F" + DecimalPlaces.ToString());
        }

        /// <summary>
        /// A parseable number goes through the Value setter, so it is rounded, clamped and
        /// reformatted; unparseable text, such as a lone minus sign or an empty box, is replaced by
        /// the current Value's text. Either way the edit ends and the default colour returns.
        /// </summary>
        private void TextToValue()
        {
            double i;
            if (double.TryParse(this.Text, out i))
            {
                Value = i;
            }
            else
            {
                ValueToText();
            }
            Editing = false;
        }
    }

    #endregion
}
