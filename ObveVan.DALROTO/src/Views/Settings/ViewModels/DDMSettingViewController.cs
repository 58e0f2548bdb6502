/*
 * Provides the settings page for the Dante Domain Manager connection, backed by the
 * DDMSettingsManager singleton. Changing most properties writes the manager and then persists all
 * six connection items through onApplySettings. Password and Status only update the manager and
 * notify. The constructor takes the Dante manager from the first "Core" entry in SystemRegistry
 * and reads its current status. UseThisServerCommand passes the chosen host to that manager.
 * LogInLogOutCommand stops it, sets host and credentials, logs in, restarts it, and then publishes
 * the resulting status and domain list to the shell's control-center view controller.
 */
using Unity;
using Unity.Injection;
using ObveVan.DALROTO.Framework.Wpf;
using ObveVan.DALROTO.ObjectModel.Settings;
using ObveVan.DALROTO.Objects;
using ObveVan.DALROTO.Services;
using ObveVan.DALROTO.Settings;
using System;
using System.Threading.Tasks;

namespace ObveVan.DALROTO.Views.Settings.ViewModels
{
    /// <summary>
    /// DDM Settings
    /// </summary>
    internal sealed class DDMSettingViewController : SettingViewController
    {
        /// <summary>
        /// The Dante manager taken from the registry's Core object; both commands drive the
        /// connection through it.
        /// </summary>
        private Modules.Dante.Manager DanteManager;

        public DDMSettingViewController(IUnityContainer container)
            : base(container)
        {
            this.ApplySettingsCommand = new DelegateCommand(onApplySettings);
            this.UseThisServerCommand = new DelegateCommand(onUseThisServer);
            this.LogInLogOutCommand = new DelegateCommand(onLogInLogOut);
            container.RegisterType<DDMSettingViewController>(new InjectionConstructor(typeof(IUnityContainer)));

            // Uses the first object registered under "Core" and casts it with as, so a different
            // type yields null here.
            Core registryCore = SystemRegistry.Instance["Core"][0].Data as ObveVan.DALROTO.Core;
            this.DanteManager = registryCore.Dante_Manager;
            // Assigned through the property, so PropertyChanged is raised only when the status
            // differs from the stored one.
            Status = DanteManager.DDM_GetStatus();

        }

        public override string Name { get { return "Dante Domain Manager (DDM)"; } }

        public DelegateCommand ApplySettingsCommand { get; set; }

        public string CurrentDDM
        {
            get { return DDMSettingsManager.Instance.CurrentDDM; }
            set
            {
                if (!this.CurrentDDM.Equals(value))
                {
                    DDMSettingsManager.Instance.CurrentDDM = value;
                    this.onApplySettings(null);
                    this.OnPropertyChanged("CurrentDDM");
                }
            }
        }

        /// <summary>
        /// Auto discovery decides which branch the two commands take; with it on, the manual server
        /// name is ignored.
        /// </summary>
        public bool Connection_AutoDiscovery
        {
            get { return DDMSettingsManager.Instance.Connection_AutoDiscovery; }
            set
            {
                if (!Connection_AutoDiscovery.Equals(value))
                {
                    DDMSettingsManager.Instance.Connection_AutoDiscovery = value;
                    this.onApplySettings(null);
                    this.OnPropertyChanged("Connection_AutoDiscovery");
                }
            }
        }

        public bool Connection_Manual
        {
            get { return DDMSettingsManager.Instance.Connection_Manual; }
            set
            {
                if (!Connection_Manual.Equals(value))
                {
                    DDMSettingsManager.Instance.Connection_Manual = value;
                    this.onApplySettings(null);
                    this.OnPropertyChanged("Connection_Manual");
                }
            }
        }

        public string DDMServerNameOrIP
        {
            get { return DDMSettingsManager.Instance.DDMServerNameOrIP; }
            set
            {
                if (!this.DDMServerNameOrIP.Equals(value))
                {
                    DDMSettingsManager.Instance.DDMServerNameOrIP = value;
                    this.onApplySettings(null);
                    this.OnPropertyChanged("DDMServerNameOrIP");
                }
            }
        }
        public DelegateCommand UseThisServerCommand { get; set; }

