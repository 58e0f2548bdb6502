/*
 * Code-behind for the main window, which sizes itself to the primary screen minus the taskbar and
 * publishes its close button and owned windows through static properties. It switches between
 * maximized and normal states while keeping minimize available, and moves focus out of a text box
 * when the window is clicked. It also handles the Exit, About, ReadMe and User Manual menu items;
 * Exit closes the window, which App handles in its Closing handler.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interactivity;
using ObveVan.DALROTO.Views.ControlCenter;
using System.Diagnostics;
using ObveVan.DALROTO.Framework;
using ObveVan.DALROTO.Objects;
using Microsoft.Win32;
using ObveVan.DALROTO;
using ObveVan.DALROTO.Views.ControlCenter.Views;
using System.Windows.Controls.Primitives;
using Microsoft.Shell;
using ObveVan.DALROTO.Themes;
using ObveVan.DALROTO.ObjectsViewModel.Controls;
using Newtonsoft.Json;
using System.Windows.Forms;
using System.IO;
using System.Reflection;
using Button = System.Windows.Controls.Button;
using MessageBox = System.Windows.MessageBox;
using TextBox = System.Windows.Controls.TextBox;

namespace ObveVan.DALROTO
{
    /// <summary>
    /// Interaction logic for ShellWindow.xaml
    /// </summary>
    public partial class ShellWindow : System.Windows.Window
    {
        /// <summary>
        /// Gets or sets the close button.
        /// </summary>
        /// <value>The close button.</value>
        public static Button Button_CloseApplication { get; set; }

        /// <summary>
        /// Holds the OwnedWindows collection of the most recently constructed shell, readable
        /// without an instance.
        /// </summary>
        public static WindowCollection WindowCollection_OwnedWindows { get; set; }

        public ShellWindow()
        {

            InitializeComponent();

            Loaded +=new System.Windows.RoutedEventHandler(OnShellWindowLoaded);

            // Static copy of the named close button, replaced each time a shell is constructed.
            Button_CloseApplication = this.button_CloseApplication;

            // Example: a 1920 by 1080 screen with a 40 pixel taskbar at the bottom gives a 1920 by
            // 1040 window; a taskbar at the left or right reduces the width instead.
            Width = SystemParameters.PrimaryScreenWidth;
            Height = SystemParameters.PrimaryScreenHeight;
            var taskbar = new Taskbar();
            if (taskbar.Position == TaskbarPosition.Bottom || taskbar.Position == TaskbarPosition.Top)
            {
                Height -= taskbar.Size.Height;
            }
            else if (taskbar.Position == TaskbarPosition.Left || taskbar.Position == TaskbarPosition.Right)
            {
                Width -= taskbar.Size.Width;
            }
            SourceInitialized += OnSourceInitialized;
            // ResizeMode values are not flags: OR-ing CanMinimize (1) into NoResize (0) gives
            // CanMinimize, and into CanResize (2) gives CanResizeWithGrip (3).
            this.ResizeMode |= System.Windows.ResizeMode.CanMinimize;
            MouseDown += new System.Windows.Input.MouseButtonEventHandler(ShellWindow_MouseDown);
            WindowCollection_OwnedWindows = OwnedWindows;
        }

        void ShellWindow_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // A click while a TextBox has focus moves focus to the next element and then to the
            // window, so the text box loses keyboard focus and its edit ends.
            if (Keyboard.FocusedElement is TextBox)
            {
                (Keyboard.FocusedElement as TextBox).MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
                Focus();
            }

        }

        private void OnShellWindowLoaded(object sender, System.Windows.RoutedEventArgs e)
        {
            // Brings the shell to the front and gives it focus once its content has loaded.
            Activate();
            Focus();
        }

        public void MaximizeOrRestore()
        {
            // Dispatcher processing is suspended until the using block ends, so the state and the
            // resize mode change as one step.
            using (var dispatcherEvents = Dispatcher.DisableProcessing())
            {
                // A minimized window goes to Maximized here, because only Maximized toggles back
                // to Normal.
                WindowState = WindowState == WindowState.Maximized ? WindowState.Normal : WindowState.Maximized;
                // Maximized ends as CanMinimize (0 OR 1), Normal as CanResizeWithGrip (3 OR 1 is
                // still 3).
                ResizeMode = WindowState == WindowState.Maximized ? ResizeMode.NoResize : ResizeMode.CanResizeWithGrip;
                ResizeMode |= System.Windows.ResizeMode.CanMinimize;
            }
        }

        public void Maximize()
        {
            WindowState = System.Windows.WindowState.Maximized;
        }

        public void Minimize()
        {
            WindowState = System.Windows.WindowState.Minimized;
        }

        public void MaximizeRestoreWindow()
        {
            using (var dispatcherEvents = Dispatcher.DisableProcessing())
            {

                // Unlike MaximizeOrRestore, only Normal leads to Maximized here; a minimized
                // window goes to Normal.
                if (WindowState == System.Windows.WindowState.Normal) 
                {
                    WindowState = System.Windows.WindowState.Maximized;
                }
                else
                {
                    WindowState = System.Windows.WindowState.Normal;
                }

                ResizeMode = WindowState == System.Windows.WindowState.Maximized ? System.Windows.ResizeMode.NoResize : System.Windows.ResizeMode.CanResizeWithGrip;
                ResizeMode |= System.Windows.ResizeMode.CanMinimize;
            }
        }

         

        /// <summary>
        /// Event handler raised when the source is initialized
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="e">Event args</param>
        /// <remarks>We need to hook the source initialized event so that we can
        /// do unmanaged subclassing of this window.  If we try and do this in the constructor
        /// nothing happens because the HWND for the window is not yet created.</remarks>
        private void OnSourceInitialized(object sender, System.EventArgs e)
        {
            WindowSizing.WindowInitialized(this);
        }

        private void SystemButton_Click(object sender, RoutedEventArgs e)
        {
        }

        private void CreateBlankProjectItem_Click(object sender, RoutedEventArgs e)
        {
            if (DataContext != null)
            {
            }
        }

        private void ExitMenuItem_Click(object sender, RoutedEventArgs e)
        {
            // Closing raises the Closing event that App hooks, which may cancel the close or run
            // the shutdown sequence.
            Close();
        }

        /// unmanaged the tablet window messages
        private static void DisableWPFTabletSupport()
        {
            // Get a collection of the tablet devices for this window.  
            TabletDeviceCollection devices = Tablet.TabletDevices;

            // With no tablet devices the method does nothing.
            if (devices.Count > 0)
            {
                // Get the Type of InputManager.
                Type inputManagerType = typeof(InputManager);

                // Call the StylusLogic method on the InputManager.Current instance.
                object stylusLogic = inputManagerType.InvokeMember("StylusLogic",
                    BindingFlags.GetProperty | BindingFlags.Instance | BindingFlags.NonPublic, null,
                    InputManager.Current, null);

                // StylusLogic is a non-public property read through reflection; the loop below
                // ends only because each removal call drops a device from the live devices
                // collection read above.
                if (stylusLogic != null)
                {
                    //  Get the type of the value and store it.
                    Type stylusLogicType = stylusLogic.GetType();

                    // Loop until there are no more devices to remove.
                    while (devices.Count > 0)
                    {
                        // Remove the first tablet device in the devices collection.
                        stylusLogicType.InvokeMember("OnTabletRemoved",
                                                     BindingFlags.InvokeMethod | BindingFlags.Instance | BindingFlags.NonPublic, null,
                                                     stylusLogic, new object[] { (uint)0 });
                    }
                }
            }
        }

        private void AboutMenuItem_Click(object sender, RoutedEventArgs e)
        {
            // The splash window is reused as a modal About box.
            SplashWindow aboutWindow = new SplashWindow();

            aboutWindow.Title = "About...";
            aboutWindow.WindowStyle = System.Windows.WindowStyle.ToolWindow;
            // WPF rejects AllowsTransparency with any WindowStyle other than None, so it must be
            // off for the ToolWindow style.
            aboutWindow.AllowsTransparency = false;

            aboutWindow.ShowDialog();
        }

        private void ReadmeMenuItem_Click(object sender, RoutedEventArgs e)
        {
            string file_path = AppDomain.CurrentDomain.BaseDirectory + "ReadMe.txt";

            if (File.Exists(file_path))
            {
                // Starting a document path opens it with the program associated with its file
                // type.
                Process.Start(file_path);
            }
            else
            {
                MessageBox.Show("Sorry, the ReadMe file could not be found.");
            }
        }

        private void UserManualMenuItem_Click(object sender, RoutedEventArgs e)
        {
            string file_path = AppDomain.CurrentDomain.BaseDirectory + "UserManual.pdf";
            // UserManual.pdf in the base folder is the fallback; any top-level PDF whose path
            // contains the manual title replaces it, and when several match, the last one listed
            // wins.
            string[] pdfs = System.IO.Directory.GetFiles(AppDomain.CurrentDomain.BaseDirectory, "*.pdf", System.IO.SearchOption.TopDirectoryOnly);
            foreach (string pdf in pdfs)
            {
                if (pdf.Contains("DALROTO II User Manual"))
                {
                    file_path = pdf;
                }
            }
            // The chosen path is checked before starting, so a missing file shows the message
            // instead of reaching Process.Start.
            if (File.Exists(file_path))
            {
                Process.Start(file_path);
            }
            else
            {
                MessageBox.Show("Sorry, the User Manual could not be found.");
            }
        }
    }
}
