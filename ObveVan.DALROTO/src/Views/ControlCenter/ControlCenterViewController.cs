using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using ObveVan.DALROTO.Framework.Wpf;
using ObveVan.DALROTO.Objects;
using Unity;

namespace ObveVan.DALROTO.Views.ControlCenter
{
    /// <summary>
    /// The main screen: the devices of the active project, the DDM status and Dante domains, and
    /// the project commands of the File menu. A project is the set of configurations related to
    /// the groups "Active Devices" and "Active Device Groups"; it is saved as a project file
    /// through the registry storage, and a project report is the same storage saved as text.
    /// </summary>
    [ViewModelBinder(View = typeof(ControlCenterView))]
    public class ControlCenterViewController : ViewController, IControlCenterViewController
    {
        private const string ProjectFilter = "DALROTO Project (*.xml)|*.xml";
        private const string ReportFilter = "Project Report (*.txt)|*.txt";
        private static readonly string[] ProjectGroups = { "Active Devices", "Active Device Groups" };

        private Registry.Storage _registryStorage;
        private string _ddmStatus = "";

        public ControlCenterViewController(IUnityContainer container) : base(container)
        {
            Title = "Control Center";
            DanteDomains = new ObservableCollection<string>();
            CloseCommand = new DelegateCommand(onClose);
            CreateNewProjectCommand = new DelegateCommand(onCreateNewProject);
            CreateFromScanCommand = new DelegateCommand(onCreateFromScan);
            SaveCommand = new DelegateCommand(onSave);
            SaveAsCommand = new DelegateCommand(onSaveAs);
            OpenCommand = new DelegateCommand(onOpen);
            CreateProjectReportCommand = new DelegateCommand(onCreateProjectReport);
            _registryStorage = newProject();
        }

        public ICommand CloseCommand { get; set; }
        public ICommand CreateNewProjectCommand { get; set; }
        public ICommand CreateFromScanCommand { get; set; }
        public ICommand SaveCommand { get; set; }
        public ICommand SaveAsCommand { get; set; }
        public ICommand OpenCommand { get; set; }
        public ICommand CreateProjectReportCommand { get; set; }

        public Registry.Storage RegistryStorage
        {
            get { return _registryStorage; }
            set
            {
                if (_registryStorage != value)
                {
                    _registryStorage = value;
                    OnPropertyChanged("RegistryStorage");
                }
            }
        }

        /// <summary>
        /// The Dante domain manager's status, as the DDM settings page last read it.
        /// </summary>
        public string DDMStatus
        {
            get { return _ddmStatus; }
            set
            {
                if (_ddmStatus != value)
                {
                    _ddmStatus = value;
                    OnPropertyChanged("DDMStatus");
                }
            }
        }

        public ObservableCollection<string> DanteDomains { get; private set; }

        /// <summary>
        /// Takes every configuration out of the project groups. The live units' own configurations
        /// stay in the registry; the project's configurations are disposed. The active project
        /// becomes the new, unsaved one.
        /// </summary>
        public void ClearActiveProject()
        {
            foreach (RegistryObject configurationObject in projectConfigurations())
            {
                foreach (string name in ProjectGroups)
                    group(name).UnrelateObject(configurationObject);
                var configuration = configurationObject.Data as Device.Configuration;
                if (configuration.Device == null || configuration.Device.CurrentConfiguration != configuration)
                    configurationObject.Dispose();
            }
            RegistryStorage = newProject();
        }

        /// <summary>
        /// Loads a project file: each configuration stored in it is made again and joins the
        /// project. Units already found take their project configuration now; Core gives it to
        /// units found later as it sets them up.
        /// </summary>
        public void onOpenProject(string fileName)
        {
            Registry.Storage.LoadXML(fileName);
            // LoadXML registers the loaded project last among the storages.
            var storages = LogRegistry.Instance[typeof(Registry.Storage)];
            var project = storages[storages.Count - 1].Data as Registry.Storage;

            foreach (RegistryObject storedObject in project.RelatedObjects[typeof(RegistryObject.StorageObject)].ToList())
            {
                var stored = storedObject.Data as RegistryObject.StorageObject;
                if (stored == null || stored.Type != typeof(Device.Configuration))
                    continue;
                object name = stored.ObservableProperties["Name"].Value ?? stored.ObservableProperties["MAC"].Value;
                var configuration = new Device.Configuration(stored.ObservableProperties["ConfigurationType"].Value.ToString(), name.ToString());
                configuration.RegistryObject.LoadStorageObject(stored);
                group(configuration.ConfigurationType.Contains("Group") ? ProjectGroups[1] : ProjectGroups[0]).RelateObject(configuration.RegistryObject);
            }

            foreach (RegistryObject deviceObject in SystemRegistry.Instance[typeof(Device)].ToList())
                (deviceObject.Data as Device).CheckProjectConfiguration();

            RegistryStorage = project;
        }