        public string UserName
        {
            get { return DDMSettingsManager.Instance.UserName; }
            set
            {
                if (!this.UserName.Equals(value))
                {
                    DDMSettingsManager.Instance.UserName = value;
                    this.onApplySettings(null);
                    this.OnPropertyChanged("UserName");
                }
            }
        }

        /// <summary>
        /// Unlike the other editable properties, a password change is not persisted at once; it
        /// reaches the settings store only the next time onApplySettings runs.
        /// </summary>
        public string Password
        {
            get { return DDMSettingsManager.Instance.Password; }
            set
            {
                if (!this.Password.Equals(value))
                {
                    DDMSettingsManager.Instance.Password = value;
                    this.OnPropertyChanged("Password");
                }
            }
        }
        /// <summary>
        /// Status is never written to the settings store; it mirrors whatever the Dante manager
        /// last reported.
        /// </summary>
        public string Status
        {
            get { return DDMSettingsManager.Instance.Status; }
            set
            {
                if (!this.Status.Equals(value))
                {
                    DDMSettingsManager.Instance.Status = value;
                    this.OnPropertyChanged("Status");
                }
            }
        }

        public DelegateCommand LogInLogOutCommand { get; set; }

        protected override void onApplySettings(object obj)
        {
            ISettingsService settingsService = this.Container.Resolve<ISettingsService>();
            Task<SettingsConfig> configTask = settingsService.GetAllAsync();
            configTask.Wait();
            SettingsConfig config = configTask.Result;

            // Writes the six connection items; Status is deliberately absent, so only the manager
            // instance holds it.
            applySetting(settingsService, config, "CurrentDDM", this.CurrentDDM);
            applySetting(settingsService, config, "Connection_AutoDiscovery", this.Connection_AutoDiscovery);
            applySetting(settingsService, config, "Connection_Manual", this.Connection_Manual);
            applySetting(settingsService, config, "DDMServerNameOrIP", this.DDMServerNameOrIP);
            applySetting(settingsService, config, "UserName", this.UserName);
            applySetting(settingsService, config, "Password", this.Password);
            settingsService.SaveSettingsAsync();
        }
        /// <summary>
        /// Example: with auto discovery off and DDMServerNameOrIP "ddm01", CurrentDDM becomes
        /// "ddm01:8443" and the host passed on is "ddm01"; with it on, the label is "Auto
        /// Discovery" and the host is empty.
        /// </summary>
        private void onUseThisServer(Object obj)
        {
            if (Connection_AutoDiscovery == true)
            {
                // Assigning CurrentDDM runs its setter, so a changed label is saved right away
                // through onApplySettings.
                CurrentDDM = "Auto Discovery";
                DanteManager.DDM_SetHost("");
            }
            else
            {
                CurrentDDM = this.DDMServerNameOrIP + ":8443";
                DanteManager.DDM_SetHost(DDMServerNameOrIP);
            }
            Status = DanteManager.DDM_GetStatus();
        }
        /// <summary>
        /// Runs the full reconnect sequence, and does nothing at all if no Dante manager was found.
        /// </summary>
        private void onLogInLogOut(Object obj)
        {
            if (DanteManager != null)
            {
                // The manager is stopped before the host and credentials change, and it is started
                // again only after the login call.
                DanteManager.DanteManager_Stop();
                if (Connection_AutoDiscovery == true)
                {
                    CurrentDDM = "Auto Discovery";
                    DanteManager.DDM_SetHost("");
                }
                else
                {
                    CurrentDDM = this.DDMServerNameOrIP + ":8443";
                    DanteManager.DDM_SetHost(DDMServerNameOrIP);
                }
                DanteManager.DDM_SetUserName(UserName);
                DanteManager.DDM_SetPassword(Password);
                DanteManager.DDM_LogIn();
                DanteManager.DanteManager_Start();
                Status = DanteManager.DDM_GetStatus();
                // The new status is pushed to the control-center view as well, so both views show
                // the same state.
                ShellViewController._controlCenterViewController.DDMStatus = Status;
                

                DanteManager.DDM_GetAvailableDomains();
                // The domain list is cleared before it is refilled, so it ends up holding exactly
                // the domains the manager now reports.
                ShellViewController._controlCenterViewController.DanteDomains.Clear();
                foreach (String name in DanteManager.DanteDomains)
                {
                    ShellViewController._controlCenterViewController.DanteDomains.Add(name);
                }
            }
        }
    }
}
