using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Xml.Linq;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;
using StreamEngineService_Installer.Models;
using StreamEngineService_Installer.TOOL;
using StreamEngineService_Installer.View;

namespace StreamEngineService_Installer.VIEWMODEL
{
    /// <summary>
    /// The wizard's state, bound by MainWindow, and the commands that start Burn's apply.
    /// </summary>
    public class InstallViewModel : PropertyNotifyBase
    {
        private readonly BootstrapperApplicationModel model;

        private string m_strInstallPath = "";
        private int m_nIsLatestVersion = 1;
        private string m_strInstallerTitleString = "";
        private InstallModeState m_eInstallModeState = InstallModeState.CompleteInstall;
        private InstallModeState m_eUninstallModeState = InstallModeState.ApOnlyUninstall;
        private bool m_bUpdateEnabled_Major = false;
        private bool m_bUpdateEnabled_Minor = false;
        private Visibility m_vDriverCheckVisibility = Visibility.Visible;
        private Visibility m_vGC510Visibility = Visibility.Visible;
        private bool m_bIsMainAPCheck = true;
        private bool m_bIsDriverCheck = true;
        private bool m_bIsCompleteInstallCheck = true;
        private int m_nProgress = 0;

        public InstallViewModel(BootstrapperApplicationModel model)
        {
            this.model = model;
            lInstallFileSize = GetPackagesSize();
            // Uninstall starts on the uninstall type page (see MainWindow.OnBackClick's numbers).
            nCurrentPageNumber = model.BootstrapperApplication.Command.Action == LaunchAction.Uninstall ? 6 : 0;
            InstallCommand = new RelayCommand(o => Install());
            UninstallCommand = new RelayCommand(o => Uninstall(o as MainWindow));
            CancelCommand = new RelayCommand(o => Cancel());
        }

        public string strInstallPath
        {
            get { return m_strInstallPath; }
            set { m_strInstallPath = value; OnPropertyChanged("strInstallPath"); }
        }

        /// <summary>
        /// The bytes the packages take once installed, from the bundle's package data.
        /// </summary>
        public long lInstallFileSize { get; set; }

        /// <summary>
        /// Negative when detection found a newer version installed.
        /// </summary>
        public int nIsLatestVersion
        {
            get { return m_nIsLatestVersion; }
            set { m_nIsLatestVersion = value; OnPropertyChanged("nIsLatestVersion"); }
        }

        public string InstallerTitleString
        {
            get { return m_strInstallerTitleString; }
            set { m_strInstallerTitleString = value; OnPropertyChanged("InstallerTitleString"); }
        }

        public InstallModeState eInstallModeState
        {
            get { return m_eInstallModeState; }
            set { m_eInstallModeState = value; OnPropertyChanged("eInstallModeState"); }
        }

        public InstallModeState eUninstallModeState
        {
            get { return m_eUninstallModeState; }
            set { m_eUninstallModeState = value; OnPropertyChanged("eUninstallModeState"); }
        }

        public bool UpdateEnabled_Major
        {
            get { return m_bUpdateEnabled_Major; }
            set { m_bUpdateEnabled_Major = value; OnPropertyChanged("UpdateEnabled_Major"); }
        }

        public bool UpdateEnabled_Minor
        {
            get { return m_bUpdateEnabled_Minor; }
            set { m_bUpdateEnabled_Minor = value; OnPropertyChanged("UpdateEnabled_Minor"); }
        }

        /// <summary>
        /// The DisableProtectedAudioDG state read at start; -1 when it was not recorded.
        /// </summary>
        public int nAudioKeyStatus { get; set; } = -1;

        public bool bUpdateAudioReg { get; set; }

        /// <summary>
        /// Pushed to Burn with the plan, so the package creates its shortcuts only when true.
        /// </summary>
        public bool bIsNeedShortCut { get; set; } = true;

        public Visibility vDriverCheckVisibility
        {
            get { return m_vDriverCheckVisibility; }
            set { m_vDriverCheckVisibility = value; OnPropertyChanged("vDriverCheckVisibility"); }
        }

        public Visibility vGC510Visibility
        {
            get { return m_vGC510Visibility; }
            set { m_vGC510Visibility = value; OnPropertyChanged("vGC510Visibility"); }
        }

