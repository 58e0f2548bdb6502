/*
 * A templated control that holds one arbitrary object, null by default, in its Content dependency
 * property and advertises a template part named PART_Content of type ContentControl. How it looks
 * comes entirely from a theme style keyed by the AppBar type.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace ObveVan.DALROTO.Framework.Wpf.Controls
{
    [TemplatePart(Name = "PART_Content", Type = typeof(ContentControl))]
    public class AppBar : Control
    {
        /// <summary>
        /// The property is registered under the name "Content", and that name is what
        /// property-name lookups must use.
        /// </summary>
        public static readonly DependencyProperty ContentProperty = DependencyProperty.Register("Content", typeof(object), typeof(AppBar), new PropertyMetadata(null));

        public object Content
        {
            get { return GetValue(ContentProperty); }
            set { SetValue(ContentProperty, value); }
        }

        /// <summary>
        /// Without this override the control would keep Control's default style key, find no
        /// template of its own and draw nothing.
        /// </summary>
        static AppBar()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(AppBar), new FrameworkPropertyMetadata(typeof(AppBar)));
        }

        public AppBar()
        {
            this.Loaded += new RoutedEventHandler(OnLoaded);
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
        }

        private ContentControl _content;

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
        }

    }
}