        /// <summary>
        /// From the shell's closing, the argument is its CancelEventArgs and only the question to
        /// save is asked; otherwise the project is also closed.
        /// </summary>
        private void onClose(object obj)
        {
            var e = obj as CancelEventArgs;
            if (!askSave())
            {
                if (e != null)
                    e.Cancel = true;
                return;
            }
            if (e == null)
                ClearActiveProject();
        }

        private void onCreateNewProject(object obj)
        {
            if (askSave())
                ClearActiveProject();
        }

        /// <summary>
        /// A new project holding every unit found on the network.
        /// </summary>
        private void onCreateFromScan(object obj)
        {
            if (!askSave())
                return;
            ClearActiveProject();
            foreach (RegistryObject deviceObject in SystemRegistry.Instance[typeof(Device)].ToList())
            {
                var device = deviceObject.Data as Device;
                if (device.CurrentConfiguration == null)
                    continue;
                group(ProjectGroups[0]).RelateObject(device.CurrentConfiguration.RegistryObject);
                deviceObject.ObservableProperties["IsActive"].Value = true;
            }
        }

        /// <summary>
        /// A project that has no file yet is saved as a new one.
        /// </summary>
        private void onSave(object obj)
        {
            if (RegistryStorage == null || RegistryStorage.Extension == null)
                onSaveAs(obj);
            else
                RegistryStorage = saveProject(RegistryStorage.FileName);
        }

        private void onSaveAs(object obj)
        {
            var dialog = new Microsoft.Win32.SaveFileDialog { Filter = ProjectFilter, FileName = RegistryStorage == null ? "" : RegistryStorage.Name };
            if (dialog.ShowDialog() == true)
                RegistryStorage = saveProject(dialog.FileName);
        }

        private void onOpen(object obj)
        {
            if (!askSave())
                return;
            var dialog = new Microsoft.Win32.OpenFileDialog { Filter = ProjectFilter };
            if (dialog.ShowDialog() == true)
            {
                ClearActiveProject();
                onOpenProject(dialog.FileName);
            }
        }

        private void onCreateProjectReport(object obj)
        {
            var dialog = new Microsoft.Win32.SaveFileDialog { Filter = ReportFilter, FileName = RegistryStorage == null ? "" : RegistryStorage.Name };
            if (dialog.ShowDialog() == true)
                saveProject(dialog.FileName);
        }

        /// <summary>
        /// Saves the project's configurations to the file, as a project or, for a .txt file, as a
        /// report. Each save takes a fresh storage named after the file, so earlier snapshots are
        /// not written again.
        /// </summary>
        private Registry.Storage saveProject(string fileName)
        {
            var project = new Registry.Storage(Path.GetFileNameWithoutExtension(fileName));
            project.FileName = fileName;
            foreach (string name in ProjectGroups)
                group(name).RelatedObjects.GetSubRegistryOf(typeof(Device.Configuration)).SaveStorage(false, project);
            if (project.Extension.ToLower() == "txt")
                project.SaveToTXT(fileName);
            else
                project.SaveToXML(fileName);
            return project;
        }

        /// <summary>
        /// Asks whether to save a project that holds devices. False when the user cancels.
        /// </summary>
        private bool askSave()
        {
            if (projectConfigurations().Count == 0)
                return true;
            string name = RegistryStorage == null ? "the project" : RegistryStorage.Name;
            MessageBoxResult answer = MessageBox.Show("Save changes to " + name + "?", "DALROTO", MessageBoxButton.YesNoCancel);
            if (answer == MessageBoxResult.Cancel)
                return false;
            if (answer == MessageBoxResult.Yes)
                onSave(null);
            return true;
        }

        private static List<RegistryObject> projectConfigurations()
        {
            return ProjectGroups.SelectMany(name => group(name).RelatedObjects[typeof(Device.Configuration)].Cast<RegistryObject>()).Distinct().ToList();
        }

        private static RegistryObject group(string name)
        {
            return SystemRegistry.Instance[typeof(Group)][name] ?? new Group(name).RegistryObject;
        }

        /// <summary>
        /// The first storage is the new project that Core creates at start.
        /// </summary>
        private static Registry.Storage newProject()
        {
            var storages = LogRegistry.Instance[typeof(Registry.Storage)];
            return storages.Count > 0 ? storages[0].Data as Registry.Storage : new Registry.Storage();
        }
    }
}
