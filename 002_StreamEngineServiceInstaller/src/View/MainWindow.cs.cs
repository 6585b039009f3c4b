/*
 * Runs the installer wizard window. The window binds to the install view model and moves between
 * numbered pages (welcome, type, option, destination, installing, complete, uninstall type,
 * uninstalling, driver select) by setting nCurrentPageNumber from the Next and Back handlers. The
 * constructor fills localized labels and the license text, picks a default install folder and
 * records board information to text files. Install, update and uninstall requests first stop the
 * engine service and related processes, then hand a view model command to CommandThread workers
 * along with a completion watcher. Finish, restart and cancel handlers write final settings
 * through Tool and close the window, whose Closed handler runs the cancel command. State is shared
 * through the vm field and the Singleton globals.
 */
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Management;
using System.Reflection;
using System.ServiceProcess;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Markup;
using System.Windows.Navigation;
using System.Windows.Threading;
using StreamEngineService_Installer.TOOL;
using StreamEngineService_Installer.VIEWMODEL;
using StreamEngineService_Installer.View.WINDOWS;

namespace StreamEngineService_Installer.View
{
    /// <summary>
    /// MainWindow.xaml 的互動邏輯
    /// </summary>
    public partial class MainWindow : Window, IComponentConnector
    {
        /// <summary>
        /// Same object as the DataContext, so XAML bindings see the page number, checkboxes and
        /// install path that these handlers set.
        /// </summary>
        private InstallViewModel vm;

        /// <summary>
        /// InitializeComponent must run before LoadNewLanguage and LoadLicense, because both write
        /// to named controls that the XAML creates. The constructor ends with the driver-check
        /// panel collapsed and the GC510 panel hidden, whatever the board probe found.
        /// </summary>
        public MainWindow(InstallViewModel viewModel)
        {
            InitializeComponent();

            // The helper is built with this window before any label is resolved, and it is not
            // kept in a field.
            CulturesHelper cultures = new CulturesHelper(this);
            LoadNewLanguage();
            LoadLicense();
            this.DataContext = viewModel;
            vm = viewModel;
            // The splash screen waits for the Loaded event, so it stays up until this window has
            // been laid out.
            Loaded += delegate
            {
                Singleton.Model.Engine.CloseSplashScreen();
            };

            // Every way of closing the window runs the cancel command with this window as
            // parameter. That includes the base.Close calls in the button handlers below.
            this.Closed += delegate(object sender, EventArgs e)
            {
                viewModel.CancelCommand.Execute(this);
            };

            // A 32-bit OS has one Program Files folder. On a 64-bit OS the x86 Program Files
            // folder is chosen instead. In both cases the fixed vendor subfolder is appended to
            // form the default install path.
            if (!Environment.Is64BitOperatingSystem)
            {
                vm.strInstallPath = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles) + @"\AVerMedia";
            }
            else
            {
                vm.strInstallPath = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86) + @"\AVerMedia";
            }

            // The outer handler swallows any exception from the board query or the checks below. A
            // failed probe leaves the view model defaults in place and the window still opens.
            try
            {
                // The board info carries manufacturer, product, version and id strings. A null
                // manufacturer would throw at ToLower below, and the outer catch would absorb it.
                BaseBoardInfo info = Tool.GetBaseBoard();               
                try
                {
                    // FileMode.Create truncates an existing file, so the file holds only this
                    // run's record. The "g" pattern gives short date plus short time, and
                    // DateTime.Today carries a midnight time.
                    DateTime now = DateTime.Today;
                    using (FileStream fileStream = new FileStream(@"C:\SystemBoardInfo.txt", FileMode.Create))
                    {
                        String aa = now.ToString("g");
                        Byte[] info1 = Encoding.Default.GetBytes("\r\n" + aa + "=============\r\nManufacturer:\t" + info.strManufacturer + "\r\nProductName:\t" + info.strProductName + "\r\nVersion:\t" + info.strVersion + "\r\nId:\t" + info.strId);
                        fileStream.Write(info1, 0, info1.Length);
                        fileStream.Flush();
                        fileStream.Close();
                    }
                }
                catch (System.IO.IOException)
                {
                    
                }


                // The first test lower-cases the manufacturer, so any letter case of the token
                // matches. For example, an all-capitals manufacturer name still gives a match.
                if ((info.strManufacturer.ToLower().Contains("milenor") || info.strManufacturer.Contains("MileNor")))
                {
                    // On a matching board the shortcut flag is turned off. On other boards it
                    // keeps the value the view model started with.
                    vm.bIsNeedShortCut = false;
                    try
                    {
                        DateTime now = DateTime.Today;
                        // The result file records which branch ran and is overwritten on every
                        // run.
                        using (FileStream fileStream = new FileStream(@"C:\SystemBoardInfoResult.txt", FileMode.Create))
                        {
                            String aa = now.ToString("g");
                            Byte[] info1 = Encoding.Default.GetBytes("\r\nFound MileNor");
                            fileStream.Write(info1, 0, info1.Length);
                            fileStream.Flush();
                            fileStream.Close();
                        }
                    }
                    catch (System.IO.IOException)
                    {

                    }
                }
                else
                {
                    // Other manufacturers are written directly after "Found" with no separator.
                    // For example, manufacturer "ABC" produces the text "FoundABC".
                    try
                    {
                        DateTime now = DateTime.Today;
                        using (FileStream fileStream = new FileStream(@"C:\SystemBoardInfoResult.txt", FileMode.Create))
                        {
                            String aa = now.ToString("g");
                            Byte[] info1 = Encoding.Default.GetBytes("\r\nFound" + info.strManufacturer);
                            fileStream.Write(info1, 0, info1.Length);
                            fileStream.Flush();
                            fileStream.Close();
                        }
                    }
                    catch (System.IO.IOException)
                    {

                    }
                }

                // The probe looks under the public Documents folder for an Rtx directory holding a
                // Main or Model subfolder. The flag becomes true once either subfolder holds at
                // least one file.
                bool bHasRtxFile = false;
                try
                {
                    string strRtxPath = Environment.GetFolderPath(Environment.SpecialFolder.CommonDocuments) + "\\AI01\\DorteRo CamEngine\\Rtx";
                    if (System.IO.Directory.Exists(strRtxPath))
                    {
                        if (System.IO.Directory.Exists(strRtxPath + "\\Main") ||
                            System.IO.Directory.Exists(strRtxPath + "\\Model"))
                        {
                            if (System.IO.Directory.Exists(strRtxPath + "\\Main"))
                            {
                                var fileList = System.IO.Directory.GetFiles(strRtxPath + "\\Main");
                                if (fileList != null && fileList.Count() > 0) { bHasRtxFile = true; }
                            }

                            // Model is listed only when Main gave no files. Any IO error during
                            // the probe is swallowed, and the flag stays false.
                            if (!bHasRtxFile && System.IO.Directory.Exists(strRtxPath + "\\Model"))
                            {
                                var fileList = System.IO.Directory.GetFiles(strRtxPath + "\\Model");
                                if (fileList != null && fileList.Count() > 0) { bHasRtxFile = true; }
                            }
                        }
                    }
                }
                catch { }
            }
            catch (Exception)
            {
            }
            // These two panel states are set after the probe, whether it succeeded or not.
            vm.vDriverCheckVisibility = Visibility.Collapsed;
            vm.vGC510Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// These names build the paths and process names. STREAM_ENGINE_PATH is the install
        /// subfolder. SERVICE_NAME is both the service name used with "net stop" and the base name
        /// of its executable. CAMENGINE_AP_NAME gets "3" or "4" appended to form two process names.
        /// The fields are static but not readonly.
        /// </summary>
        private static string STREAM_ENGINE_PATH = "DorteRo CamEngine";
        private static string SERVICE_NAME = "CamEngineService";
        private static string JALNELIO_NAME = "JalneLio";
        private static string CAMENGINE_AP_NAME = "CamEngineV";
        private static string PROJECT_NAME = "CamEngine";

