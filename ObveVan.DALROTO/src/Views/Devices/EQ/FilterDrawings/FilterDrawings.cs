/*
 * Defines low pass, low shelf and parametric EQ drawings, each passing its filter kind and a color
 * to the FilterDrawing base and exposing the filter's settings as dependency properties. Most
 * properties follow one pattern. When AllowUpdate is true the setter goes through SetValue;
 * otherwise it writes the base's filter object directly and calls RefreshMe. Each change callback
 * copies the new value into the filter and redraws. Gain is rounded to one decimal and clamped to
 * the filter's GainMin and GainMax, so the limits need setting before Gain.
 */
using System;
using System.Xml.Serialization;

using System.Windows;
using System.Windows.Media;


using ObveVan.DALROTO.Views.Devices;

namespace ObveVan.DALROTO.Views.Devices.EQ.FilterDrawings
{
	/// <summary>
	/// Low pass drawing. Slope is stored as the filter's Order, and Type as the filter's string
	/// type.
	/// </summary>
	public class LowPassDrawing : FilterDrawing
	{
		public LowPassDrawing() : base( FilterType.LowPass, Colors.LimeGreen ) { }

		/// <summary>
		/// WPF calls this only when the property value changes. The comparison with the filter also
		/// skips the redraw when the filter already holds f, for example after the setter's direct
		/// path wrote it.
		/// </summary>
		static void OnCenterFrequencyValueChanged( DependencyObject obj, DependencyPropertyChangedEventArgs args )
		{
			LowPassDrawing fd = ( LowPassDrawing ) obj;
			int f = ( int ) args.NewValue;
			if ( (( Filters.LowPass ) fd.filter).CenterFrequency != f )
			{
				(( Filters.LowPass ) fd.filter).CenterFrequency = f;
				fd.RefreshMe();
			}
		}
		/// <summary>
		/// With AllowUpdate false the dependency property is left untouched, so the getter can
		/// return an older value than the filter and drawing already use.
		/// </summary>
		public override int CenterFrequency
		{
			get { return ( int ) GetValue( LowPassCenterFrequencyProperty ); }
			set
			{
				if ( AllowUpdate ) SetValue( LowPassCenterFrequencyProperty, value );
				else
				{
					(( Filters.LowPass ) filter).CenterFrequency = value;
					RefreshMe();
				}
			}
		}
		/// <summary>
		/// No default is given, so the frequency starts at 0. The same property name is registered
		/// again in the sibling classes, which WPF allows because each registration has its own
		/// owner type.
		/// </summary>
		public static readonly DependencyProperty LowPassCenterFrequencyProperty = DependencyProperty.Register( "CenterFrequency", typeof( int ), typeof( LowPassDrawing ), new PropertyMetadata( new PropertyChangedCallback( OnCenterFrequencyValueChanged ) ) );

		static void OnBypassValueChanged( DependencyObject obj, DependencyPropertyChangedEventArgs args )
		{
			LowPassDrawing fd = ( LowPassDrawing ) obj;
			bool b = ( bool ) args.NewValue;
			if ( (( Filters.LowPass ) fd.filter).Bypass != b )
			{
				(( Filters.LowPass ) fd.filter).Bypass = b;
				fd.RefreshMe();
			}
		}
		/// <summary>
		/// When the value differs, SetValue runs the callback first, which updates the filter and
		/// redraws. The following assignment keeps the filter in step even when the value is
		/// unchanged, but then nothing is redrawn.
		/// </summary>
		public override bool Bypass
		{
			get { return ( bool ) GetValue( LowPassBypassProperty ); }
			set
			{
				SetValue( LowPassBypassProperty, value );
				(( Filters.LowPass ) filter).Bypass = value;
			}
		}
		public static readonly DependencyProperty LowPassBypassProperty = DependencyProperty.Register( "Bypass", typeof( bool ), typeof( LowPassDrawing ), new PropertyMetadata( new PropertyChangedCallback( OnBypassValueChanged ) ) );

