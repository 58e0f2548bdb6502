/*
 * An Expander with its own theme style. After the base expand or collapse handling, it moves to
 * the visual state Expanded or Collapsed with transitions, so its template can animate the change
 * through states of those names.
 */
using System.Windows.Controls;
using System.Windows;

namespace ObveVan.DALROTO.Framework.Wpf.Controls
{
    public class ExpanderEx : Expander
    {
        static ExpanderEx()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(ExpanderEx), new FrameworkPropertyMetadata(typeof(ExpanderEx)));
        }

        protected override void OnExpanded()
        {
            base.OnExpanded();
            VisualStateManager.GoToState(this, "Expanded", true);
          
        }

        protected override void OnCollapsed()
        {
            base.OnCollapsed();
            VisualStateManager.GoToState(this, "Collapsed", true);

        }
    }
}
