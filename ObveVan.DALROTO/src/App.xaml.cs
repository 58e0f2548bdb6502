/*
 * Starts the program as a single instance and shows a splash window while the core objects are
 * built. It then builds the shell window, its Unity container, and the menu and keyboard commands
 * that route to the shell view controller. OnStartup fixes the order: the application service must
 * exist before loadShell, which creates the navigation service, fills the container and only then
 * resolves view controllers. A project path given as the first argument is opened by a worker once
 * devices and the core's busy flag have settled. Closing the shell hands teardown to a worker
 * thread while the UI keeps pumping messages.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Threading;
using CommonServiceLocator;
using Unity;
using Unity.Injection;
using Unity.Lifetime;
using ObveVan.DALROTO.Framework;
using ObveVan.DALROTO.Framework.Wpf;
using ObveVan.DALROTO.Messages;
using ObveVan.DALROTO.Objects;
using ObveVan.DALROTO.Services;
using ObveVan.DALROTO.Views.AppShutdown;
using ObveVan.DALROTO.Views.ControlCenter;
using ObveVan.DALROTO.Views.Dashboard;
using ObveVan.DALROTO.Views.Settings;
using ObveVan.DALROTO.Framework.Wpf.Extensions;
using System.Linq;
using System.Threading;
using System.ComponentModel;
using Microsoft.Shell;
using System.Runtime.InteropServices;
using ObveVan.DALROTO.Themes;
using ObveVan.DALROTO;
using System.IO;
using System.Reflection;
using ObveVan.DALROTO.ObjectsViewModel.Controls;
using ObveVan.DALROTO.ObjectModel;
using ObveVan.DALROTO.ObjectModel.Settings;
using ObveVan.DALROTO.Views.ControlCenter.Views;

namespace ObveVan.DALROTO
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : System.Windows.Application, ISingleInstanceApp
    {
        #region Private Members

        /// <summary>
        /// Wraps the shell's rootFrame; it is created in loadShell before configureContainer, which
        /// registers this same instance.
        /// </summary>
        private INavigationService _navigationService;
        private UnityContainer _container;
        /// <summary>
        /// Besides being registered in the container, it raises the started and shutting-down
        /// notifications.
        /// </summary>
        private IApplicationService _appService;
        /// <summary>
        /// Its CanShutdown decides whether a close of the shell runs the shutdown sequence in
        /// OnShellClosing.
        /// </summary>
        private IAppShutDownViewController _appShutdownViewController;
        private ShellWindow _shellWindow;
        /// <summary>
        /// Shown from the constructor and closed at the end of OnStartup, after the shell is up.
        /// </summary>
        private SplashWindow _splashWindow;
        /// <summary>
        /// Becomes the shell's DataContext; its commands are bound to the menu items and key
        /// bindings in loadShell.
        /// </summary>
        private ShellViewController viewController;

        #endregion

        /// <summary>
        /// Assigned only in the constructor; if building it throws, the exception is swallowed and
        /// the field stays null.
        /// </summary>
        public readonly Core Core;

        [DllImport("kernel32.dll")]
        static extern IntPtr GetConsoleWindow();
        //show window
        [DllImport("user32.dll")]
        static extern bool ShowWindow(IntPtr hWnd, int nCmdShow);
        const int SW_HIDE = 0;
        const int SW_SHOW = 5;

        //allocate console
        [DllImport("kernel32.dll", SetLastError = true)]
        static extern bool AllocConsole();

        /// <summary>
        /// Key passed to SingleInstance so that a second launch using the same key does not start
        /// another copy.
        /// </summary>
        private const string Unique = "My_Unique_Application_String";

        [STAThread]
        public static void Main()
        {
            // Only the first running copy enters this block; a later launch returns without
            // creating an App.
            if (SingleInstance<App>.InitializeAsFirstInstance(Unique))
            {
                ThreadManager.MainThread = Thread.CurrentThread;
                // Relative file paths then resolve against the executable's folder instead of the
                // folder the program was launched from.
                Directory.SetCurrentDirectory(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location));
                var application = new App();
                application.InitializeComponent();
                // Run blocks until the application shuts down, so the single-instance cleanup
                // below runs only after that.
                application.Run();
                // Allow single instance code to perform cleanup operations
                SingleInstance<App>.Cleanup();
            }
        }

        #region ISingleInstanceApp Members

        /// <summary>
        /// Called for a later launch of the program; it reports true without acting on the
        /// arguments it receives.
        /// </summary>
        public bool SignalExternalCommandLineArgs(IList<string> args)
        {
            return true;
        }

        #endregion

        public App()
        {
            /// Show the splash window briefly so the user knows the program is grinding away at something
            this._splashWindow = new SplashWindow();
            this._splashWindow.Show();

            try
            {
                // An instance is created and disposed at once, before Core is built; any exception
                // from it or from Core is caught by the empty handler, so startup continues with
                // the splash still shown.
                using (new BeamWare1.LineArrayApplication())
                { }

                Core = new Core();
                // The log level is read once from the general settings singleton here.
                Core.LogLevel = GeneralSettingsManager.Instance.LogLevel;
            }
            catch (Exception)
            {
            }
            
        }

        /// <summary>
        /// Gets or sets the container used to resolve view models.
        /// </summary>
        /// <value>The container.</value>
        public UnityContainer RootContainer
        {
            get { return this._container; }
            private set { this._container = value; }
        }

        /// <summary>
        /// Raises the <see cref="E:System.Windows.Application.Startup"/> event.
        /// </summary>
        /// <param name="e">A <see cref="T:System.Windows.StartupEventArgs"/> that contains the event data.</param>
        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);

            // This must exist before loadShell, because configureContainer, which runs inside
            // loadShell, registers this instance.
            this._appService = new ApplicationService();
            // RootContainer is null until this returns, so nothing below may resolve from it
            // earlier.
            this.loadShell();

            // Show the AppShutDownView when and if the core services indicate they have completed shutting down
            this._appShutdownViewController = this.RootContainer.Resolve<AppShutDownViewController>();
            this._appShutdownViewController.Shutdown += new EventHandler(this.OnAppShutDownViewControllerShutdown);

            // Start up the application services now that the core of the application is ready.
            this._appService.RaiseOnStarted();

            // Show the shell only now
            MainWindow = (Window)this._shellWindow;

            /// Close out the splash window
            this._splashWindow.Close();

            // Open up a project from command line if one has been provided
            if (e.Args.Length > 0)
            {
                // Runs on a ThreadManager worker, so the one-second sleeps below never block the
                // UI thread.
                ThreadManager.Instance.AddAction(() =>
                {
                    Window pleaseWait = null;
                    
                    

                
                    // BeginInvoke returns at once; ShowDialog then runs a nested message loop on
                    // the UI thread, which is why the later Invoke that closes this window can
                    // still execute.
                    Dispatcher.BeginInvoke(new Action(() =>
                    {
                        pleaseWait = UserControl_MessageBox.CreateWindow("Please Wait." + System.Environment.NewLine + System.Environment.NewLine + "Project will open once system starts up and stabilizes.", "", false);
                        pleaseWait.ShowDialog();                        
                    }));
                    

                    

                    // First wait: the device count must stay unchanged for five consecutive
                    // one-second checks. With a starting count of 3 and a reading of 4 every
                    // second after, the first reading resets the counter and five more unchanged
                    // readings end the loop, six seconds in all.
                    int waitCounter = 0;

                    var lastCount = ((RegistryObjectCollection)SystemRegistry.Instance[typeof(Device)]).Count;
                    while (waitCounter < 5)
                    {
                        Thread.Sleep(1000);
                        if (lastCount != ((RegistryObjectCollection)SystemRegistry.Instance[typeof(Device)]).Count)
                        {
                            lastCount = ((RegistryObjectCollection)SystemRegistry.Instance[typeof(Device)]).Count;
                            waitCounter = 0;
                        }
                        else
                        {
                            waitCounter++;
                        }
                    }

                    // Second wait: the IsBusy value of the first Core registry entry must read
                    // anything but true, null included, for five consecutive seconds; any true
                    // reading starts the count over.
                    waitCounter = 0;
                    while (waitCounter < 5)
                    {
                        Thread.Sleep(1000);

                        if (((RegistryObjectCollection)SystemRegistry.Instance["Core"])[0].ObservableProperties["IsBusy"].Value as bool? != true) //no more network traffic
                        {
                            waitCounter++;
                        }
                        else
                        {
                            waitCounter = 0;
                        }
                    }

                    // Invoke blocks this worker until the UI thread has closed the wait window,
                    // cleared the active project and opened the path given as the first argument.
                    Dispatcher.Invoke(new Action(() =>
                    {
                        pleaseWait.Close();
                        ShellViewController._controlCenterViewController.ClearActiveProject();
                        ShellViewController._controlCenterViewController.onOpenProject(e.Args[0]);
                    }), System.Windows.Threading.DispatcherPriority.Input);

                    
                }, false, ThreadPriority.Normal, "");
            }
        }

        private void loadTheme()
        {
            var theme = ThemeManager.Instance.CurrentTheme;

            if (theme != null)
                theme.Load();
        }

        private void OnAppShutDownViewControllerShutdown(object sender, EventArgs e)
        {
            Dispatcher.BeginInvoke(new System.Action(() =>
            {
            }));
        }

        private void loadShell()
        {
            this._shellWindow = new ShellWindow();
            // The XAML must name a Frame rootFrame, since navigation is built on it; without it
            // startup stops here.
            var mainFrame = this._shellWindow.FindName<System.Windows.Controls.Frame>("rootFrame");
            if (mainFrame == null)
                throw new NullReferenceException("rootFrame");
            this._navigationService = new FrameNavigationService(mainFrame);

            // Needs _navigationService and _appService already set, since both are registered as
            // instances.
            this.configureContainer();

            // Note: Do not load any Styles until the incoming ApplicationService.Theme has
            //       been loaded.
            this.loadTheme();

            // Resolving builds the controller and whatever Unity injects into it; it becomes the
            // shell's DataContext and the source of every menu command below.
            viewController = this.RootContainer.Resolve<ShellViewController>();
            this._shellWindow.DataContext = viewController;

            //Inject the new project command into the file menu
            this._shellWindow.Show(); //must call show here, to allow UI components to initialize

            // WPF only accepts a window as Owner after it has been shown, so this has to follow
            // Show; the splash then stays above the shell until OnStartup closes it.
            this._splashWindow.Owner = this._shellWindow;
            

            this._shellWindow.CreateBlankProjectMenuItem.Command = viewController.CreateNewProjectCommand;
            this._shellWindow.InputBindings.Add(new System.Windows.Input.KeyBinding(viewController.CreateNewProjectCommand, System.Windows.Input.Key.N, System.Windows.Input.ModifierKeys.Control));

            //Inject the create project from scan command into the file menu
            this._shellWindow.CreateProjectFromScanMenuItem.Command = viewController.CreateProjectFromScanCommand;

            //Inject the show Settings command into the Tools menu
            this._shellWindow.PreferencesMenuItem.Command = viewController.ShowSettingsCommand;
            this._shellWindow.InputBindings.Add(new System.Windows.Input.KeyBinding(viewController.ShowSettingsCommand, System.Windows.Input.Key.F9, System.Windows.Input.ModifierKeys.None));


            //Inject the save project command into the file menu
            this._shellWindow.SaveProjectMenuItem.Command = viewController.SaveProjectCommand;
            this._shellWindow.InputBindings.Add(new System.Windows.Input.KeyBinding(viewController.SaveProjectCommand, System.Windows.Input.Key.S, System.Windows.Input.ModifierKeys.Control));

            //Inject the save project as command into the file menu
            this._shellWindow.SaveProjectAsMenuItem.Command = viewController.SaveProjectAsCommand;
            this._shellWindow.InputBindings.Add(new System.Windows.Input.KeyBinding(viewController.SaveProjectAsCommand, System.Windows.Input.Key.S, System.Windows.Input.ModifierKeys.Control | System.Windows.Input.ModifierKeys.Shift));

            //Inject the open project command into the file menu
            this._shellWindow.OpenProjectMenuItem.Command = viewController.OpenProjectCommand;
            this._shellWindow.InputBindings.Add(new System.Windows.Input.KeyBinding(viewController.OpenProjectCommand, System.Windows.Input.Key.O, System.Windows.Input.ModifierKeys.Control));

            //Inject the project report command into the file menu
            this._shellWindow.CreateProjectReportMenuItem.Command = viewController.CreateProjectReportCommand;

            // Every close of the shell, including the Exit menu item, passes through
            // OnShellClosing.
            this._shellWindow.Closing += this.OnShellClosing;
        }

        private void OnShellClosing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // When the shutdown controller already allows shutdown, the close goes ahead without
            // the sequence below.
            if (!this._appShutdownViewController.CanShutdown)
            {
                (_shellWindow.DataContext as ShellViewController).Close(e);

                // The shell view controller's Close may set Cancel; only a close it leaves
                // uncancelled continues.
                if (!e.Cancel)              
                {
                    this._appService.RaiseOnShuttingDown();

                    // The close button is disabled while the shutdown view is shown, so it cannot
                    // start another close.
                    _shellWindow.button_CloseApplication.IsEnabled = false;
                    this._navigationService.NavigateTo(this._appShutdownViewController, false);
                    // Teardown runs on its own thread: stop ThreadManager threads, dispose every
                    // object in every registry collection, then force a full collection and wait
                    // for pending finalizers.
                    Thread t = new Thread(() =>
                    {
                        ThreadManager.Instance.AbortAllThreads();

                        for (int i = 0; i < SystemRegistry.Instance.Count; i++)
                        {
                            for (int j = 0; j < ((RegistryObjectCollection)SystemRegistry.Instance[i]).Count; j++)
                            {
                                ((RegistryObjectCollection)SystemRegistry.Instance[i])[j].Dispose();
                            }
                        }

                        GC.Collect();
                        GC.WaitForPendingFinalizers();
                    });

                    t.Start();

                    // The UI stays responsive while teardown runs: messages are pumped, then the
                    // thread pauses up to 100 ms, repeating until the worker ends and the close
                    // proceeds.
                    while(t.IsAlive)
                    {
                        System.Windows.Forms.Application.DoEvents();
                        Wait(100);
                    }
                }
            }
        }

        private void configureContainer()
        {
            this.RootContainer = new UnityContainer();
            var locator = new UnityServiceLocator(RootContainer);
            // ServiceLocator.Current then resolves from this container, so code without a
            // container reference reaches the same registrations.
            ServiceLocator.SetLocatorProvider(() => locator);

            // A registered instance is returned as the same object on every resolve.
            this.RootContainer.RegisterInstance(this._appService);

            this.RootContainer.RegisterInstance<IMessengerHub>(new MessengerHub());

            this.RootContainer.RegisterInstance<INavigationService>(_navigationService);

            // An empty InjectionConstructor makes Unity use the parameterless constructor; with no
            // lifetime given, each resolve creates a new instance.
            this.RootContainer.RegisterType<IProjectService, ProjectService>(
                                    new InjectionConstructor()
                                    );

            this.RootContainer.RegisterType<ISettingsService, SettingsService>(
                                    new InjectionConstructor()
                                    );

            // Unity picks the constructor that takes an IUnityContainer and supplies the container
            // itself.
            this.RootContainer.RegisterType<IDashboardViewController, DashboardViewController>(
                                    new InjectionConstructor(typeof(IUnityContainer))
                                    );

            // One control center for the whole program: the shell, the projects page and the
            // settings pages reach the same instance.
            this.RootContainer.RegisterType<ControlCenterViewController>(new ContainerControlledLifetimeManager(),
                                    new InjectionConstructor(typeof(IUnityContainer))
                                    );
            // This mapping carries no lifetime of its own, so resolving the interface goes through
            // to the concrete registration above and returns its single instance.
            this.RootContainer.RegisterType<IControlCenterViewController, ControlCenterViewController>();

            this.RootContainer.RegisterType<ISettingsViewController, SettingsViewController>(
                                    new InjectionConstructor(typeof(IUnityContainer))
                                    );

            this.RootContainer.RegisterType<IProjectsViewController, ProjectsViewController>(
                                    new InjectionConstructor(typeof(IUnityContainer))
                                  );
        }

        /// <summary>
        /// Appends the message and stack trace of the exception and of each inner exception in
        /// turn, so one wrapped exception gives two Message and Trace blocks; marking it handled
        /// keeps the application running after the box is closed.
        /// </summary>
        private void OnDispatcherUnhandledException(object sender, DispatcherUnhandledExceptionEventArgs e)
        {
            var exceptionMessage = e.Exception.Message + Environment.NewLine + "Trace:" + Environment.NewLine + e.Exception.StackTrace + Environment.NewLine;
            var inner = e.Exception;
            while (inner.InnerException != null)
            {
                inner = inner.InnerException;
                exceptionMessage += "Inner Exception:" + Environment.NewLine + inner.Message + Environment.NewLine + "Trace:" + Environment.NewLine + inner.StackTrace + Environment.NewLine;
            }
            MessageBox.Show(exceptionMessage);
            e.Handled = true;
        }

        protected override void OnExit(ExitEventArgs e)
        {
            base.OnExit(e);

            // Saves the network adapter part of the registry under the name NetworkSetup, then
            // stops ThreadManager threads; any failure here is swallowed so that exit is not
            // interrupted.
            try
            {
                Registry.Storage storage = new Registry.Storage("NetworkSetup");
                SystemRegistry.Instance.GetSubRegistryOf(typeof(NetworkAdapter)).SaveStorage(true, storage, true);
                ThreadManager.Instance.AbortAllThreads();
            }
            catch 
            {}

            
        }

        /// <summary>
        /// Created unsignaled, so Wait blocks for the full timeout unless something sets the
        /// handle.
        /// </summary>
        private readonly AutoResetEvent _waitHandle = new AutoResetEvent(false);

        private void Wait(int theTimeOut)
        {
            // A zero or negative timeout returns at once without waiting.
            if (theTimeOut > 0) _waitHandle.WaitOne(theTimeOut, false);
        }
    }
}
