using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Management;
using Microsoft.Win32;
using System.ServiceProcess;
using System.Windows.Forms;
using System.Windows;
using System.Security.AccessControl;
using System.Security.Principal;
using StreamEngineService_Installer.TOOL;
using StreamEngineService_Installer.VIEWMODEL;
using StreamEngineService_Installer.View.WINDOWS;

namespace StreamEngineService_Installer
{
    /// <summary>
    /// 檢查目錄狀態 
    /// </summary>
    public enum CheckAndCreate
    {
        /// <summary>
        /// FAIL is zero, so a default value reads as failure.
        /// </summary>
        FAIL,
        CHECK_SUCCESS,
        CREATE_SUCCESS,
    }
    /// <summary>
    /// 取值結果
    /// </summary>
    public enum GetValueStatus
    {
        /// <summary>
        /// FAIL is zero, so an unset status reads as failure.
        /// </summary>
        FAIL,
        SUCCESS,
    }
    public enum SetValueStatus
    {
        FAIL,
        SUCCESS,
    }
    /// <summary>
    /// Fields mirror the names of uninstall registry values; any may be null when the value is
    /// absent.
    /// </summary>
    public struct InstallInfo
    {
        public String DisplayName;
        public String DisplayVersion;
        public String InstallLocation;
        public String InstallSource;
        public String UninstallString;

    }
    /// <summary>
    /// Same layout as InstallInfo, kept as a separate type.
    /// </summary>
    public struct DriverInfo
    {
        public String DisplayName;
        public String DisplayVersion;
        public String InstallLocation;
        public String InstallSource;
        public String UninstallString;

    }
    /// <summary>
    /// The installer's system work (registry, processes, services, filters) and its dialogs. Its
    /// static fields hold no WPF type, so the members that need no window also load without WPF.
    /// </summary>
    public static class Tool
    {
        private const string SETTING_PATH = @"SOFTWARE\DorteRo\CamEngines\Setting";
        private const string UNINSTALL_KEY = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall\";
        private const string UNINSTALL_KEY_X86 = @"SOFTWARE\WOW6432Node\Microsoft\Windows\CurrentVersion\Uninstall\";
        private const string PRODUCT_CODE = "{C7950648-8B73-465B-A876-BEDBFC70B6A0}";
        private const string STREAM_ENGINE_PATH = "DorteRo CamEngine";

        public static string CamEngineServiceName = "CamEngineService";

        public static void DebugView(string strMessage)
        {
            Trace.WriteLine("[CamEngineInstaller] " + strMessage);
        }

        public static bool CheckIsX64Os()
        {
            DebugView("CheckIsX64Os: " + Environment.Is64BitOperatingSystem);
            return Environment.Is64BitOperatingSystem;
        }

        public static bool CheckOsIsWin10()
        {
            bool bIsWin10 = GetOsMajorVersion() >= 10.0;
            DebugView("CheckOsIsWin10: " + bIsWin10);
            return bIsWin10;
        }