        /// <summary>
        /// Stopping steps come first. Each sits in its own try, so one failure does not skip the
        /// next. Then the registry flag CheckIsInstallNow is set to "true", SERVICE_NAME processes
        /// are killed, and the completion watcher and the install or update command are started on
        /// CommandThread workers. If anything in that main block throws, the flag is written back
        /// as "false".
        /// </summary>
        public void OnInstallCkick()
        {
            try
            {
                // The service name is quoted so a name containing spaces stays one argument to the
                // net command.
                Tool.ExecuteNet("net", "stop \"" + Tool.CamEngineServiceName + "\"", -1);
                Tool.KillProcessesByName(Tool.CamEngineServiceName);
            }
            catch
            {

            }
            try
            {
                Tool.KillProcessesByName(JALNELIO_NAME);
            }
            catch
            {

            }
            try
            {
                Tool.SettingValue(@"SOFTWARE\DorteRo\CamEngines\Setting", "CheckIsInstallNow", "true");

                Assembly currentAssembly = Assembly.GetExecutingAssembly();
                FileInfo f = new FileInfo(currentAssembly.Location);
                // A false result from the kill is treated as a blocking failure. The error state
                // goes to shared memory, a warning is shown and the installer is cancelled.
                if (!Tool.KillProcessesByName(SERVICE_NAME))
                {
                    Singleton.oShareMemoryFunction.SendCurrentState("[OnInstallCkick][Error]");
                    Tool.InstallWarningMassage();
                    Tool.CancelInstaller(false);
                }

                Tool.SettingValue(@"SOFTWARE\DorteRo\CamEngines\Setting", "CheckIsInstallNow", "true");

                // The completion watcher is started before the command and is keyed to the current
                // install number held in Singleton.
                CommandThread.tCheckCompleteThread(this, Singleton.nCurrentInstallNumber);
                // Only a major update chooses UpdateInstallCommand. Every other case, minor
                // updates included, runs the plain install command.
                if (vm.UpdateEnabled_Major)
                {
                    CommandThread.tCommandThread(vm.UpdateInstallCommand, this);
                }
                else
                {
                    CommandThread.tCommandThread(vm.InstallCommand, this);
                }
            }
            catch
            (Exception)
            {
                Tool.SettingValue(@"SOFTWARE\DorteRo\CamEngines\Setting", "CheckIsInstallNow", "false");
            }
        }
        /// <summary>
        /// Each step is wrapped in its own try, so the sequence continues past failures. The
        /// sequence stops and unregisters the service, kills both app processes, stops and kills
        /// the service again by its short name, and resolves the installed path. It then
        /// unregisters the service executable and the DLLs, kills the remaining process, and
        /// finally starts the watcher and the uninstall command.
        /// </summary>
        public void OnUninstallCkick()
        {
            try
            {
                Tool.ExecuteNet("net", "stop \"" + Tool.CamEngineServiceName + "\"", -1);
                Tool.KillProcessesByName(Tool.CamEngineServiceName);
                Tool.RegisterCamEngineService(false);
                // The one-second pause runs on the calling thread. When called from OnNextClick
                // that is the UI thread, so the window does not respond during it.
                System.Threading.Thread.Sleep(1000);
            }
            catch
            {

            }
            try
            {
                // Two process names are built from the prefix, for example CAMENGINE_AP_NAME
                // followed by "3".
                Tool.KillProcessesByName(CAMENGINE_AP_NAME + "3");
                Tool.KillProcessesByName(CAMENGINE_AP_NAME + "4");
            }
            catch
            {

            }

            try
            {
                Tool.ExecuteNet("net", "stop " + SERVICE_NAME, -1);
            }
            catch
            {

            }
            try
            {
                // As on install, a false result from the kill shows the uninstall warning and
                // cancels the installer, and the state is sent to shared memory first.
                if (!Tool.KillProcessesByName(SERVICE_NAME))
                {
                    Singleton.oShareMemoryFunction.SendCurrentState("[OnUninstallCkick][Error]");
                    Tool.UninstallWarningMassage();
                    Tool.CancelInstaller(false);
                }
            }
            catch
            {

            }

            try
            {
                // The shared view model path is replaced by the value from Tool.GetOrginalPath, so
                // the unregister and DLL steps below use it. If the call throws, the path computed
                // in the constructor stays.
                Singleton.InstallViewModel.strInstallPath = Tool.GetOrginalPath();
            }
            catch
            {

            }

            try
            {
                // The executable path is the install path, then STREAM_ENGINE_PATH, then "x86",
                // then SERVICE_NAME with ".exe". For example, an install path of "D:\Apps" puts
                // the executable in D:\Apps\(subfolder)\x86. The executable is run with
                // "-UnregServer" and 3000 as the timeout-style argument.
                Tool.Execute(Singleton.InstallViewModel.strInstallPath + "\\" + STREAM_ENGINE_PATH + "\\x86\\" + SERVICE_NAME + ".exe", "-UnregServer", true, 3000, true);
            }
            catch
            {

            }

            try
            {
                Tool.DLLReg_UnReg(Singleton.InstallViewModel.strInstallPath);
            }
            catch
            {

            }

            try
            {
                Tool.KillProcessesByName(JALNELIO_NAME);
            }
            catch
            {

            }

            // Same order as install: the watcher starts first, then the uninstall command runs on
            // a worker thread.
            CommandThread.tCheckCompleteThread(this, Singleton.nCurrentInstallNumber);
            CommandThread.tCommandThread(vm.UninstallCommand, this);
        }