		static void OnSlopeValueChanged( DependencyObject obj, DependencyPropertyChangedEventArgs args )
		{
			LowPassDrawing fd = ( LowPassDrawing ) obj;
			int i = ( int ) args.NewValue;
			if ( (( Filters.LowPass ) fd.filter).Order != i )
			{
				(( Filters.LowPass ) fd.filter).Order = i;
				fd.RefreshMe();
			}
		}
		/// <summary>
		/// Slope has no AllowUpdate path and no redraw of its own. A redraw comes only from the
		/// callback, when the value actually changes.
		/// </summary>
		public int Slope
		{
			get { return ( int ) GetValue( LowPassSlopeProperty ); }
			set
			{
				SetValue( LowPassSlopeProperty, value );
				(( Filters.LowPass ) filter).Order = value;
			}
		}
		public static readonly DependencyProperty LowPassSlopeProperty = DependencyProperty.Register( "Slope", typeof( int ), typeof( LowPassDrawing ), new PropertyMetadata( new PropertyChangedCallback( OnSlopeValueChanged ) ) );

		static void OnTypeValueChanged( DependencyObject obj, DependencyPropertyChangedEventArgs args )
		{
			LowPassDrawing fd = ( LowPassDrawing ) obj;
			string t = ( string ) args.NewValue;
			// String inequality compares text, so assigning an equal but separate string does not
			// redraw. Type starts as null, the default for string.
			if ( (( Filters.LowPass ) fd.filter).Type != t )
			{
				(( Filters.LowPass ) fd.filter).Type = t;
				fd.RefreshMe();
			}
		}
		public string Type
		{
			get { return ( string ) GetValue( LowPassTypeProperty ); }
			set
			{
				SetValue( LowPassTypeProperty, value );
				(( Filters.LowPass ) filter).Type = value;
			}
		}
		public static readonly DependencyProperty LowPassTypeProperty = DependencyProperty.Register( "Type", typeof( string ), typeof( LowPassDrawing ), new PropertyMetadata( new PropertyChangedCallback( OnTypeValueChanged ) ) );
	}

	/// <summary>
	/// Low shelf drawing with a bounded gain. GainMinimum and GainMaximum form the clamp range used
	/// by Gain.
	/// </summary>
	public class LowShelfDrawing : FilterDrawing
	{
		public LowShelfDrawing() : base( FilterType.LowShelf, Colors.RoyalBlue ) { }

		/// <summary>
		/// Unlike the value callbacks, this one always writes and redraws without an equality
		/// check. It does not clamp the current Gain to the new minimum again.
		/// </summary>
		static void OnGainMinValueChanged( DependencyObject obj, DependencyPropertyChangedEventArgs args )
		{
			LowShelfDrawing fd = ( LowShelfDrawing ) obj;
			(( Filters.LowShelf ) fd.filter).GainMin = ( double ) args.NewValue;
			fd.RefreshMe();
		}
		public double GainMinimum
		{
			get { return ( double ) GetValue( LowShelfGainMinProperty ); }
			set
			{
				// Through the dependency property the limit is rounded to one decimal, so -12.04
				// becomes -12.0. The direct path stores it unrounded.
				if ( AllowUpdate ) SetValue( LowShelfGainMinProperty, Math.Round( value, 1 ) );
				else
				{
					(( Filters.LowShelf ) filter).GainMin = value;
					RefreshMe();
				}
			}
		}
		public static readonly DependencyProperty LowShelfGainMinProperty = DependencyProperty.Register( "GainMinimum", typeof( double ), typeof( LowShelfDrawing ), new PropertyMetadata( new PropertyChangedCallback( OnGainMinValueChanged ) ) );

		static void OnGainMaxValueChanged( DependencyObject obj, DependencyPropertyChangedEventArgs args )
		{
			LowShelfDrawing fd = ( LowShelfDrawing ) obj;
			(( Filters.LowShelf ) fd.filter).GainMax = ( double ) args.NewValue;
			fd.RefreshMe();
		}
		public double GainMaximum
		{
			get { return ( double ) GetValue( LowShelfGainMaxProperty ); }
			set
			{
				if ( AllowUpdate ) SetValue( LowShelfGainMaxProperty, Math.Round( value, 1 ) );
				else
				{
					(( Filters.LowShelf ) filter).GainMax = value;
					RefreshMe();
				}
			}
		}
		public static readonly DependencyProperty LowShelfGainMaxProperty = DependencyProperty.Register( "GainMaximum", typeof( double ), typeof( LowShelfDrawing ), new PropertyMetadata( new PropertyChangedCallback( OnGainMaxValueChanged ) ) );

