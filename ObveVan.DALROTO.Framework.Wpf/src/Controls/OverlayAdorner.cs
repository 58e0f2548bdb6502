/*
 * Shows an element of type TOverlay over another element through the adorner layer and removes it
 * on Dispose, so a caller can tie the overlay's lifetime to a using block. Overlay reads a
 * FrameworkElement from the target's Tag into a static field. The private constructor takes that
 * element from the field and disables it while the overlay is shown. Dispose first disposes any
 * IDisposable visuals inside the adorner, then removes the adorner from the layer and re-enables
 * that element.
 */
using System;
using System.Collections.Generic;
using System.Windows.Media;
using System.Windows;
using System.Windows.Documents;

namespace ObveVan.DALROTO.Framework.Wpf.Controls
{
    public class OverlayAdorner<TOverlay> : Adorner, IDisposable
        where TOverlay : UIElement, new()
    {
        private UIElement _adorningElement;
        private AdornerLayer _layer;
        /// <summary>
        /// Carries the element from Overlay to the constructor; being static, it is shared by every
        /// overlay of the same TOverlay.
        /// </summary>
        private static FrameworkElement _Button_CloseApplication = null;
        private FrameworkElement _disabledElement;

        /// <summary>
        /// When used in a using() block, overlays the given UIElement with a visual
        /// element of the specific type. This object can contain controls and any other
        /// visual content.
        /// </summary>
        /// <param name="elementToAdorn"></param>
        /// <returns></returns>
        public static IDisposable Overlay(UIElement elementToAdorn, TOverlay adorningElement)
        {
            // The target is expected to be a FrameworkElement whose Tag holds a FrameworkElement,
            // since the constructor disables that element.
            _Button_CloseApplication = (elementToAdorn as FrameworkElement).Tag as FrameworkElement;

            // When VisualHelpers.GetChildOfType returns an AdornerDecorator, that decorator's
            // Child is adorned instead of the given element.
            if (VisualHelpers.GetChildOfType<AdornerDecorator>(elementToAdorn) != null)
            {
                elementToAdorn = VisualHelpers.GetChildOfType<AdornerDecorator>(elementToAdorn).Child;
            }

            var adorner = new OverlayAdorner<TOverlay>(elementToAdorn, adorningElement);
            adorner._layer = AdornerLayer.GetAdornerLayer(elementToAdorn);
            adorner._layer.Add(adorner);
            return adorner;
        }

        private OverlayAdorner(UIElement elementToAdorn, UIElement adorningElement)
            : base(elementToAdorn)
        {
            _adorningElement = adorningElement;
            if (adorningElement != null)
            {
                AddVisualChild(adorningElement);
            }

            Focusable = true;
            _disabledElement = _Button_CloseApplication;
            _disabledElement.IsEnabled = false;
        }

        /// <summary>
        /// The overlay is the adorner's only visual child, so the count is 0 or 1 and
        /// GetVisualChild serves index 0.
        /// </summary>
        protected override int VisualChildrenCount
        {
            get { return _adorningElement == null ? 0 : 1; }
        }

        /// <summary>
        /// The overlay is measured without limits, but the adorner reports the adorned element's
        /// rendered size, so it covers exactly that element.
        /// </summary>
        protected override Size MeasureOverride(Size constraint)
        {
            if (_adorningElement != null)
                _adorningElement.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
            return AdornedElement.RenderSize;
        }

        protected override Size ArrangeOverride(Size finalSize)
        {
            if (_adorningElement != null)
            {
                var point = new Point(0, 0);
                // The overlay is arranged at the origin with the size the adorner measured, which
                // stretches it over the adorned element.
                _adorningElement.Arrange(new Rect(point, DesiredSize));
            }
            return finalSize;
        }

        protected override Visual GetVisualChild(int index)
        {
            if (index == 0 && _adorningElement != null)
                return _adorningElement;
            else
                return base.GetVisualChild(index);
        }

        public void Dispose()
        {
            DisposeChildren(this);
            _layer.Remove(this);
            _disabledElement.IsEnabled = true;
        }

        /// <summary>
        /// Walks the visual tree depth first and disposes each IDisposable descendant after its own
        /// children; because the walk starts at the adorner, the overlay itself is included.
        /// </summary>
        private void DisposeChildren(DependencyObject parent)
        {
            var count = VisualTreeHelper.GetChildrenCount(parent);
            for (int i = 0; i <= count - 1; i++)
            {
                var canvasChild = (Visual)VisualTreeHelper.GetChild(parent, i);
                var numchild = VisualTreeHelper.GetChildrenCount(canvasChild);
                if (numchild > 0)
                {
                    DisposeChildren(canvasChild);
                }
                if (canvasChild is IDisposable)
                    (canvasChild as IDisposable).Dispose();
            }
        }
    }
}
