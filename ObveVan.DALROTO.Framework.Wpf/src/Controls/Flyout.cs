/*
 * A templated control that slides its content in when IsActive becomes true and out when it
 * becomes false, using a translate animation on the axis chosen by FlyoutDirection. IsActive
 * starts as true, and any mouse or touch release on the control sets it to false, so a tap
 * dismisses the flyout. IsActive changes and the Loaded event both lead into updateState.
 * updateState installs a fresh TranslateTransform and animates it between an offset equal to the
 * control's actual width or height and zero.
 */
namespace ObveVan.DALROTO.Framework.Wpf.Controls
{
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using System.Windows.Markup;
    using System.Windows.Media;
    using System.Windows.Media.Animation;

    [ContentProperty("Content")]
    public class Flyout : Control
    {
        public static readonly DependencyProperty ContentTemplateProperty = DependencyProperty.Register("ContentTemplate", typeof(DataTemplate), typeof(Flyout), new PropertyMetadata(null));
        public static readonly DependencyProperty ContentProperty = DependencyProperty.Register("Content", typeof(object), typeof(Flyout), new PropertyMetadata(null));
        /// <summary>
        /// The default is true, so a freshly loaded flyout slides in. The change callback runs only
        /// when the value actually changes, so the default alone never triggers it.
        /// </summary>
        public static readonly DependencyProperty IsActiveProperty = DependencyProperty.Register("IsActive", typeof(bool), typeof(Flyout), new PropertyMetadata(true, onIsActiveChanged));

        /// <summary>
        /// This value is read only when a slide starts, so changing it does not restart or redirect
        /// an animation.
        /// </summary>
        public static readonly DependencyProperty FlyoutDirectionProperty = DependencyProperty.Register("FlyoutDirection", typeof(FlyoutDirection), typeof(Flyout), new PropertyMetadata(FlyoutDirection.LeftToRight));

        static Flyout()
        {
            // Points the default style key at Flyout so the control picks up the theme style keyed
            // by its own type.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(Flyout), new FrameworkPropertyMetadata(typeof(Flyout)));
        }

        public DataTemplate ContentTemplate
        {
            get { return (DataTemplate)GetValue(ContentTemplateProperty); }
            set { SetValue(ContentTemplateProperty, value); }
        }
        public object Content
        {
            get { return GetValue(ContentProperty); }
            set { SetValue(ContentProperty, value); }
        }
        public bool IsActive
        {
            get { return (bool)GetValue(IsActiveProperty); }
            set { SetValue(IsActiveProperty, value); }
        }
        private static void onIsActiveChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // The property is registered on Flyout, so d is a Flyout or a subclass of it.
            var flyout = (d as Flyout);
            onIsActiveChanged(flyout, (bool)e.NewValue, (bool)e.OldValue);
        }
        private static void onIsActiveChanged(Flyout flyout, bool newValue, bool oldValue)
        {
            flyout.updateState(newValue);
        }

        public FlyoutDirection FlyoutDirection
        {
            get { return (FlyoutDirection)GetValue(FlyoutDirectionProperty); }
            set { SetValue(FlyoutDirectionProperty, value); }
        }

        public Flyout()
        {
            // Loaded runs the first slide because ActualWidth and ActualHeight stay at zero until
            // layout, and an earlier animation would move across no distance.
            this.Loaded += OnLoaded;
            this.TouchUp += OnTouchUp;
            // MouseUp bubbles, and neither handler checks the button or the source, so a release
            // anywhere inside the content also closes the flyout.
            this.MouseUp += OnMouseUp;
        }

        private void OnMouseUp(object sender, MouseButtonEventArgs e)
        {
            this.IsActive = false;
        }

        private void OnTouchUp(object sender, TouchEventArgs e)
        {
            this.IsActive = false;
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            this.updateState(this.IsActive);
        }
        /// <summary>
        /// Each call starts from a fixed edge, not from where a running slide has reached, so
        /// toggling mid-slide jumps first.
        /// </summary>
        private void updateState(bool isActive)
        {
            double start;
            double end;
            double speed;
            DoubleAnimation animation;
            TranslateTransform transform;
            switch (this.FlyoutDirection)
            {
                case FlyoutDirection.LeftToRight:
                    // With ActualWidth 300, opening moves X from -300 to 0 and closing moves it
                    // from 0 to -300, both over half a second. No easing is set here, so the
                    // motion is linear.
                    start = isActive ? (-this.ActualWidth) : 0;
                    end = isActive ? 0 : (-this.ActualWidth);
                    speed = 0.5;
                    animation = new DoubleAnimation(start, end, new Duration(TimeSpan.FromSeconds(speed)));
                    transform = new TranslateTransform();
                    // Replacing the transform discards any animation still running on the previous
                    // one.
                    this.RenderTransform = transform;
                    this.RenderTransformOrigin = new Point(0.5, 0.5);
                    transform.BeginAnimation(TranslateTransform.XProperty, animation);
                    break;
                case FlyoutDirection.TopToBottom:
                case FlyoutDirection.BottomToTop:
                    // A panel sliding down starts above, at minus its height; one sliding up starts
                    // below, at its height.
                    double edge = this.FlyoutDirection == FlyoutDirection.TopToBottom ? -this.ActualHeight : this.ActualHeight;
                    start = isActive ? edge : 0;
                    end = isActive ? 0 : edge;
                    // With TopToBottom and ActualHeight 200, opening moves Y from -200 to 0 in
                    // 0.35 s, and closing moves it from 0 to -200 in 0.15 s.
                    speed = isActive ? 0.35f : 0.15;
                    animation = new DoubleAnimation(start, end, new Duration(TimeSpan.FromSeconds(speed)));
                    // EaseInOut quintic easing starts and ends the vertical slide slowly, with
                    // most of the movement in the middle.
                    animation.EasingFunction = new QuinticEase() { EasingMode = EasingMode.EaseInOut };
                    transform = new TranslateTransform();
                    this.RenderTransform = transform;
                    this.RenderTransformOrigin = new Point(0.5, 0.5);
                    transform.BeginAnimation(TranslateTransform.YProperty, animation);
                    break;
            }
        }
    }
}