		static void OnGainValueChanged( DependencyObject obj, DependencyPropertyChangedEventArgs args )
		{
			LowShelfDrawing fd = ( LowShelfDrawing ) obj;
			// Values set through bindings skip the CLR setter, so rounding and clamping are
			// repeated here. With limits -12 and 12, 15.27 rounds to 15.3 and is clamped to 12
			// before reaching the filter.
			double d = Math.Round( ( double ) args.NewValue, 1 );
			if ( d < (( Filters.LowShelf ) fd.filter).GainMin ) d = (( Filters.LowShelf ) fd.filter).GainMin;
			if ( d > (( Filters.LowShelf ) fd.filter).GainMax ) d = (( Filters.LowShelf ) fd.filter).GainMax;
			// Only the filter receives the clamped value; the dependency property keeps what was
			// set, 15.3 in that example.
			if ( (( Filters.LowShelf ) fd.filter).Gain != d )
			{
				(( Filters.LowShelf ) fd.filter).Gain = d;
				fd.RefreshMe();
			}
		}
		public double Gain
		{
			get { return ( double ) GetValue( LowShelfGainProperty ); }
			set
			{
				// Clamps to the filter's current limits first, then the AllowUpdate path rounds.
				// With limits -12 and 12, 20 becomes 12 and 3.46 becomes 3.5. The direct path
				// would keep 3.46.
				if ( value < (( Filters.LowShelf ) filter).GainMin ) value = (( Filters.LowShelf ) filter).GainMin;
				if ( value > (( Filters.LowShelf ) filter).GainMax ) value = (( Filters.LowShelf ) filter).GainMax;
				if ( AllowUpdate ) SetValue( LowShelfGainProperty, Math.Round( value, 1 ) );
				else
				{
					(( Filters.LowShelf ) filter).Gain = value;
					RefreshMe();
				}
			}
		}
		public static readonly DependencyProperty LowShelfGainProperty = DependencyProperty.Register( "Gain", typeof( double ), typeof( LowShelfDrawing ), new PropertyMetadata( new PropertyChangedCallback( OnGainValueChanged ) ) );

		static void OnCenterFrequencyValueChanged( DependencyObject obj, DependencyPropertyChangedEventArgs args )
		{
			LowShelfDrawing fd = ( LowShelfDrawing ) obj;
			int f = ( int ) args.NewValue;
			if ( (( Filters.LowShelf ) fd.filter).CenterFrequency != f )
			{
				(( Filters.LowShelf ) fd.filter).CenterFrequency = f;
				fd.RefreshMe();
			}
		}
		/// <summary>
		/// Same two paths as the low pass frequency, with no range check on the value.
		/// </summary>
		public override int CenterFrequency
		{
			get { return ( int ) GetValue( LowShelfCenterFrequencyProperty ); }
			set
			{
				if ( AllowUpdate ) SetValue( LowShelfCenterFrequencyProperty, value );
				else
				{
					(( Filters.LowShelf ) filter).CenterFrequency = value;
					RefreshMe();
				}
			}
		}
		public static readonly DependencyProperty LowShelfCenterFrequencyProperty = DependencyProperty.Register( "CenterFrequency", typeof( int ), typeof( LowShelfDrawing ), new PropertyMetadata( new PropertyChangedCallback( OnCenterFrequencyValueChanged ) ) );

		static void OnBypassValueChanged( DependencyObject obj, DependencyPropertyChangedEventArgs args )
		{
			LowShelfDrawing fd = ( LowShelfDrawing ) obj;
			bool b = ( bool ) args.NewValue;
			if ( (( Filters.LowShelf ) fd.filter).Bypass != b )
			{
				(( Filters.LowShelf ) fd.filter).Bypass = b;
				fd.RefreshMe();
			}
		}
		/// <summary>
		/// Same order as the low pass Bypass: the callback redraws only when the value changes, and
		/// the filter is assigned again afterwards either way.
		/// </summary>
		public override bool Bypass
		{
			get { return ( bool ) GetValue( LowShelfBypassProperty ); }
			set
			{
				SetValue( LowShelfBypassProperty, value );
				(( Filters.LowShelf ) filter).Bypass = value;
			}
		}
		public static readonly DependencyProperty LowShelfBypassProperty = DependencyProperty.Register( "Bypass", typeof( bool ), typeof( LowShelfDrawing ), new PropertyMetadata( new PropertyChangedCallback( OnBypassValueChanged ) ) );
	}

	/// <summary>
	/// Parametric EQ drawing. Its gain handling matches the low shelf, and it adds Bandwidth with a
	/// maximum. The second constructor lets a caller choose the color instead of blue.
	/// </summary>
	public class ParametricEQDrawing : FilterDrawing
	{
		public ParametricEQDrawing() : base( FilterType.ParametricEQ, Colors.Blue ) { }
		public ParametricEQDrawing( Color color ) : base( FilterType.ParametricEQ, color ) { }

