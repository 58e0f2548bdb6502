/*
 * Shows a closing message whose trailing dot moves once a second, while its controller waits 750
 * ms after loading and then raises Shutdown. The controller clears CanShutdown on load. A
 * thread-pool task sets it back after the delay and raises the event from that same task, so
 * handlers run off the UI thread. The view and controller share no state; the ViewModelBinder
 * attribute ties the controller to the page.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Threading;
using ObveVan.DALROTO.ObjectModel;
using ObveVan.DALROTO.Framework.Wpf;
using ObveVan.DALROTO.Objects;
using System.Threading.Tasks;
using System.Threading;
using System.Windows.Media.Animation;
using Unity;

namespace ObveVan.DALROTO.Views.AppShutdown
{
    public interface IAppShutDownViewController : IViewController 
    {        
        /// <summary>
        /// False from OnLoaded until the 750 ms delay ends, then true just before Shutdown is
        /// raised.
        /// </summary>
        bool CanShutdown { get; set; }

        
        event EventHandler Shutdown;
    }

    [ViewModelBinder(View = typeof(AppShutDownView))]
    public class AppShutDownViewController : ViewController, IAppShutDownViewController
    {
        public AppShutDownViewController(IUnityContainer container) : base(container) { }

        public event EventHandler Shutdown;

        public bool CanShutdown { get; set; }

        public override void OnLoaded()
        {
            base.OnLoaded();

            // wait some time before shutting down
            CanShutdown = false;
            // The lambda runs on a thread-pool thread, so Shutdown handlers are called there and
            // must go through the dispatcher before touching UI.
            Task.Factory.StartNew( () => {

                Thread.Sleep(750);

                CanShutdown = true;
                OnShutdown();            
            
            });

        }        

        private void OnShutdown()
        {
            // With no subscribers the delay still elapses and CanShutdown still becomes true; only
            // the event is skipped.
            if (Shutdown != null)
            {
                Shutdown(this,EventArgs.Empty);
            }
        }        
    }

    /// <summary>
    /// Interaction logic for AppShutDownView
    /// </summary>
    public partial class AppShutDownView : Page
    {
        private string shutdown = "Closing DALROTO II System Manager";
        private int dots = 1;

        public AppShutDownView()
        {
            InitializeComponent();
        }

        private void Page_Loaded(object sender, RoutedEventArgs e)
        {            
            DispatcherTimer disTimer = new DispatcherTimer();
            disTimer.Tick += new EventHandler(DisTimer_Tick);
            disTimer.Interval = new TimeSpan(0, 0, 1);
            disTimer.Start();
        }

        private void DisTimer_Tick(object sender, EventArgs e)
        {
            // Because dots starts at 1, the ticks produce 2, 3, 0, 1 and then repeat, so the first
            // tick shows the dot in the middle position.
            dots = (dots + 1) % 4;
            switch (dots)
            {
                case 0:
                    messageBlock.Text = shutdown + "   ";
                    break;
                case 1:
                    messageBlock.Text = shutdown + ".  ";
                    break;
                case 2:
                    messageBlock.Text = shutdown + " . ";
                    break;
                case 3:
                    messageBlock.Text = shutdown + "  .";
                    break;
                default:
                    break;
            }
        }
    }
}