        /// <summary>
        /// Read from the registry, since the framework reports 6.2 for Windows 10 to a program
        /// without a compatibility manifest.
        /// </summary>
        public static double GetOsMajorVersion()
        {
            using (RegistryKey key = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\Windows NT\CurrentVersion"))
            {
                object major = key == null ? null : key.GetValue("CurrentMajorVersionNumber");
                if (major != null)
                {
                    return Convert.ToDouble(major);
                }
                double version;
                string current = key == null ? null : key.GetValue("CurrentVersion") as string;
                return double.TryParse(current, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out version)
                    ? version : Environment.OSVersion.Version.Major;
            }
        }

        /// <summary>
        /// True for the copy that Burn starts to remove the old version while the first copy,
        /// which has set CheckIsInstallNow to "true", installs the new one.
        /// </summary>
        public static bool GetInstallState()
        {
            return (GettingValue(SETTING_PATH, "CheckIsInstallNow") as string) == "true";
        }

        /// <summary>
        /// True when detection found this very version installed already.
        /// </summary>
        public static bool CheckSameVersionIsExist()
        {
            return CheckSameVersionIsExist(Singleton.strCurrentInstallVersion, Singleton.strAlreadyExistInstallVersion);
        }

        /// <summary>
        /// Compares the versions as numbers, so "4.1.0.7" and "4.1.0.10" differ; text that is no
        /// version matches nothing.
        /// </summary>
        public static bool CheckSameVersionIsExist(string strCurrent, string strExisting)
        {
            Version current, existing;
            bool bSame = Version.TryParse(strCurrent, out current) && Version.TryParse(strExisting, out existing) && current == existing;
            DebugView("CheckSameVersionIsExist: " + strCurrent + " / " + strExisting + " => " + bSame);
            return bSame;
        }

        /// <summary>
        /// Ends the installer at once with the user-exit result; the code after its callers does
        /// not run.
        /// </summary>
        public static void CancelInstaller(bool bSilent)
        {
            DebugView("CancelInstaller silent: " + bSilent);
            if (bSilent)
            {
                SafeModeInit(false);
            }
            SettingValue(SETTING_PATH, "CheckIsInstallNow", "false");
            Singleton.Model.Engine.Quit(Models.BootstrapperApplicationModel.ERROR_INSTALL_USEREXIT);
            Environment.Exit(Models.BootstrapperApplicationModel.ERROR_INSTALL_USEREXIT);
        }

        public static void LowerVersionPopMessage(bool bSilent, bool bIsUninstall)
        {
            if (bSilent)
            {
                return;
            }
            ShowMessage(MessageWindow.MessageType.WARNING, bIsUninstall ? "LAB_UNINSTALLATION_WELCOME" : "LAB_INSTALL_WELCOME",
                String.Format(Text("LAB_MSG_LOWER_VERSION"), Singleton.strAlreadyExistInstallVersion), "LAB_OK");
        }

        /// <summary>
        /// Asks whether to update the installed version.
        /// </summary>
        public static bool bCanUpdate()
        {
            return ShowMessage(MessageWindow.MessageType.QUESTION, "LAB_INSTALL_WELCOME",
                String.Format(Text("LAB_MSG_UPDATE_CONFIRM"), Singleton.strAlreadyExistInstallVersion), "LAB_YES", "LAB_NO") == MessageWindow.Button.RIGHT;
        }

        public static SetValueStatus SettingValue(string strPath, string strName, string strValue)
        {
            try
            {
                using (RegistryKey key = Registry.CurrentUser.CreateSubKey(strPath))
                {
                    key.SetValue(strName, strValue);
                }
                return SetValueStatus.SUCCESS;
            }
            catch (Exception)
            {
                return SetValueStatus.FAIL;
            }
        }

        /// <summary>
        /// Null when the key or the value is missing.
        /// </summary>
        public static object GettingValue(string strPath, string strName)
        {
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(strPath))
            {
                return key == null ? null : key.GetValue(strName);
            }
        }

        /// <summary>
        /// The folder the engine is installed in, from its uninstall entry; the chosen path when
        /// there is none.
        /// </summary>
        public static string GetOrginalPath()
        {
            foreach (string strKey in new[] { UNINSTALL_KEY, UNINSTALL_KEY_X86 })
            {
                using (RegistryKey key = Registry.LocalMachine.OpenSubKey(strKey + PRODUCT_CODE))
                {
                    string strLocation = key == null ? null : key.GetValue("InstallLocation") as string;
                    if (!String.IsNullOrEmpty(strLocation))
                    {
                        Singleton.cInstallInfo = ReadInstallInfo(key);
                        return strLocation.TrimEnd('\\');
                    }
                }
            }
            return Singleton.InstallViewModel.strInstallPath;
        }

        /// <summary>
        /// True when no process of that name is left.
        /// </summary>
        public static bool KillProcessesByName(string strName)
        {
            foreach (Process process in Process.GetProcessesByName(strName))
            {
                try
                {
                    process.Kill();
                    process.WaitForExit(5000);
                }
                catch (Exception ex)
                {
                    DebugView("KillProcessesByName " + strName + ": " + ex.Message);
                }
            }
            return Process.GetProcessesByName(strName).Length == 0;
        }

        /// <summary>
        /// Runs a command hidden and waits for it (-1: without limit). False when it could not
        /// start or did not end in time.
        /// </summary>
        public static bool ExecuteNet(string strFile, string strArguments, int nTimeout)
        {
            return Execute(strFile, strArguments, true, nTimeout, true);
        }