		static void OnGainMinValueChanged( DependencyObject obj, DependencyPropertyChangedEventArgs args )
		{
			ParametricEQDrawing fd = ( ParametricEQDrawing ) obj;
			(( Filters.ParametricEQ ) fd.filter).GainMin = ( double ) args.NewValue;
			fd.RefreshMe();
		}
		public double GainMinimum
		{
			get { return ( double ) GetValue( ParametricEQGainMinProperty ); }
			set
			{
				if ( AllowUpdate ) SetValue( ParametricEQGainMinProperty, Math.Round( value, 1 ) );
				else
				{
					(( Filters.ParametricEQ ) filter).GainMin = value;
					RefreshMe();
				}
			}
		}
		public static readonly DependencyProperty ParametricEQGainMinProperty = DependencyProperty.Register( "GainMinimum", typeof( double ), typeof( ParametricEQDrawing ), new PropertyMetadata( new PropertyChangedCallback( OnGainMinValueChanged ) ) );

		static void OnGainMaxValueChanged( DependencyObject obj, DependencyPropertyChangedEventArgs args )
		{
			ParametricEQDrawing fd = ( ParametricEQDrawing ) obj;
			(( Filters.ParametricEQ ) fd.filter).GainMax = ( double ) args.NewValue;
			fd.RefreshMe();
		}
		public double GainMaximum
		{
			get { return ( double ) GetValue( ParametricEQGainMaxProperty ); }
			set
			{
				if ( AllowUpdate ) SetValue( ParametricEQGainMaxProperty, Math.Round( value, 1 ) );
				else
				{
					(( Filters.ParametricEQ ) filter).GainMax = value;
					RefreshMe();
				}
			}
		}
		public static readonly DependencyProperty ParametricEQGainMaxProperty = DependencyProperty.Register( "GainMaximum", typeof( double ), typeof( ParametricEQDrawing ), new PropertyMetadata( new PropertyChangedCallback( OnGainMaxValueChanged ) ) );

		static void OnGainValueChanged( DependencyObject obj, DependencyPropertyChangedEventArgs args )
		{
			ParametricEQDrawing fd = ( ParametricEQDrawing ) obj;
			// Same rounding then clamping as the low shelf callback, so values arriving through
			// bindings also stay within GainMin and GainMax in the filter.
			double d = Math.Round( ( double ) args.NewValue, 1 );
			if ( d < (( Filters.ParametricEQ ) fd.filter).GainMin ) d = (( Filters.ParametricEQ ) fd.filter).GainMin;
			if ( d > (( Filters.ParametricEQ ) fd.filter).GainMax ) d = (( Filters.ParametricEQ ) fd.filter).GainMax;
			if ( (( Filters.ParametricEQ ) fd.filter).Gain != d )
			{
				(( Filters.ParametricEQ ) fd.filter).Gain = d;
				fd.RefreshMe();
			}
		}
		public double Gain
		{
			get { return ( double ) GetValue( ParametricEQGainProperty ); }
			set
			{
				// Clamps before rounding, like the low shelf Gain. Limits changed later are not
				// applied to a gain that is already set.
				if ( value < (( Filters.ParametricEQ ) filter).GainMin ) value = (( Filters.ParametricEQ ) filter).GainMin;
				if ( value > (( Filters.ParametricEQ ) filter).GainMax ) value = (( Filters.ParametricEQ ) filter).GainMax;
				if ( AllowUpdate ) SetValue( ParametricEQGainProperty, Math.Round( value, 1 ) );
				else
				{
					(( Filters.ParametricEQ ) filter).Gain = value;
					RefreshMe();
				}
			}
		}
		public static readonly DependencyProperty ParametricEQGainProperty = DependencyProperty.Register( "Gain", typeof( double ), typeof( ParametricEQDrawing ), new PropertyMetadata( new PropertyChangedCallback( OnGainValueChanged ) ) );

