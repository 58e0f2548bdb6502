using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace ObveVan.DALROTO.Views.Common
{
    /// <summary>
    /// A combo box whose selection can be bound as text: SelectedString selects the item whose
    /// text (ToString) equals it, and picking an item writes that item's text back.
    /// </summary>
    public class ExtendedComboBox : ComboBox
    {
        public static readonly DependencyProperty SelectedStringProperty =
            DependencyProperty.Register("SelectedString", typeof(string), typeof(ExtendedComboBox),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnSelectedStringChanged));

        public string SelectedString
        {
            get { return (string)GetValue(SelectedStringProperty); }
            set { SetValue(SelectedStringProperty, value); }
        }

        /// <summary>
        /// A text that no item has leaves the combo with no selection.
        /// </summary>
        static void OnSelectedStringChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            ExtendedComboBox combo = (ExtendedComboBox)obj;
            combo.SelectedItem = combo.Items.Cast<object>().FirstOrDefault(item => item.ToString() == (string)args.NewValue);
        }

        protected override void OnSelectionChanged(SelectionChangedEventArgs e)
        {
            base.OnSelectionChanged(e);
            if (SelectedItem != null)
                SelectedString = SelectedItem.ToString();
        }
    }
}
