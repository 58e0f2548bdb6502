/*
 * Shows one numbered column row with up and down buttons and a wink toggle. The constructor points
 * two named child elements at per-column device attribute names and binds Position two-way to the
 * position element's Value. Up and down clicks are raised again as bubbling routed events for an
 * enclosing list to handle. A wink click reads the device behind DataContext and either sends an
 * LED message or flips the stored attribute.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Shapes;
using System.Windows.Threading;


using ObveVan.DALROTO.ObjectsViewModel;

using ObveVan.DALROTO.Objects;
using ObveVan.DALROTO.Framework;
namespace ObveVan.DALROTO.Views.Devices.Beam
{
	/// <summary>
	/// Interaction logic for ColumnOrderItem.xaml
	/// </summary>
	public partial class ColumnOrderItem : UserControl
	{
		/// <summary>
		/// ColumnNum sets the attribute names: 3 gives "Column Position 3" and "Wink LED Unit 3",
		/// and the row label shows "3".
		/// </summary>
		public ColumnOrderItem(UInt32 ColumnNum)
		{
			InitializeComponent();
			ColumnPosition.DeviceAttributeName = "Column Position " + ColumnNum.ToString();
			WinkState.DeviceAttributeName = "Wink LED Unit " + ColumnNum.ToString();
			ColumnNumText.Text = ColumnNum.ToString();
			// TwoWay means a Position written by a parent flows back into ColumnPosition.Value,
			// and changes there update Position.
			this.SetBinding( PositionProperty, new System.Windows.Data.Binding { Source = ColumnPosition, Path = new PropertyPath( "Value" ), Mode = BindingMode.TwoWay } );

		}
		/// <summary>
		/// Defaults to -1. The change callback is empty, so Position only mirrors the binding.
		/// </summary>
		public static readonly DependencyProperty PositionProperty = DependencyProperty.Register("Position", typeof(int), typeof(ColumnOrderItem), new PropertyMetadata(-1, new PropertyChangedCallback(OnPositionChanged)));
		static void OnPositionChanged( DependencyObject obj, DependencyPropertyChangedEventArgs args )
		{
		}
		/// <summary>
		/// Bubbling lets a parent attach one handler for the UpClicked or DownClicked events of
		/// every row.
		/// </summary>
		public static readonly RoutedEvent UpClickedEvent = EventManager.RegisterRoutedEvent("UpClicked", RoutingStrategy.Bubble, typeof(RoutedEvent), typeof(ColumnOrderItem));
		public static readonly RoutedEvent DownClickedEvent = EventManager.RegisterRoutedEvent("DownClicked", RoutingStrategy.Bubble, typeof(RoutedEvent), typeof(ColumnOrderItem));

		public Int32 Position
		{
			get { return (Int32)GetValue(PositionProperty); }
			set { SetValue(PositionProperty, value); }
		}
		// Provide CLR accessors for the event
		public event RoutedEventHandler UpClicked
		{
			add { AddHandler( UpClickedEvent, value ); }
			remove { RemoveHandler( UpClickedEvent, value ); }
		}
		// Provide CLR accessors for the event
		public event RoutedEventHandler DownClicked
		{
			add { AddHandler( DownClickedEvent, value ); }
			remove { RemoveHandler( DownClickedEvent, value ); }
		}

		private void winkToggleButton_Click( object sender, RoutedEventArgs e )
		{
			if( this.DataContext != null )
			{
				// Expects DataContext to be a RegistryObject, and acts only when its Data is a
				// device configuration.
				if( ( this.DataContext as ObveVan.DALROTO.Objects.RegistryObject ).Data is ObveVan.DALROTO.Objects.Device.Configuration )
				{
					ObveVan.DALROTO.Objects.Device device = ( ( this.DataContext as ObveVan.DALROTO.Objects.RegistryObject ).Data as ObveVan.DALROTO.Objects.Device.Configuration ).Device;

					// is the LED on?
					bool isLedOn = Convert.ToBoolean( device.Attributes[ WinkState.DeviceAttributeName ].Value );

					// we need to send the message to toggle it
					string msg = "LED." + ( isLedOn ? "Off" : "On" );

					if( device.IsCobraNet )
					{
						// lock on the platform so that we don't clash with the current refresh properties "GetPropertyValue ( each object )"
						lock( device.Attributes[ "Column Index" ].RegistryObject )
						{
							// The wink name splits on spaces into four words, so pn[3] is the
							// column number. "Wink LED Unit 3" becomes "03" through D2.
							string[] pn = WinkState.DeviceAttributeName.Split( " ".ToCharArray(), StringSplitOptions.RemoveEmptyEntries );
							device.Attributes[ "Column Index" ].Value = System.Int32.Parse( pn[ 3 ] ).ToString( "D2" );
							device.SendMessage( msg, Device.Message.FormatType.none );
						}
					}
					else
					{
						// Without CobraNet no message is sent here. The toggled value, "True" or
						// "False", is written into the attribute's observable Value.
						device.Attributes[ WinkState.DeviceAttributeName ].RegistryObject.ObservableProperties[ "Value" ].Value = ( !isLedOn ).ToString();
					}
				}
			}
		}
		private void UpButton_Click( object sender, RoutedEventArgs e )
		{
			RaiseEvent( new RoutedEventArgs( ColumnOrderItem.UpClickedEvent ) );
		}

		private void DownButton_Click( object sender, RoutedEventArgs e )
		{
			RaiseEvent( new RoutedEventArgs( ColumnOrderItem.DownClickedEvent ) );
		}

	}
}
