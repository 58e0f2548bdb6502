/*
 * A wrap panel that, in horizontal orientation, measures every child with unlimited space and
 * records the widest child width in the read-only WidestChild property. It then measures the base
 * layout at no less than that widest width, so no child is squeezed below its natural width.
 * Vertical orientation uses plain WrapPanel measuring.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace ObveVan.DALROTO.Views.ControlCenter.DeviceRack
{
    /// <summary>
    /// A wrap panel that extends to maximum child width when in horizontal orientation
    /// </summary>
    public class RackWrapPanel : WrapPanel
    {
        /// <summary>
        /// The key stays private so that only the panel can set the value; other code reads or
        /// binds through WidestChildProperty.
        /// </summary>
        private static readonly DependencyPropertyKey WidestChildPropertyKey = DependencyProperty.RegisterReadOnly("WidestChild",
                typeof(double), typeof(RackWrapPanel),
                new FrameworkPropertyMetadata(0.0d));
        public static readonly DependencyProperty WidestChildProperty = WidestChildPropertyKey.DependencyProperty;

        public RackWrapPanel()
        { }
        public Double WidestChild
        {
            get { return (Double)GetValue(WidestChildProperty); }
            protected set
            {
                // Skipping SetValue when the value is unchanged avoids raising a property-change
                // notification on every measure pass.
                if (WidestChild != value)
                {
                    SetValue(WidestChildPropertyKey, value);
                }
            }
        }

        protected override Size MeasureOverride(Size constraint)
        {
            if (Orientation == Orientation.Horizontal)
            {
                // Measure children assuming they are horizontal
                double measuredWidth = constraint.Width;
                double maxWidth = 0;

                foreach (UIElement childElement in Children)
                {
                    childElement.Measure(new Size(Double.PositiveInfinity, Double.PositiveInfinity));
                    // measuredWidth starts at the constraint width. With a constraint of 300 and
                    // children of 120 and 450, both widths end at 450. With children of 120 and
                    // 200, measuredWidth stays 300 while maxWidth is 200.
                    measuredWidth = Math.Max(childElement.DesiredSize.Width, measuredWidth);
                    maxWidth = Math.Max(childElement.DesiredSize.Width, maxWidth);
                } // for each

                if (WidestChild != maxWidth)
                {
                    WidestChild = maxWidth;
                }

                // The base WrapPanel measures the children again against the possibly widened
                // width.
                return base.MeasureOverride(new Size(measuredWidth, constraint.Height));
            }
            else
            {
                return base.MeasureOverride(constraint);
            }
        }

        protected override Size ArrangeOverride(Size arrangeSize)
        {
            return base.ArrangeOverride(arrangeSize);
        }
    }
}