        /// <summary>
        /// Set by Finish and Restart, so that the close that follows is not taken for a cancel.
        /// </summary>
        public bool bIsComplete { get; set; }

        /// <summary>
        /// The page shown; kept in Singleton.nCurrentPageNumber, which the silent path sets too.
        /// </summary>
        public int nCurrentPageNumber
        {
            get { return Singleton.nCurrentPageNumber; }
            set { Singleton.nCurrentPageNumber = value; OnPropertyChanged("nCurrentPageNumber"); }
        }

        public bool bIsMainAPCheck
        {
            get { return m_bIsMainAPCheck; }
            set { m_bIsMainAPCheck = value; OnPropertyChanged("bIsMainAPCheck"); }
        }

        public bool bIsDriverCheck
        {
            get { return m_bIsDriverCheck; }
            set { m_bIsDriverCheck = value; OnPropertyChanged("bIsDriverCheck"); }
        }

        public bool bIsReDetectUpdate { get; set; }

        public bool bIsCompleteInstallCheck
        {
            get { return m_bIsCompleteInstallCheck; }
            set { m_bIsCompleteInstallCheck = value; OnPropertyChanged("bIsCompleteInstallCheck"); }
        }

        public bool bUnInstallAPOnly { get; set; }

        /// <summary>
        /// The apply's overall progress, 0 to 100.
        /// </summary>
        public int nProgress
        {
            get { return m_nProgress; }
            set { m_nProgress = value; OnPropertyChanged("nProgress"); }
        }

        public ICommand InstallCommand { get; private set; }

        /// <summary>
        /// A major update is an install too: Burn removes the related older bundle within the same
        /// apply.
        /// </summary>
        public ICommand UpdateInstallCommand
        {
            get { return InstallCommand; }
        }

        public ICommand UninstallCommand { get; private set; }

        public ICommand CancelCommand { get; private set; }

        public string GetSystemFolder()
        {
            return Environment.GetFolderPath(Environment.SpecialFolder.System);
        }

        private void Install()
        {
            model.BootstrapperApplication.Engine.NumericVariables["NeedShortCut"] = bIsNeedShortCut ? 1 : 0;
            model.PlanAndApply(LaunchAction.Install);
        }

        /// <summary>
        /// A complete uninstall also removes every listed driver, a custom one the drivers left
        /// selected on the driver page, before the engine itself is removed.
        /// </summary>
        private void Uninstall(MainWindow view)
        {
            if (view != null && (eUninstallModeState == InstallModeState.CompleteUninstall || eUninstallModeState == InstallModeState.CustomUninstall))
            {
                var drivers = eUninstallModeState == InstallModeState.CompleteUninstall ? view.DriverListView.Items : view.DriverListView.SelectedItems;
                foreach (ListViewItem item in drivers.OfType<ListViewItem>().ToList())
                {
                    Tool.ExecuteNet("cmd.exe", "/c \"" + item.Tag + "\"", -1);
                }
            }
            model.PlanAndApply(LaunchAction.Uninstall);
        }

        /// <summary>
        /// Runs on every close of the window. A close before the end cancels with the user-exit
        /// result; either way the dispatcher shuts down, so Run goes on to quit Burn.
        /// </summary>
        private void Cancel()
        {
            if (!bIsComplete)
            {
                model.Cancel();
            }
            Singleton.Dispatcher.InvokeShutdown();
        }

        /// <summary>
        /// Burn writes BootstrapperApplicationData.xml beside this assembly, with the installed
        /// size of each package.
        /// </summary>
        private static long GetPackagesSize()
        {
            try
            {
                string path = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "BootstrapperApplicationData.xml");
                return XDocument.Load(path).Descendants().Where(x => x.Name.LocalName == "WixPackageProperties")
                    .Sum(x => (long?)x.Attribute("InstalledSize") ?? 0);
            }
            catch (Exception)
            {
                return 0;
            }
        }

        private class RelayCommand : ICommand
        {
            private readonly Action<object> execute;

            public RelayCommand(Action<object> execute)
            {
                this.execute = execute;
            }

            public event EventHandler CanExecuteChanged { add { } remove { } }

            public bool CanExecute(object parameter)
            {
                return true;
            }

            public void Execute(object parameter)
            {
                execute(parameter);
            }
        }
    }
}