        public static bool Execute(string strFile, string strArguments, bool bHidden, int nTimeout, bool bWait)
        {
            try
            {
                var info = new ProcessStartInfo(strFile, strArguments) { UseShellExecute = false, CreateNoWindow = bHidden };
                using (Process process = Process.Start(info))
                {
                    return !bWait || process.WaitForExit(nTimeout);
                }
            }
            catch (Exception ex)
            {
                DebugView("Execute " + strFile + " " + strArguments + ": " + ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Registers or unregisters a filter (given quoted) with regsvr32; the x86 builds use the
        /// 32-bit regsvr32 on a 64-bit OS.
        /// </summary>
        public static bool RegistGraph(string strPath, bool bRegister)
        {
            string strSystem = Environment.GetFolderPath(Environment.Is64BitOperatingSystem && strPath.Contains("\\x86\\") ? Environment.SpecialFolder.SystemX86 : Environment.SpecialFolder.System);
            return Execute(Path.Combine(strSystem, "regsvr32.exe"), (bRegister ? "/s " : "/s /u ") + strPath, true, 10000, true);
        }

        /// <summary>
        /// Unregisters every filter and DLL of the install folder and its x86 folder.
        /// </summary>
        public static void DLLReg_UnReg(string strInstallPath)
        {
            string strFolder = strInstallPath.Contains("\\" + STREAM_ENGINE_PATH) ? strInstallPath : strInstallPath + "\\" + STREAM_ENGINE_PATH;
            foreach (string strDir in new[] { strFolder, strFolder + "\\x86" })
            {
                if (!Directory.Exists(strDir))
                {
                    continue;
                }
                foreach (string strFile in Directory.GetFiles(strDir, "*.ax").Concat(Directory.GetFiles(strDir, "DeviceMaster.dll")))
                {
                    RegistGraph("\"" + strFile + "\"", false);
                }
            }
        }

        /// <summary>
        /// Installs the engine service from its x86 folder and starts it, or stops and deletes it.
        /// </summary>
        public static void RegisterCamEngineService(bool bRegister)
        {
            if (bRegister)
            {
                Execute(GetOrginalPath() + "\\" + STREAM_ENGINE_PATH + "\\x86\\" + CamEngineServiceName + ".exe", "-Service", true, 10000, true);
                ExecuteNet("net", "start \"" + CamEngineServiceName + "\"", -1);
            }
            else
            {
                ExecuteNet("sc", "delete \"" + CamEngineServiceName + "\"", -1);
            }
        }

        /// <summary>
        /// Marks a silent install under way, so the engine's programs do not start their UI.
        /// </summary>
        public static void SafeModeInit(bool bEnable)
        {
            SettingValue(SETTING_PATH, "SafeMode", bEnable ? "true" : "false");
        }

        public static void InstallWarningMassage()
        {
            if (!Singleton.bSilentInstall)
            {
                ShowMessage(MessageWindow.MessageType.WARNING, "LAB_INSTALL_WELCOME", Text("LAB_MSG_INSTALL_WARNING"), "LAB_OK");
            }
        }

        public static void UninstallWarningMassage()
        {
            ShowMessage(MessageWindow.MessageType.WARNING, "LAB_UNINSTALLATION_WELCOME", Text("LAB_MSG_UNINSTALL_WARNING"), "LAB_OK");
        }

        /// <summary>
        /// RIGHT (OK) or NONE (closed) cancels; CENTER goes on.
        /// </summary>
        public static MessageWindow.Button InstallWarningMassage_SystemIsNotWin10()
        {
            return ShowMessage(MessageWindow.MessageType.WARNING, "LAB_SYSTEM_REQUIREMENTS", Text("LAB_MSG_SYSTEM_NOT_WIN10"), "LAB_OK", "LAB_CONTINUE");
        }

        /// <summary>
        /// True when the user confirms the cancel.
        /// </summary>
        public static bool CancelMessage()
        {
            return ShowMessage(MessageWindow.MessageType.QUESTION, "LAB_CANCEL", Text("LAB_MSG_CANCEL_CONFIRM"), "LAB_YES", "LAB_NO") == MessageWindow.Button.RIGHT;
        }

        public static void WaringMessage(string strTitle, string strMessage, Window owner)
        {
            MessageWindow window = NewMessage(MessageWindow.MessageType.WARNING, strTitle, strMessage, "LAB_OK");
            window.Owner = owner;
            window.ShowDialogEx();
        }

        /// <summary>
        /// After an install the settings backed up for an update come back and the install flag
        /// is cleared; after an uninstall the registry is cleaned, keeping the settings for an
        /// app-only uninstall.
        /// </summary>
        public static void SettingAfterFinished(bool bInstall)
        {
            InstallViewModel vm = Singleton.InstallViewModel;
            if (bInstall)
            {
                if (vm.UpdateEnabled_Major || vm.UpdateEnabled_Minor)
                {
                    foreach (int nEdition in new[] { 4, 3, 5, 6 })
                    {
                        RegistryTool.CopyAllSetting(nEdition, false);
                    }
                }
                SettingValue(SETTING_PATH, "CheckIsInstallNow", "false");
                if (Singleton.bSilentInstall)
                {
                    SafeModeInit(false);
                }
            }
            else
            {
                RegistryTool.TryToDeleteRegAfterUninstall(vm.eUninstallModeState == InstallModeState.ApOnlyUninstall);
            }
        }

        /// <summary>
        /// The bytes free on the drive of the path.
        /// </summary>
        public static long GetRemainSize(string strPath)
        {
            return new DriveInfo(Path.GetPathRoot(Path.GetFullPath(strPath))).AvailableFreeSpace;
        }

        /// <summary>
        /// The installed drivers of the engine's maker, from the uninstall entries of both registry views.
        /// </summary>
        public static void GetAVerDriverInfo(ref List<DriverInfo> lstInfo)
        {
            foreach (string strKey in new[] { UNINSTALL_KEY, UNINSTALL_KEY_X86 })
            {
                using (RegistryKey root = Registry.LocalMachine.OpenSubKey(strKey))
                {
                    foreach (string strName in root == null ? new string[0] : root.GetSubKeyNames())
                    {
                        using (RegistryKey key = root.OpenSubKey(strName))
                        {
                            string strPublisher = key == null ? null : key.GetValue("Publisher") as string;
                            InstallInfo info = key == null ? default : ReadInstallInfo(key);
                            if (strPublisher != null && strPublisher.Contains("AVer") && info.DisplayName != null && info.DisplayName.Contains("Driver"))
                            {
                                lstInfo.Add(new DriverInfo { DisplayName = info.DisplayName, DisplayVersion = info.DisplayVersion, InstallLocation = info.InstallLocation, InstallSource = info.InstallSource, UninstallString = info.UninstallString });
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The board as part 1's PciLibrary reads it; a failure is kept in strException.
        /// </summary>
        public static BaseBoardInfo GetBaseBoard()
        {
            BaseBoardInfo info = new BaseBoardInfo();
            try
            {
                PciInfoLibrary.PciLibrary.BaseBoardInfo board = new PciInfoLibrary.PciLibrary().GetBaseBoard();
                info.strProductName = board.strProductName;
                info.strVersion = board.strVersion;
                info.strManufacturer = board.strManufacturer;
            }
            catch (Exception ex)
            {
                info.strException = ex.Message;
            }
            return info;
        }

        private static InstallInfo ReadInstallInfo(RegistryKey key)
        {
            return new InstallInfo
            {
                DisplayName = key.GetValue("DisplayName") as string,
                DisplayVersion = key.GetValue("DisplayVersion") as string,
                InstallLocation = key.GetValue("InstallLocation") as string,
                InstallSource = key.GetValue("InstallSource") as string,
                UninstallString = key.GetValue("UninstallString") as string,
            };
        }

        /// <summary>
        /// A string of the culture dictionaries merged in the main window.
        /// </summary>
        private static string Text(string strKey)
        {
            return Singleton.View.TryFindResource(strKey) as string ?? strKey;
        }

        private static MessageWindow NewMessage(MessageWindow.MessageType type, string strTitle, string strMessage, params string[] buttonKeys)
        {
            MessageWindow window = new MessageWindow(type);
            window.SetTitle(strTitle);
            window.SetMessageContent(strMessage);
            string[] texts = buttonKeys.Select(Text).ToArray();
            window.SetBtn((MessageWindow.ButtonNum)texts.Length, texts[0], texts.Length > 1 ? texts[1] : "");
            return window;
        }

        private static MessageWindow.Button ShowMessage(MessageWindow.MessageType type, string strTitleKey, string strMessage, params string[] buttonKeys)
        {
            return NewMessage(type, String.Format(Text(strTitleKey), CustomBootstrapperApplication.NAME_INSTALLER_NAME), strMessage, buttonKeys).ShowDialogEx();
        }
    }
}