		static void OnCenterFrequencyValueChanged( DependencyObject obj, DependencyPropertyChangedEventArgs args )
		{
			ParametricEQDrawing fd = ( ParametricEQDrawing ) obj;
			int f = ( int ) args.NewValue;
			if ( (( Filters.ParametricEQ ) fd.filter).CenterFrequency != f )
			{
				(( Filters.ParametricEQ ) fd.filter).CenterFrequency = f;
				fd.RefreshMe();
			}
		}
		public override int CenterFrequency
		{
			get { return ( int ) GetValue( ParametricEQCenterFrequencyProperty ); }
			set
			{
				if ( AllowUpdate ) SetValue( ParametricEQCenterFrequencyProperty, value );
				else
				{
					(( Filters.ParametricEQ ) filter).CenterFrequency = value;
					RefreshMe();
				}
			}
		}
		public static readonly DependencyProperty ParametricEQCenterFrequencyProperty = DependencyProperty.Register( "CenterFrequency", typeof( int ), typeof( ParametricEQDrawing ), new PropertyMetadata( new PropertyChangedCallback( OnCenterFrequencyValueChanged ) ) );

		static void OnBypassValueChanged( DependencyObject obj, DependencyPropertyChangedEventArgs args )
		{
			ParametricEQDrawing fd = ( ParametricEQDrawing ) obj;
			bool b = ( bool ) args.NewValue;
			if ( (( Filters.ParametricEQ ) fd.filter).Bypass != b )
			{
				(( Filters.ParametricEQ ) fd.filter).Bypass = b;
				fd.RefreshMe();
			}
		}
		public override bool Bypass
		{
			get { return ( bool ) GetValue( ParametricEQBypassProperty ); }
			set
			{
				SetValue( ParametricEQBypassProperty, value );
				(( Filters.ParametricEQ ) filter).Bypass = value;
			}
		}
		public static readonly DependencyProperty ParametricEQBypassProperty = DependencyProperty.Register( "Bypass", typeof( bool ), typeof( ParametricEQDrawing ), new PropertyMetadata( new PropertyChangedCallback( OnBypassValueChanged ) ) );

		/// <summary>
		/// Like the gain limits, the new maximum is written and redrawn every time. The current
		/// Bandwidth is not checked against it.
		/// </summary>
		static void OnBandwidthMaxValueChanged( DependencyObject obj, DependencyPropertyChangedEventArgs args )
		{
			ParametricEQDrawing fd = ( ParametricEQDrawing ) obj;
			(( Filters.ParametricEQ ) fd.filter).BandwidthMax = ( double ) args.NewValue;
			fd.RefreshMe();
		}
		public double BandwidthMaximum
		{
			get { return ( double ) GetValue( ParametricEQBandwidthMaxProperty ); }
			set
			{
				if ( AllowUpdate ) SetValue( ParametricEQBandwidthMaxProperty, Math.Round( value, 1 ) );
				else
				{
					(( Filters.ParametricEQ ) filter).BandwidthMax = value;
					RefreshMe();
				}
			}
		}
		public static readonly DependencyProperty ParametricEQBandwidthMaxProperty = DependencyProperty.Register( "BandwidthMaximum", typeof( double ), typeof( ParametricEQDrawing ), new PropertyMetadata( new PropertyChangedCallback( OnBandwidthMaxValueChanged ) ) );

		/// <summary>
		/// Bandwidth is neither rounded nor clamped here. A value set by a binding reaches the
		/// filter exactly as given.
		/// </summary>
		static void OnBandwidthValueChanged( DependencyObject obj, DependencyPropertyChangedEventArgs args )
		{
			ParametricEQDrawing fd = ( ParametricEQDrawing ) obj;
			double d = ( double ) args.NewValue;
			if ( (( Filters.ParametricEQ ) fd.filter).Bandwidth != d )
			{
				(( Filters.ParametricEQ ) fd.filter).Bandwidth = d;
				fd.RefreshMe();
			}
		}
		public double Bandwidth
		{
			get { return ( double ) GetValue( ParametricEQBandwidthProperty ); }
			set
			{
				// Rounded to one decimal on the dependency-property path only, so 1.44 becomes
				// 1.4. BandwidthMaximum is not applied on either path.
				if ( AllowUpdate ) SetValue( ParametricEQBandwidthProperty, Math.Round( value, 1 ) );
				else
				{
					(( Filters.ParametricEQ ) filter).Bandwidth = value;
					RefreshMe();
				}
			}
		}
		public static readonly DependencyProperty ParametricEQBandwidthProperty = DependencyProperty.Register( "Bandwidth", typeof( double ), typeof( ParametricEQDrawing ), new PropertyMetadata( new PropertyChangedCallback( OnBandwidthValueChanged ) ) );
	}
}