        /// <summary>
        /// Nothing happens unless the user confirms in the cancel prompt. Silent installs also
        /// reset safe mode before the state is sent and the window closes.
        /// </summary>
        private void OnCloseClick(object sender, RoutedEventArgs e)
        {
            if (Tool.CancelMessage())
            {
                if (Singleton.bSilentInstall)
                {
                    Tool.SafeModeInit(false);
                }
                // Only CanExecute is called here. The command's Execute is reached through the
                // Closed handler that base.Close triggers.
                Singleton.InstallViewModel.CancelCommand.CanExecute(this);
                Singleton.oShareMemoryFunction.SendCurrentState("[OnCancelClick][Cancel]");
                base.Close();
            }
        }
        /// <summary>
        /// bIsComplete is set before the sender check, so it is set even when the sender is not a
        /// toggle button. The reboot is reached only for a toggle button. An "Uninstall" tag writes
        /// the uninstall after-finished settings, while an "Install" tag writes nothing before
        /// rebooting.
        /// </summary>
        private void OnRestartClick(object sender, RoutedEventArgs e)
        {
            vm.bIsComplete = true;
            HCToggleButton btn = sender as HCToggleButton;
            if (btn == null)
            {
                return;
            }
            switch (btn.Tag.ToString())
            {
                case "Install":
                    break;
                case "Uninstall":
                    {
                        Tool.SettingAfterFinished(false);
                    }
                    break;
                default:
                    break;
            }
            string systemDirectory = Environment.GetFolderPath(Environment.SpecialFolder.System);
            // shutdown.exe is taken from the System folder. The arguments "-f -r -t 0" force
            // running programs to close, request a restart and set a zero-second delay.
            FileInfo executable = new FileInfo(systemDirectory + @"\shutdown.exe");

            Process rebootProcess = new Process
            {
                StartInfo =
                {
                    FileName = executable.FullName,
                    WorkingDirectory = executable.DirectoryName,
                    Arguments = "-f -r -t 0",
                    UseShellExecute = false,
                    RedirectStandardOutput = true,
                    CreateNoWindow = true,
                }
            };
            rebootProcess.Start();
            base.Close();
        }
        /// <summary>
        /// Going back from the destination page re-checks both the main-AP and the driver boxes.
        /// Pages 4 to 6 have no back target, and pages 7 and 8 both return to page 6.
        /// </summary>
        private void OnBackClick(object sender, RoutedEventArgs e)
        {
            switch (vm.nCurrentPageNumber)
            {
                case 1:         //type select
                    vm.nCurrentPageNumber = 0;
                    break;
                case 2:         //option select
                    vm.nCurrentPageNumber = 1;
                    break;
                case 3:         //destination
                    vm.bIsMainAPCheck = true;
                    vm.bIsDriverCheck = true;
                    vm.nCurrentPageNumber = 2;
                    break;
                case 4:         //installing
                case 5:         //complete
                case 6:         //uninstall select
                    break;
                case 7:         //uninstallling
                case 8:         //Driver select
                    vm.nCurrentPageNumber = 6;
                    break;
                default:
                    break;
            }
        }
        /// <summary>
        /// Behaves the same as OnCloseClick, including the state string sent to shared memory.
        /// </summary>
        private void OnCancelClick(object sender, RoutedEventArgs e)
        {
            if (Tool.CancelMessage())
            {
                if (Singleton.bSilentInstall)
                {
                    Tool.SafeModeInit(false);
                }
                Singleton.InstallViewModel.CancelCommand.CanExecute(this);
                Singleton.oShareMemoryFunction.SendCurrentState("[OnCancelClick][Cancel]");
                base.Close();
            }
        }
        /// <summary>
        /// Clearing the detect-finished flag before Detect stops a true value left from an earlier
        /// detection from being read as this detection's result. The install step then runs through
        /// the same path as a normal install.
        /// </summary>
        public void UpdateMode()
        {
            vm.bIsReDetectUpdate = true;
            Singleton.bIsDetectFinished = false;
            Singleton.Model.Engine.Detect();
            CommandThread.tWaitDetectFinishedThread();
            OnInstallCkick();

        }
        /// <summary>
        /// Pages 1 (with an update), 2 (complete install) and 3 each run the OS version check and
        /// then start tUpdateAndInstallThread with a state in Singleton.eState. Page 6 branches on
        /// the uninstall mode, and page 8 starts the uninstall. Pages 4, 5 and 7 ignore Next.
        /// </summary>
        private void OnNextClick(object sender, RoutedEventArgs e)
        {
            switch (vm.nCurrentPageNumber)
            {
                case 0:         //welcome
                    vm.nCurrentPageNumber = 1;
                    break;
                case 1:         //type select
                                //update enabled in auto installer only
                    if (vm.UpdateEnabled_Major || vm.UpdateEnabled_Minor)
                    {
                        //calling update
                        try
                        {
                            // An OS major version below 10 shows a warning. An OK or NONE result
                            // cancels the installer, and any other button lets the flow continue.
                            // Exceptions from the check are swallowed so they do not block the
                            // next steps.
                            if (Tool.GetOsMajorVersion() < 10.0)
                            {
                                MessageWindow.Button button3 = Tool.InstallWarningMassage_SystemIsNotWin10();
                                if (button3 == MessageWindow.Button.OK || button3 == MessageWindow.Button.NONE)
                                {
                                    Singleton.oShareMemoryFunction.SendCurrentState("[OnNextClick1][Cancel]");
                                    Tool.CancelInstaller(false);
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                        }

                        // The update path jumps straight to page 4 and skips the option and
                        // destination pages. It targets the path from Tool.GetOrginalPath, not one
                        // chosen in the UI.
                        vm.nCurrentPageNumber = 4;
                        vm.bIsMainAPCheck = true;
                        vm.bIsDriverCheck = true;
                        vm.strInstallPath = Tool.GetOrginalPath();
                        Singleton.BootModel.SetTargetFolderPath(vm.strInstallPath);
                        Singleton.BootModel.SetInstallFilesSize(Convert.ToString(Singleton.InstallViewModel.lInstallFileSize));
                        //Backup
                        RegistryTool.CopyAllSetting(4, true);
                        // The registry setting groups are copied before anything is stopped or
                        // unregistered.
                        RegistryTool.CopyAllSetting(3, true);
                        RegistryTool.CopyAllSetting(5, true);
                        RegistryTool.CopyAllSetting(6, true);
                         
                        //StopService
                        Tool.KillProcessesByName(CAMENGINE_AP_NAME + "3");
                        // Both app processes are killed before the service is stopped.
                        Tool.KillProcessesByName(CAMENGINE_AP_NAME + "4");

                        // The service is stopped by its short name. A failed kill of its processes
                        // then cancels the installer, as in OnInstallCkick.
                        Tool.ExecuteNet("net", "stop " + SERVICE_NAME, -1);
                        if (!Tool.KillProcessesByName(SERVICE_NAME))
                        {
                            Singleton.oShareMemoryFunction.SendCurrentState("[OnNextClick11][Error]");
                            Tool.InstallWarningMassage();
                            Tool.CancelInstaller(false);
                        }

                        // The subfolder is appended only when the path does not already contain
                        // it. For example, "C:\X" becomes "C:\X" plus the subfolder, while a path
                        // already ending in the subfolder is used as is. The match is made
                        // anywhere in the path, not only at its end.
                        string SubFolder = "";
                        if (!Singleton.InstallViewModel.strInstallPath.Contains("\\" + STREAM_ENGINE_PATH))
                        {
                            SubFolder = "\\" + STREAM_ENGINE_PATH;
                        }

                        // Each file is passed in quotes so paths with spaces stay one argument,
                        // and each call uses the same false flag. The eleven files are 64-bit ones
                        // at the root and _x86 variants under the x86 folder.
                        Tool.RegistGraph("\"" + Singleton.InstallViewModel.strInstallPath + SubFolder + "\\DeviceMaster.dll\"", false);
                        Tool.RegistGraph("\"" + Singleton.InstallViewModel.strInstallPath + SubFolder + "\\x86\\avmhc_86.ax\"", false);
                        Tool.RegistGraph("\"" + Singleton.InstallViewModel.strInstallPath + SubFolder + "\\avmhc.ax\"", false);
                        Tool.RegistGraph("\"" + Singleton.InstallViewModel.strInstallPath + SubFolder + "\\x86\\avmsm_x86.ax\"", false);
                        Tool.RegistGraph("\"" + Singleton.InstallViewModel.strInstallPath + SubFolder + "\\avmsm.ax\"", false);
                        Tool.RegistGraph("\"" + Singleton.InstallViewModel.strInstallPath + SubFolder + "\\avmcallback.ax\"", false);
                        Tool.RegistGraph("\"" + Singleton.InstallViewModel.strInstallPath + SubFolder + "\\x86\\avmcallback_x86.ax\"", false);
                        Tool.RegistGraph("\"" + Singleton.InstallViewModel.strInstallPath + SubFolder + "\\Dump.ax\"", false);
                        Tool.RegistGraph("\"" + Singleton.InstallViewModel.strInstallPath + SubFolder + "\\x86\\Dump_x86.ax\"", false);
                        Tool.RegistGraph("\"" + Singleton.InstallViewModel.strInstallPath + SubFolder + "\\x86\\avmvirtualsource_x86.ax\"", false);
                        Tool.RegistGraph("\"" + Singleton.InstallViewModel.strInstallPath + SubFolder + "\\avmvirtualsource.ax\"", false);
                        // The state is set before the worker starts, so the thread sees Update.
                        Singleton.eState = RECentralState.Update;
                        CommandThread.tUpdateAndInstallThread();
                        break;
                    }
                    else
                    {
                        // Without any update, Next moves on to the option page.
                        vm.nCurrentPageNumber = 2;
                    }
                    break;
                case 2:         //option select
                    // A complete install skips the destination page and uses the current
                    // strInstallPath. That is the constructor's default unless the user browsed to
                    // another folder. This branch also records the path in
                    // cInstallInfo.InstallLocation.
                    if (vm.bIsCompleteInstallCheck)
                    {
                        //installing
                        try
                        {
                            if (Tool.GetOsMajorVersion() < 10.0)
                            {
                                MessageWindow.Button button3 = Tool.InstallWarningMassage_SystemIsNotWin10();
                                if (button3 == MessageWindow.Button.OK || button3 == MessageWindow.Button.NONE)
                                {
                                    Singleton.oShareMemoryFunction.SendCurrentState("[OnNextClick2][Cancel]");
                                    Tool.CancelInstaller(false);
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                        }

                        vm.nCurrentPageNumber = 4;
                        vm.bIsMainAPCheck = true;
                        vm.bIsDriverCheck = true;
                        Singleton.BootModel.SetTargetFolderPath(vm.strInstallPath);
                        Singleton.BootModel.SetInstallFilesSize(Convert.ToString(Singleton.InstallViewModel.lInstallFileSize));
                        Singleton.cInstallInfo.InstallLocation = vm.strInstallPath;
                        Singleton.eState = RECentralState.Install;
                        CommandThread.tUpdateAndInstallThread();
                    }
                    else
                    {
                        // A custom install moves to the destination page.
                        vm.nCurrentPageNumber = 3;
                    }
                    break;
                case 3:         //destination
                    try
                    {
                        if (Tool.GetOsMajorVersion() < 10.0)
                        {
                            MessageWindow.Button button3 = Tool.InstallWarningMassage_SystemIsNotWin10();
                            if (button3 == MessageWindow.Button.OK || button3 == MessageWindow.Button.NONE)
                            {
                                Singleton.oShareMemoryFunction.SendCurrentState("[OnNextClick3][Cancel]");
                                Tool.CancelInstaller(false);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                    }

                    // Unlike the complete path, this path leaves the main-AP and driver checkboxes
                    // as the user set them.
                    vm.nCurrentPageNumber = 4;
                    Singleton.BootModel.SetTargetFolderPath(vm.strInstallPath);
                    Singleton.BootModel.SetInstallFilesSize(Convert.ToString(Singleton.InstallViewModel.lInstallFileSize));
                    Singleton.eState = RECentralState.Install;
                    CommandThread.tUpdateAndInstallThread();
                    break;
                case 4:         //installing
                    break;
                case 5:         //complete
                    break;
                case 6:         //uninstall select
                    // AP-only and complete uninstall are handled the same way here. Custom
                    // uninstall goes to the driver selection page first. Any other mode leaves the
                    // page unchanged.
                    if (vm.eUninstallModeState == InstallModeState.ApOnlyUninstall)
                    {
                        vm.nCurrentPageNumber = 7;
                        OnUninstallCkick();
                    }
                    else if (vm.eUninstallModeState == InstallModeState.CompleteUninstall)
                    {
                        vm.nCurrentPageNumber = 7;
                        OnUninstallCkick();
                    }
                    else if (vm.eUninstallModeState == InstallModeState.CustomUninstall)
                    {
                        vm.nCurrentPageNumber = 8;
                    }
                    break;
                case 7:         //uninstallling
                    break;
                case 8:         //Driver select
                    // Leaving driver selection goes straight into the uninstall.
                    vm.nCurrentPageNumber = 7;
                    OnUninstallCkick();
                    break;

                default:
                    break;
            }
        }
        /// <summary>
        /// An "Install" tag writes the finished settings with true. An "Uninstall" tag writes them
        /// with false and also deletes a folder under the common application data folder, ignoring
        /// any error. The window closes only when the sender is a toggle button.
        /// </summary>
        private void OnFinishedClick(object sender, RoutedEventArgs e)
        {
            vm.bIsComplete = true;
            HCToggleButton btn = sender as HCToggleButton;
            if (btn == null)
            {
                return;
            }
            switch (btn.Tag.ToString())
            {
                case "Install":
                    {
                        Tool.SettingAfterFinished(true);
                    }
                    break;
                case "Uninstall":
                    {
                        Tool.SettingAfterFinished(false);
                        try
                        {
                            string roamingPath = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "\\DorteRoEngine.4.0";
                            var backupDirectoryMain = new DirectoryInfo(roamingPath);
                            if (backupDirectoryMain.Exists)
                            {
                                // Passing true deletes the folder recursively. Without it, a
                                // non-empty folder would raise an IOException.
                                backupDirectoryMain.Delete(true);
                            }
                        }
                        catch { }
                    }
                    break;
                default:
                    break;
            }
            base.Close();
        }

       
        /// <summary>
        /// The tag is compared without regard to case, and any other tag leaves the flag unchanged.
        /// The flag decides on page 2 whether to install at once or show the destination page.
        /// </summary>
        private void OnInstallModeCheck(object sender, RoutedEventArgs e)
        {
            HCRadioButton btn = sender as HCRadioButton;
            if (btn == null)
                return;
            if (btn.Tag.ToString().Equals("Complete", StringComparison.InvariantCultureIgnoreCase))
            {
                vm.bIsCompleteInstallCheck = true;
            }
            else if (btn.Tag.ToString().Equals("Custom", StringComparison.InvariantCultureIgnoreCase))
            {
                vm.bIsCompleteInstallCheck = false;
            }
        }
        /// <summary>
        /// A folder is accepted only if it exists. The path is kept even when space is short, and
        /// only a warning is shown. For example, needing 500 with 300 remaining shows the warning
        /// but still keeps the folder. Any exception, from the dialog or the space query, is
        /// swallowed.
        /// </summary>
        private void OnBrowseClick(object sender, RoutedEventArgs e)
        {
            try
            {
                System.Windows.Forms.FolderBrowserDialog folderBrowserDialog = new System.Windows.Forms.FolderBrowserDialog();
                System.Windows.Forms.DialogResult result = folderBrowserDialog.ShowDialog();
                if (result == System.Windows.Forms.DialogResult.OK)
                {
                    if (!Directory.Exists(folderBrowserDialog.SelectedPath))
                        return;
                    vm.strInstallPath = folderBrowserDialog.SelectedPath;
                    long space = Tool.GetRemainSize(vm.strInstallPath);
                    if (vm.lInstallFileSize > space)
                    {
                        string a = TryFindResource("LAB_INSTALL_TYPE_COMPLETE") as string;
                        string b = TryFindResource("LAB_MSG_PATH_FAIL") as string;
                        Tool.WaringMessage(a, b, Singleton.View);
                    }
                }
            }
            catch
            {
            }
        }
        /// <summary>
        /// The link's absolute URI goes to Process.Start. Setting Handled stops WPF from also
        /// navigating.
        /// </summary>
        private void OpenWebsiteInBrowser(object sender, RequestNavigateEventArgs e)
        {
            Hyperlink link = sender as Hyperlink;
            Uri uri = link.NavigateUri;
            Process.Start(new ProcessStartInfo(uri.AbsoluteUri));
            e.Handled = true;
        }
        /// <summary>
        /// Builds one list item per installed driver, showing its display name and carrying its
        /// uninstall string in Tag. With no drivers the method returns early and the list's
        /// ItemsSource is left as it was. Otherwise every item is preselected.
        /// </summary>
        private void SetDriverList()
        {
            List<ListViewItem> m_ListViewItems = new List<ListViewItem>();
            List<DriverInfo> lstInfo = new List<DriverInfo>();

            Tool.GetAVerDriverInfo(ref lstInfo);
            if (lstInfo.Count == 0)
                return;
            foreach (var item in lstInfo)
            {
                ListViewItem lv = new ListViewItem();
                // The template is looked up once per item from MainGrid's resources. FindResource
                // throws if the key cannot be found.
                lv.ContentTemplate = MainGrid.FindResource("ListViewTemplate") as DataTemplate;
                lv.Content = item.DisplayName;
                lv.Tag = item.UninstallString;
                m_ListViewItems.Add(lv);
            }
            DriverListView.ItemsSource = m_ListViewItems;
            DriverListView.SelectAll();

        }

        /// <summary>
        /// DragMove lets the user drag the window from any part it is wired to. It needs the left
        /// mouse button to be down.
        /// </summary>
        private void WindowDraging(object sender, MouseButtonEventArgs e)
        {
            DragMove();
        }
        /// <summary>
        /// Runs together with the constructor's Loaded delegate. It fills the driver list and sets
        /// AP-only uninstall as the default choice.
        /// </summary>
        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            SetDriverList();
            vm.bUnInstallAPOnly = true;
        }

        /// <summary>
        /// The agreement text is set in code, with "\n\r" between lines. UpdateLayout then forces a
        /// layout pass with the new text.
        /// </summary>
        void LoadLicense()
        {
            LicenseText.Text = "End User License Agreement\n\r" +
                "This agreement is a legal agreement between you, the End User or Qualified End User, and DorteRo Technologies, Inc. (\"DorteRo\").Do not install or use the Files until you have read and accepted all of the license terms." +
                "By installing or using this Software and/ or Files, you accept the terms and conditions of this license agreement\n\r" +
                "\n\r" +
                "*End User\n\r" +
                "End User means the person who purchases DorteRo products distributed with a diskette containing the Software.\n\r" +
                "\n\r" +
                "* Qualified End User\n\r" +
                "For the purpose of update or upgrade, End User who purchases DorteRo product which includes hardware and Software can download and use the Files provided in DorteRo Website.\n\r" +
                "\n\r" +
                "*Files\n\r" +
                "Any File including without limitation AP, drivers and documentations as well as any future versions, improvements, developments, programming fixes, updates and upgrades thereof, provided in the DorteRo Website for Qualified End User.\n\r" +
                "\n\r" +
                "* GRANT OF LICENSE" +
                "\n\r" +
                "DorteRo, as licensor, grants to you the licensee, a non - exclusive right to install and use the Software and / or Files in accordance with the terms contained in this license.\n\r" +
                "\n\r" +
                "* OWNERSHIP OF SOFTWARE / FILES\n\r" +
                "DorteRo retains the copyright, title and ownership of the Software and / or Files.Use of the Software and / or Files is subject to the copyright laws of Taiwan and the competent laws.Use of any of the Software and / or Files in any manner that would violate the copyright laws of Taiwan and the country in which you are using the Software and / or Files is expressly forbidden. Further preproduction or redistribution of any Software and/ or Files is expressly prohibited, unless such preproduction or redistribution is expressly permitted by the license agreement accompanying or included with such Files.\n\r" +
                "\n\r" +
                "*TERM\n\r" +
                "This License shall continue for as long as you use the Software and Files, except that it will terminate if you fail to comply with any term or condition of this Agreement.\n\r" +
                "\n\r" +
                "* LIMITED WARRANTY\n\r" +
                "DorteRo warrants the media on which the Software is furnished to be free of defects in material and workmanship, under normal use, for a period of ninety(90) days following the date of delivery to you.If there is defect in the media, it will be replaced free of charge.\n\r" +
                "\n\r" +
                "DorteRo's entire and exclusive liability and remedy shall be limited to either, at DorteRo's option, repair or replacement of the Software that does not meet DorteRo's limited warranty or refund of the fee you paid for the product with a dated proof of purchase.\n\r" +
                "\n\r" +
                "DorteRo and its suppliers do not and can not warrant the performance or results you may obtain by using the Software or the accompanying items. The foregoing states the sole and exclusive remedy for DorteRo's and its suppliers' breach of warranty.Except for the expressed warranty set forth above, DorteRo grants no other warranties as to non - infringement or third party rights, merchantability, or fitness for any particular purpose.No oral or written information or advice given by DorteRo, its resellers, agents, or employees shall create a warranty.\n\r" +
            " \n\r" +
                "\n\r" +
                "DorteRo dose not warrant the Files provided in the DorteRo Website.All Files available for download from the website are provided \"AS IS\" in connection with the Files, DorteRo makes no warranties of merchantability, fitness for a particular purpose, of title or of non - infringement of third party rights.Use of the Files is deeded acceptance of these terms.\n\r" +
                "\n\r" +
                "* LIMITATION OF LIABILITY\n\r" +
                "In no event will DorteRo be liable for any damages, including any loss of profits, or other incidental or consequential damages, arising out of your use or inability to use the Software or written material, even if DorteRo has been advised of the possibility of such damages.\n\r" +
                "\n\r" +
                "*EXPORT COMPLIANCE\n\r" +
                "You agree not to use or otherwise export or reexport, directly or indirectly, the Software and/or Files except as authorized by Taiwan law and the competent laws of the jurisdiction that Software and/or Files was obtained. The Software and/or Files may not be exported or reexported (i) to any U.S.embargoed country (currently Cuba, Iran, Libya, North Korea, Sudan and Syria) or(ii) to an end-user or end-use prohibited by Taiwan law or the laws of the jurisdiction that the Files was obtained.By downloading or using the Software and/or Files, you represent and warrant that you are not located in, under the control of, or a national or resident of any such country and are not a prohibited end-user or engaged in a prohibited end-use.\n\r" +
                "\n\r" +
                "DorteRo SDK is a software development kit only, and any third party libraries/components/applications/user interface/utilities(collectively referred to as \"Third Party Code\") you may need when using DorteRo SDK for your development, it is your responsibility to comply with Third Party Code restrictions and licensing requirements.You are required to procure license(s) from one or more third parties that may hold intellectual property rights applicable to any media decoding, encoding or transcoding technology (such as, for example, through use of an audio or video codec) and/or digital rights management capabilities of the Materials, if any.\n\r" +
                "\n\r" +
                "\n\r" +
                "* FONT\n\r" +
                "This font(Google fonts: Roboto) is licensed under the Apache License, Version 2.0. Please refer to the below link: Apache License, Version 2.0\n\r" +
                "\n\r" +
                "* LIBRARY LINK\n\r" +
                "To make this software work, it must be linked to the QT library, which is available under the GNU Lesser General Public License version 3.";
            this.UpdateLayout();
        }

        /// <summary>
        /// Each label reads a string from the current resource dictionaries. The labels that use
        /// string.Format insert PROJECT_NAME into the resource's placeholder. A missing format
        /// resource makes string.Format throw, and the catch then leaves every later label unset.
        /// </summary>
        void LoadNewLanguage()
        {
            try
            {
                INSTALL_LAB_MSG_INSTALL_WELCOME.Text = string.Format(this.TryFindResource("LAB_MSG_INSTALL_CONTENT") as string, PROJECT_NAME);
                INSTALL_LAB_NEXT1.Content = this.TryFindResource("LAB_NEXT") as string;
                INSTALL_LAB_CANCEL1.Content = this.TryFindResource("LAB_CANCEL") as string;
                INSTALL_LAB_REVIEW_LICENSE.Text = string.Format(this.TryFindResource("LAB_REVIEW_LICENSE") as string, PROJECT_NAME);
                INSTALL_LAB_ACCEPT_LICENSE.Text = this.TryFindResource("LAB_ACCEPT_LICENSE") as string;
                INSTALL_LAB_AGREE_IMPROVEMENT.Text = string.Format(this.TryFindResource("LAB_AGREE_IMPROVEMENT") as string, PROJECT_NAME);
                INSTALL_LAB_LEARN_MORE.Text = this.TryFindResource("LAB_LEARN_MORE") as string;
                INSTALL_LAB_BROWSE.Content = this.TryFindResource("LAB_BROWSER") as string;
                INSTALL_LAB_SPACE_REQUIRED.Text = this.TryFindResource("LAB_SPACE_REQUIRED") as string;
                INSTALL_LAB_SPACE_AVAILABLE.Text = this.TryFindResource("LAB_SPACE_AVAILABLE") as string;
                INSTALL_LAB_BACK2.Content = this.TryFindResource("LAB_BACK") as string;
                INSTALL_LAB_NEXT3.Content = this.TryFindResource("LAB_NEXT") as string;
                INSTALL_LAB_CANCEL3.Content = this.TryFindResource("LAB_CANCEL") as string;
                INSTALL_LAB_DESTINATION.Text = this.TryFindResource("LAB_DESTINATION") as string;
                INSTALL_LAB_BROWSE2.Content = this.TryFindResource("LAB_BROWSER") as string;
                INSTALL_LAB_SPACE_REQURED2.Text = this.TryFindResource("LAB_SPACE_REQUIRED") as string;
                INSTALL_LAB_SPACE_AVAILABLE2.Text = this.TryFindResource("LAB_SPACE_AVAILABLE") as string;
                INSTALL_LAB_DIR.Text = this.TryFindResource("LAB_DESTINATION") as string;
                INSTALL_LAB_BACK1.Content = this.TryFindResource("LAB_BACK") as string;
                INSTALL_LAB_NEXT2.Content = this.TryFindResource("LAB_NEXT") as string;
                INSTALL_LAB_CANCEL2.Content = this.TryFindResource("LAB_CANCEL") as string;
                INSTALL_LAB_BACK3.Content = this.TryFindResource("LAB_BACK") as string;
                INSTALL_LAB_NEXT4.Content = this.TryFindResource("LAB_NEXT") as string;
                INSTALL_LAB_CANCEL4.Content = this.TryFindResource("LAB_CANCEL") as string;
                INSTALL_LAB_MSG_INSTALLING.Text = string.Format(this.TryFindResource("LAB_MSG_INSTALLING") as string, PROJECT_NAME);
                INSTALL_LAB_MSG_INSTALL_COMPLETE.Text = string.Format(this.TryFindResource("LAB_MSG_INSTALL_COMPLETE") as string, PROJECT_NAME);
                INSTALL_LAB_FINISH1.Content = this.TryFindResource("LAB_FINISH") as string;
                INSTALL_LAB_UNINSTALL_TYPE.Text = this.TryFindResource("LAB_UNINSTALL_TYPE") as string;
                INSTALL_LAB_UNINSTALL_TYPE_ONLY_AP.Content = this.TryFindResource("LAB_REMOVE_ALL") as string;
                INSTALL_LAB_UNINSTALL_TYPE_ONLY_AP_WITHOUT_SETTING.Text = this.TryFindResource("LAB_UNINSTALL_TYPE_ONLY_AP_WITHOUT_SETTING") as string;
                INSTALL_LAB_NEXT5.Content = this.TryFindResource("LAB_NEXT") as string;
                INSTALL_LAB_CANCEL6.Content = this.TryFindResource("LAB_CANCEL") as string;
                INSTALL_LAB_MSG_UNINSTALLING.Text = string.Format(this.TryFindResource("LAB_MSG_UNINSTALLING") as string, PROJECT_NAME);
                INSTALL_LAB_DRIVER_SELECTION.Text = this.TryFindResource("LAB_DRIVER_SELECTION") as string;
                INSTALL_LAB_BACK4.Content = this.TryFindResource("LAB_BACK") as string;
                INSTALL_LAB_NEXT6.Content = this.TryFindResource("LAB_NEXT") as string;
                INSTALL_LAB_CANCEL7.Content = this.TryFindResource("LAB_CANCEL") as string;
                INSTALL_LAB_MSG_UNINSTALL_COMPLETE.Text = string.Format(this.TryFindResource("LAB_MSG_UNINSTALL_COMPLETE") as string, PROJECT_NAME);
                INSTALL_LAB_RESTART.Content = this.TryFindResource("LAB_RESTART") as string;
                INSTALL_LAB_FINISH2.Content = this.TryFindResource("LAB_LATER") as string;

                TITLE_SELECT_INSTALL_ITEM.Text = this.TryFindResource("LAB_INSTALL_ITEMS") as String;
                INSTALL_LAB_MSG_UNINSTALL_REMIND.Text = this.TryFindResource("LAB_MSG_UNINSTALL_REMIND") as string;
                INSTALL_LAB_MSG_UNINSTALL_REMIND_1.Text = this.TryFindResource("LAB_MSG_UNINSTALL_REMIND_MSG1") as string;
                INSTALL_LAB_MSG_UNINSTALL_REMIND_2.Text = this.TryFindResource("LAB_MSG_UNINSTALL_REMIND_MSG2") as string;
                SYSTEM_NOT_ENOUGHT_STRONG.Text = String.Format(this.TryFindResource("LAB_SYSTEM_REQUIREMENTS_TITLE") as string, PROJECT_NAME);
                SYSTEM_NOT_ENOUGHT_STRONG_LINK_TEXT.Text = this.TryFindResource("LAB_SYSTEM_REQUIREMENTS") as string;

                // Runs only when every label above was set without an exception.
                this.UpdateLayout();
            }
            catch (Exception exc) { }
        }
    }
}
