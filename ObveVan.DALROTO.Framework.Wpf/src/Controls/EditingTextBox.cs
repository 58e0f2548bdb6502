/*
 * A TextBox that keeps a committed Value apart from the Text being typed. Text input, Delete or
 * Backspace set Editing, which switches the foreground and caret to EditingForeground. Losing
 * focus while Editing copies Text into Value, clears Editing and raises ValueEntered. Enter while
 * Editing moves focus to the nearest focusable ancestor to cause that commit. Setting Value from
 * code overwrites Text and raises ValueChanged, and every Editing change raises EditingChanged.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using System.Windows.Input;

namespace ObveVan.DALROTO.Framework.Wpf.Controls
{
    public class EditingTextBox : TextBox
    {
        #region Dependency properties
        public static readonly DependencyProperty EditingProperty =
            DependencyProperty.Register("Editing", typeof(bool), typeof(EditingTextBox),
                new PropertyMetadata(false, OnEditingChanged));
        public static readonly RoutedEvent EditingChangedEvent = EventManager.RegisterRoutedEvent("EditingChanged",
            RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(EditingTextBox));

        /// <summary>
        /// Neither brush default is applied at construction; Foreground only takes one of them when
        /// Editing changes or DefaultForeground is set.
        /// </summary>
        public static readonly DependencyProperty EditingForegroundProperty =
            DependencyProperty.Register("EditingForeground", typeof(Brush), typeof(EditingTextBox),
                new PropertyMetadata(Brushes.Red, OnEditingForegroundChanged));
        public static readonly DependencyProperty DefaultForegroundProperty =
            DependencyProperty.Register("DefaultForeground", typeof(Brush), typeof(EditingTextBox),
                new PropertyMetadata(Brushes.Black, OnDefaultForegroundChanged));


        public static readonly DependencyProperty ValueProperty =
            DependencyProperty.Register("Value", typeof(string), typeof(EditingTextBox),
                new PropertyMetadata("", OnValueChanged));
        public static readonly RoutedEvent ValueChangedEvent = EventManager.RegisterRoutedEvent("ValueChanged",
            RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(EditingTextBox));
        /// <summary>
        /// ValueEntered fires only when a user edit is committed, after ValueChanged and
        /// EditingChanged; ValueChanged also fires when Value is set in code.
        /// </summary>
        public static readonly RoutedEvent ValueEnteredEvent = EventManager.RegisterRoutedEvent("ValueEntered",
            RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(EditingTextBox));
        #endregion

        #region CLR methods
        public EditingTextBox()
            : base()
        {
            this.LostFocus += new RoutedEventHandler(EditingTextBox_LostFocus);
        }

        /// <summary>
        /// Order matters: with Value "10" and "12" typed, focus loss first sets Value to "12",
        /// which writes Text and raises ValueChanged. It then clears Editing, which restores
        /// DefaultForeground and raises EditingChanged, and raises ValueEntered last. Losing focus
        /// without editing commits nothing.
        /// </summary>
        void EditingTextBox_LostFocus(object sender, RoutedEventArgs e)
        {
            if (this.Editing == true)
            {
                this.SetValue(ValueProperty, this.Text);
                this.Editing = false; // This sets the editing to false
                this.RaiseEvent(new RoutedEventArgs(ValueEnteredEvent));
            }

        }

        /// <summary>
        /// Input already marked handled by the base processing does not start editing.
        /// </summary>
        protected override void OnPreviewTextInput(TextCompositionEventArgs e)
        {
            base.OnPreviewTextInput(e);
            if (!e.Handled) this.Editing = true;
        }

        /// <summary>
        /// Enter while Editing takes focus away, which triggers the LostFocus commit, and is marked
        /// handled so the box does not process the key as well. Delete and Backspace change text
        /// without raising text input, so they start editing here.
        /// </summary>
        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            base.OnPreviewKeyDown(e);
            if ((e.Key == Key.Enter || e.Key == Key.Return) && this.Editing == true)
            {
                this.ClearFocus();
                e.Handled = true;
            }
            if (e.Key == Key.Delete || e.Key == Key.Back) this.Editing = true;
        }
        #endregion




        #region Events

        #region Editing value stuff
        /// <summary>
        /// The brush is chosen from the new Editing value, and the caret is made to match before
        /// EditingChanged is raised, so handlers see the final colours.
        /// </summary>
        private static void OnEditingChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            EditingTextBox source = (EditingTextBox)obj;
            bool value = (bool)args.NewValue;
            source.Foreground = (Brush)(value ?
                source.GetValue(EditingForegroundProperty) :
                source.GetValue(DefaultForegroundProperty));
            source.CaretBrush = source.Foreground;
            if (args.NewValue != null) source.RaiseEvent(new RoutedEventArgs(EditingChangedEvent));
        }

        public bool Editing { get { return (bool)GetValue(EditingProperty); } set { SetValue(EditingProperty, value); } }
        public event RoutedEventHandler EditingChanged { add { AddHandler(EditingChangedEvent, value); } remove { RemoveHandler(EditingChangedEvent, value); } }
        #endregion
        #region EditingForeground
        /// <summary>
        /// A new EditingForeground shows at once only while Editing; otherwise it is read the next
        /// time Editing turns true.
        /// </summary>
        private static void OnEditingForegroundChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            EditingTextBox source = (EditingTextBox)obj;
            Brush value = (Brush)args.NewValue;
            if (source.Editing == true) source.Foreground = value;
        }

        /// <summary>
        /// Brush used for the foreground when editing
        /// </summary>
        public Brush EditingForeground { get { return (Brush)GetValue(EditingForegroundProperty); } set { SetValue(EditingForegroundProperty, value); } }

        #endregion
        #region DefaultForeground stuff
        /// <summary>
        /// A new DefaultForeground is applied to text and caret at once, even while Editing, until
        /// Editing next changes.
        /// </summary>
        private static void OnDefaultForegroundChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            EditingTextBox source = (EditingTextBox)obj;
            Brush value = (Brush)args.NewValue;
            source.Foreground = value;
            source.CaretBrush = value;
        }

        /// <summary>
        /// Brush used for the foreground when not editing
        /// </summary>
        public Brush DefaultForeground { get { return (Brush)GetValue(DefaultForegroundProperty); } set { SetValue(DefaultForegroundProperty, value); } }
        #endregion
        #region Actual value stuff
        /// <summary>
        /// Setting Value writes it into Text but leaves Editing as it was; a null new value updates
        /// Text without raising ValueChanged.
        /// </summary>
        private static void OnValueChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            EditingTextBox source = (EditingTextBox)obj;
            string value = (string)args.NewValue;

            if (args.NewValue != args.OldValue)
            {
                source.Text = source.Value;
                if (args.NewValue != null) source.RaiseEvent(new RoutedEventArgs(ValueChangedEvent));
            }
        }

        public event RoutedEventHandler ValueChanged { add { AddHandler(ValueChangedEvent, value); } remove { RemoveHandler(ValueChangedEvent, value); } }
        public event RoutedEventHandler ValueEntered { add { AddHandler(ValueEnteredEvent, value); } remove { RemoveHandler(ValueEnteredEvent, value); } }
        public string Value { get { return (string)GetValue(ValueProperty); } set { SetValue(ValueProperty, value); } }
        #endregion
        #endregion

        #region Methods
        /// <summary>
        /// Walks up the logical parents to the first focusable one and makes it the focused element
        /// of this box's focus scope. That takes logical focus from the box and raises LostFocus.
        /// With no focusable ancestor, the scope's focused element becomes null.
        /// </summary>
        private void ClearFocus()
        {
            FrameworkElement element = (FrameworkElement)Parent;
            while (element != null && element != null && element.Focusable == false)
            {
                element = (FrameworkElement)element.Parent;
            }
            DependencyObject scope = FocusManager.GetFocusScope(this);
            FocusManager.SetFocusedElement(scope, element);
        }
        #endregion
    }
}
