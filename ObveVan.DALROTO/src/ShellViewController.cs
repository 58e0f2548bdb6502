/*
 * Switches the shell's main content among five child view controllers and tracks whether the top
 * navigation bar is open. The constructor builds the shell's commands, resolves every child
 * controller from the Unity container and copies the project file commands from the control center
 * controller. Each "show" handler displays one child and then closes the nav bar. The nav bar can
 * also be toggled by command or by a ToggleTopNavBarMessage on the messenger hub. On load the
 * control center is shown first, and window closing is routed through its CloseCommand.
 */
namespace ObveVan.DALROTO
{
    using System;
    using System.ComponentModel;
    using System.Windows;
    using System.Windows.Threading;
    using Framework.Wpf;
    using Messages;
    using Unity;
    using Views.Settings;
    using Views.ControlCenter;
    using Views.Dashboard;

    public class ShellViewController : ViewController
    {
        bool _isTopNavBarActive;
        /// <summary>
        /// These two are public static, so other code can reach them through the type; constructing
        /// another ShellViewController overwrites them.
        /// </summary>
        public static SettingsViewController _settingsViewController;
        public static ControlCenterViewController _controlCenterViewController;

        ProjectsViewController _projectsViewController;
        HelpViewController _helpViewController;
        DashboardViewController _dashBoardViewController;

        public ShellViewController(IUnityContainer container) : base(container)
        {
            ShowControlCenterCommand = new DelegateCommand(onShowControlCenter);
            ShowDashboardCommand = new DelegateCommand(onShowDashboard);
            ShowSettingsCommand = new DelegateCommand(onShowSettings);
            ShowProjectsCommand = new DelegateCommand(onShowProjects);
            ShowHelpCommand = new DelegateCommand(onShowHelp);
            // ShowTopNavBarCommand only opens the bar, while ToggleTopNavBarCommand flips it
            // either way.
            ShowTopNavBarCommand = new DelegateCommand(p => IsTopNavBarActive = true);
            ToggleTopNavBarCommand = new DelegateCommand(p => IsTopNavBarActive = !IsTopNavBarActive);
            // A message posted to the hub has the same effect as ToggleTopNavBarCommand, so code
            // without a reference to the shell can toggle the bar.
            MessengerHub.Subscribe<ToggleTopNavBarMessage>(onToggleTopNavBar);
            Title = "DALROTO v2.0";
            
            // The control center must be resolved before the next lines read its commands.
            _settingsViewController = Container.Resolve<SettingsViewController>();
            _controlCenterViewController = Container.Resolve<ControlCenterViewController>();
            // These properties hold the control center's own command instances, so the shell's
            // menu and the control center share execution and CanExecute state. Each cast throws
            // InvalidCastException if that command is not a DelegateCommand.
            CloseProjectsCommand = (DelegateCommand)_controlCenterViewController.CloseCommand;
            CreateNewProjectCommand = (DelegateCommand)_controlCenterViewController.CreateNewProjectCommand;
            CreateProjectFromScanCommand = (DelegateCommand)_controlCenterViewController.CreateFromScanCommand;
            SaveProjectCommand = (DelegateCommand)_controlCenterViewController.SaveCommand;
            SaveProjectAsCommand = (DelegateCommand)_controlCenterViewController.SaveAsCommand;
            OpenProjectCommand = (DelegateCommand)_controlCenterViewController.OpenCommand;
            CreateProjectReportCommand = (DelegateCommand)_controlCenterViewController.CreateProjectReportCommand;

            _projectsViewController = Container.Resolve<ProjectsViewController>();
            _helpViewController = Container.Resolve<HelpViewController>();
            _dashBoardViewController = Container.Resolve<DashboardViewController>();
        }

        public Boolean IsTopNavBarActive
        {
            get { return _isTopNavBarActive; }
            set
            {
                // Skipping equal values avoids raising PropertyChanged, and so refreshing
                // bindings, when nothing changed.
                if (_isTopNavBarActive == value)
                    return;
                _isTopNavBarActive = value;
                OnPropertyChanged("IsTopNavBarActive");
            }
        }

        public DelegateCommand ToggleTopNavBarCommand { get; set; }

        public DelegateCommand ShowTopNavBarCommand { get; set; }

        public DelegateCommand ShowProjectsCommand { get; set; }

        public DelegateCommand CloseProjectsCommand { get; set; }

        public DelegateCommand CreateNewProjectCommand { get; set; }

        public DelegateCommand CreateProjectFromScanCommand { get; set; }

        public DelegateCommand CreateProjectReportCommand { get; set; }
     
        public DelegateCommand SaveProjectCommand { get; set; }

        public DelegateCommand SaveProjectAsCommand { get; set; }

        public DelegateCommand OpenProjectCommand { get; set; }

        public DelegateCommand ShowHelpCommand { get; set; }

        public DelegateCommand ShowControlCenterCommand { get; set; }

        public DelegateCommand ShowDashboardCommand { get; set; }

        public DelegateCommand ShowSettingsCommand { get; set; }

        public override void OnLoaded()
        {
            base.OnLoaded();
            // The base load runs first, then the control center becomes the start view; null is
            // passed because the handler ignores its parameter.
            onShowControlCenter(null);
        }

        /// <summary>
        /// All five navigation handlers follow the same pattern: show the target controller, then
        /// collapse the nav bar so the menu closes after a choice.
        /// </summary>
        void onShowHelp(object obj)
        {
            ShowViewController(_helpViewController);
            IsTopNavBarActive = false;
        }

        void onShowProjects(object obj) 
        {
            ShowViewController(_projectsViewController);
            IsTopNavBarActive = false;
        }

        void onShowSettings(object obj)
        {
            ShowViewController(_settingsViewController);
            IsTopNavBarActive = false;
        }

        void onShowControlCenter(object obj)
        {
            ShowViewController(_controlCenterViewController);
            IsTopNavBarActive = false;
        }

        void onShowDashboard(object obj)
        {
            ShowViewController(_dashBoardViewController);
            IsTopNavBarActive = false;
        }

        void onToggleTopNavBar(ToggleTopNavBarMessage obj)
        {
            // The message payload is not read; only the current state is inverted.
            IsTopNavBarActive = !IsTopNavBarActive;
        }

        public void Close(CancelEventArgs e)
        {
            // The CancelEventArgs is passed as the command parameter, so whether the close goes
            // ahead depends on what that command does with e.Cancel; this method never sets it.
            _controlCenterViewController.CloseCommand.Execute(e);
            return;
        }
    }
}
