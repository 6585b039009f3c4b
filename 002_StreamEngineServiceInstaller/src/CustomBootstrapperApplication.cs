/*
 * Runs a custom WiX Burn bootstrapper UI for installing, updating or removing the product, with
 * the static Singleton class holding the view models, dispatcher, window, Burn model and flags
 * that all installer code shares. OnStartup turns on silent mode when an Install is given an "s"
 * or "Silent" argument. Run builds the view model, window and Burn model, passes them the target
 * path and file size, runs Burn detection, then takes a global named mutex to learn whether
 * another instance is already running. From there it cancels, runs an uninstall for a second
 * instance, runs a silent install or update without showing the window, or shows the window. The
 * window and silent paths pump the WPF dispatcher until it stops and then hand the Burn model's
 * FinalResult to Engine.Quit.
 */
using StreamEngineService_Installer.TOOL;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;
using System;
using System.Threading;
using System.IO;
using System.Linq;
using System.Management;
using System.Windows.Threading;
using System.Collections.Generic;
using Microsoft.Win32;
using StreamEngineService_Installer.Models;
using StreamEngineService_Installer.VIEWMODEL;

// Burn's managed host loads the assembly that BootstrapperCore.config names and starts this class.
[assembly: BootstrapperApplication(typeof(StreamEngineService_Installer.CustomBootstrapperApplication))]

namespace StreamEngineService_Installer
{
    /// <summary>
    /// Process-wide state filled in by Run and OnStartup and read by the view models, tools and
    /// worker threads.
    /// </summary>
    public static class Singleton
    {
		public static InstallViewModel InstallViewModel { get; set; }
		public static Dispatcher Dispatcher { get; set; }
		public static DiaViewModel Model { get; set; }
		public static View.MainWindow View { get; set; }
		public static int nCurrentPageNumber { get; set; }
		public static BootstrapperApplicationModel BootModel { get; set; }
		/// <summary>
		/// Created once when the class is first used; Run reports "[Run][Cancel]" and
		/// "[Run][Error]" states through it and clears bIsInstallOrUpdate for uninstalls.
		/// </summary>
		public static ShareMemoryFunction oShareMemoryFunction = new ShareMemoryFunction();
		/// <summary>
		/// Holds the global mutex from Run so it stays owned, and keeps blocking other instances,
		/// for as long as the process lives.
		/// </summary>
		public static Mutex appMutex;
		public static Mutex selfcheck;
		/// <summary>
		/// Run sets this to 1 when another instance holds the mutex and the installer cancels, and
		/// to 2 when it instead runs the uninstall path.
		/// </summary>
		public static int nCurrentInstallNumber = 0;
		public static string strCurrentInstallVersion = "";
		public static string strAlreadyExistInstallVersion = "";
        public static bool bIsDetectFinished = false;
        public static InstallInfo cInstallInfo = default;
        public static DriverInfo cDriverInfo = default;
        public static bool bIsCheckFinished = false;
        public static RECentralState eState = RECentralState.None;
		public static bool bSilentInstall = false;
        public static double nValueCpuMaxClock = -1;
        public static double nValueRamMemory = -1;
        public static double nValueCpuCoreNumber = -1;

    }

	public class CustomBootstrapperApplication : BootstrapperApplication
	{
		internal const string NAME_INSTALLER_NAME = "CamEngine";
		private const string DISPLAY_NAME = "DorteRo CamEngine";
		private const string VERSIONFILENAME = "CamEngineV4";
		private const string FRAMESERVICENAME = "CamEngineService";
		private const string APOSERVICENAME = "DorviTecCamEngineApoService";

		/// <summary>
		/// Set from a command-line argument or the registry flag in Run, and always checked
		/// together with Singleton.bSilentInstall, so either one turns on silent mode.
		/// </summary>
		private bool m_bSilent;

		protected override void Run()
		{
			// Leftover files in the system folder are deleted only if they end in this suffix and
			// contain one of the name fragments below.
			const string REMOVE_FILE						= ".remove";
			const string DELETE_AUDIOKEY_ASSIST_OBJ_REGCODE = "avmaudioeffectapo_";
			const string DELETE_SOUNDTOUCH_DLL_REGCODE		 = "SoundTouch_";
			const string DELETE_AI_MODEL_1_DLL_REGCODE		 = "AvtAiModel_1_";
			const string DELETE_AI_MODEL_2_DLL_REGCODE		 = "AvtAiModel_2_";
			const string DELETE_AI_TF_FRAMEWORK_DLL_REGCODE = "AvtTfFramework_";

			Tool.DebugView("Run +");
			// 全局實例驅動
			Singleton.Model = new DiaViewModel(this);
            // Captures the dispatcher of the thread running Run; the Dispatcher.Run calls below
            // pump this same thread's queue.
            Singleton.Dispatcher = Dispatcher.CurrentDispatcher;

            Singleton.BootModel = new BootstrapperApplicationModel(this);

			// UI安裝
			Singleton.InstallViewModel = new InstallViewModel(Singleton.BootModel);

            Singleton.View = new View.MainWindow(Singleton.InstallViewModel);

            //直接使用InstallViewModel物件裡面的路徑，SetTargetFolderPath會拿來跟Burn引擎最後執行的路徑
            Singleton.BootModel.SetTargetFolderPath(Singleton.InstallViewModel.strInstallPath);

            Singleton.BootModel.SetInstallFilesSize(Convert.ToString(Singleton.InstallViewModel.lInstallFileSize));

            Singleton.BootModel.SetWindowHandle(Singleton.View);

            // Starts at 1; after detection a negative value ends the installer with the
            // lower-version message.
            Singleton.InstallViewModel.nIsLatestVersion = 1;

            Tool.CheckIsX64Os();
            Tool.CheckOsIsWin10();

            //200112 判斷當前安裝版本是哪一個，不能用參數romback去判斷，可能安裝第1版就直接runtime down
            Singleton.strCurrentInstallVersion = Singleton.BootModel.GetBurnVariable("CurrentVersion");

			// The resource must be found, because string.Format throws when its format string is
			// null.
			if (base.Command.Action == LaunchAction.Uninstall)
				Singleton.InstallViewModel.InstallerTitleString = string.Format(Singleton.View.TryFindResource("LAB_UNINSTALLATION_WELCOME") as string, NAME_INSTALLER_NAME);
			else
				Singleton.InstallViewModel.InstallerTitleString = string.Format(Singleton.View.TryFindResource("LAB_INSTALL_WELCOME") as string, NAME_INSTALLER_NAME);

            //參數處理
            foreach (var arg in base.Command.GetCommandLineArgs())
            {
                // Only Install runs look for the flag. Contains is case-sensitive, so "silent" or
                // "-silent" matches but "Silent" does not, and the first match ends the loop.
                if (base.Command.Action == LaunchAction.Install)
                {
                    if (arg.Contains("silent"))
                    {
                        m_bSilent = true;
						Singleton.bSilentInstall = true;
                        break;
                    }
                }
            }

            // Fallback: a "silentinstall" value of 1 under the current user's product key turns on
            // silent mode. The value is deleted once it has been read, whatever it held, so it
            // affects a single run.
            if (m_bSilent == false)
            {
                using RegistryKey MasterKey = Registry.CurrentUser.OpenSubKey("SOFTWARE\\DorteRo\\CamEngines", true);
                if (MasterKey != null)
                {
                    var cValue = MasterKey.GetValue("silentinstall");
                    if (cValue != null)
                    {
                        if (Convert.ToInt32(cValue) == 1)
                        {
                            m_bSilent = true;
                            Singleton.bSilentInstall = true;
                        }
                        MasterKey.DeleteValue("silentinstall");
                    }
                }
            }

            //安裝或是更新
            Tool.DebugView("Detect +");
            // Engine.Detect only starts detection, so the next call waits for it to finish before
            // any detected state is read.
            base.Engine.Detect();
			CommandThread.tWaitDetectFinishedThread();
            Tool.DebugView("Detect -");

            // Its result is used only if another instance holds the mutex, to choose between
            // running the uninstall and cancelling.
            bool bIsSecondInstallForRemove = Tool.GetInstallState();

			Tool.DebugView("Run() bIsSecondInstallForRemove :" + bIsSecondInstallForRemove);

            Tool.CheckSameVersionIsExist();

            bool bMutexCreated = false;
			string appWithVersionMutexName = "Global\\" + FRAMESERVICENAME;
			// initiallyOwned is true, so the first instance creates and owns the mutex. A second
			// instance gets bMutexCreated false; the "Global\" prefix makes this hold across
			// sessions.
			Singleton.appMutex = new Mutex(true, appWithVersionMutexName, out bMutexCreated);
			if (bMutexCreated == false)
			{
				// Second instance marked for removal: opens the uninstall flow in UpdateUninstall
				// mode and pumps the dispatcher until it stops, then quits with the model's
				// result.
				if (bIsSecondInstallForRemove)
				{
					Singleton.oShareMemoryFunction.bIsInstallOrUpdate = false;
					Singleton.oShareMemoryFunction.SendCurrentState("[Run][Cancel]");
					Singleton.nCurrentInstallNumber = 2;
					Singleton.InstallViewModel.eInstallModeState = InstallModeState.UpdateUninstall;
					Singleton.View.OnUninstallCkick();
					Dispatcher.Run();
					Tool.DebugView("Run -");
					base.Engine.Quit(Singleton.BootModel.FinalResult);
					return;
				}
				else
				{
					Singleton.nCurrentInstallNumber = 1;
					base.Engine.Quit(Singleton.BootModel.FinalResult);
					Tool.DebugView("Run -");
					Singleton.oShareMemoryFunction.SendCurrentState("[Run][Cancel]");
					Tool.CancelInstaller(m_bSilent || Singleton.bSilentInstall);
					return;
				}
			}

			if (Singleton.InstallViewModel.nIsLatestVersion < 0)
			{
				Tool.DebugView("Lower Version Pop Message");
				Tool.DebugView("IsLatestVersion, ending installer");
				Tool.LowerVersionPopMessage(m_bSilent || Singleton.bSilentInstall, false);

				Singleton.oShareMemoryFunction.SendCurrentState("[Run][Error]");
				Tool.CancelInstaller(m_bSilent || Singleton.bSilentInstall);
				Tool.DebugView("Run -");
			}

			bool bIsUpdate = false;
			// Non-silent runs must pass Tool.bCanUpdate to continue; silent runs always go on as
			// an update.
			if ((Singleton.InstallViewModel.UpdateEnabled_Major || Singleton.InstallViewModel.UpdateEnabled_Minor))
			{
				if (!Singleton.bSilentInstall && !Tool.bCanUpdate())
				{
					Tool.DebugView("Cancel update");
					Singleton.oShareMemoryFunction.SendCurrentState("[Run][Cancel]");
					Tool.CancelInstaller(m_bSilent || Singleton.bSilentInstall);
					Tool.DebugView("Run -");
				}
				else
				{
					bIsUpdate = true;
				}
			}

			//這邊補抓參數，防止純安裝掉參數的情況，因為之前admin user也會加上去。如果沒有就新增
			Tool.SettingValue("SOFTWARE\\DorteRo\\CamEngines\\Setting", "CheckIsInstallNow", "false");
			Tool.SettingValue("SOFTWARE\\DorteRo\\CamEngines\\Setting", "NumberInstallerOpen", "many");

			//2017.10.30 針對Silent安裝，跳過UI流程
			if (base.Command.Action == LaunchAction.Install && (m_bSilent || Singleton.bSilentInstall))
			{
				//取得安裝路徑
				Singleton.InstallViewModel.strInstallPath = Tool.GetOrginalPath();
				// The path was just replaced, so the Burn model gets the new path and the size
				// again.
				Singleton.BootModel.SetTargetFolderPath(Singleton.InstallViewModel.strInstallPath);
				Singleton.BootModel.SetInstallFilesSize(Convert.ToString(Singleton.InstallViewModel.lInstallFileSize));

				Singleton.nCurrentPageNumber = 4;

				if (bIsUpdate == true)
				{
					// Update order: the app process is killed, settings are copied, both services
					// are stopped, then the service process is killed. If that last kill fails, a
					// warning is shown and the installer is cancelled.
					Tool.KillProcessesByName(VERSIONFILENAME);
					RegistryTool.CopyAllSetting(4, true);
					RegistryTool.CopyAllSetting(3, true);
					RegistryTool.CopyAllSetting(5, true);
					RegistryTool.CopyAllSetting(6, true);
					Tool.ExecuteNet("net", "stop " + FRAMESERVICENAME, -1);
					Tool.ExecuteNet("net", "stop " + APOSERVICENAME, -1);
					if (!Tool.KillProcessesByName(FRAMESERVICENAME))
					{
						Singleton.oShareMemoryFunction.SendCurrentState("[Run][Error]");
						Tool.InstallWarningMassage();
						Tool.CancelInstaller(false);
					}
					string m_strWithVoicePath = "";
					// The path may already include the product folder; append it only when
					// missing. For example, "C:\Program Files" becomes "C:\Program Files\DorteRo
					// CamEngine\DeviceMaster.dll".
					if (!Singleton.InstallViewModel.strInstallPath.Contains("\\" + DISPLAY_NAME))
					{
						m_strWithVoicePath = "\\" + DISPLAY_NAME;
					}
					// Each path is wrapped in double quotes so that a folder name with spaces is
					// passed as one argument.
					Tool.RegistGraph("\"" + Singleton.InstallViewModel.strInstallPath + m_strWithVoicePath + "\\DeviceMaster.dll\"", false);
					Tool.RegistGraph("\"" + Singleton.InstallViewModel.strInstallPath + m_strWithVoicePath + "\\x86\\avmhc_86.ax\"", false);
					Tool.RegistGraph("\"" + Singleton.InstallViewModel.strInstallPath + m_strWithVoicePath + "\\avmhc.ax\"", false);
					Tool.RegistGraph("\"" + Singleton.InstallViewModel.strInstallPath + m_strWithVoicePath + "\\x86\\avmsm_x86.ax\"", false);
					Tool.RegistGraph("\"" + Singleton.InstallViewModel.strInstallPath + m_strWithVoicePath + "\\avmsm.ax\"", false);
					Tool.RegistGraph("\"" + Singleton.InstallViewModel.strInstallPath + m_strWithVoicePath + "\\avmcallback.ax\"", false);
					Tool.RegistGraph("\"" + Singleton.InstallViewModel.strInstallPath + m_strWithVoicePath + "\\x86\\avmcallback_x86.ax\"", false);
					Tool.RegistGraph("\"" + Singleton.InstallViewModel.strInstallPath + m_strWithVoicePath + "\\Dump.ax\"", false);
					Tool.RegistGraph("\"" + Singleton.InstallViewModel.strInstallPath + m_strWithVoicePath + "\\x86\\Dump_x86.ax\"", false);
					Tool.RegistGraph("\"" + Singleton.InstallViewModel.strInstallPath + m_strWithVoicePath + "\\x86\\avmvirtualsource_x86.ax\"", false);
					Tool.RegistGraph("\"" + Singleton.InstallViewModel.strInstallPath + m_strWithVoicePath + "\\avmvirtualsource.ax\"", false);

					// The state is set to Update before the update thread starts.
					Singleton.eState = RECentralState.Update;
					CommandThread.tUpdateAndInstallThread();
				}
				else
				{
					Tool.DebugView("[Run][OnInstallCkick] +");
					// A silent fresh install goes through the same handler as the install button,
					// with no window shown.
					Singleton.View.OnInstallCkick();
					Tool.DebugView("[Run][OnInstallCkick] -");
				}

				Dispatcher.Run();

				Thread.Sleep(2000);
				Tool.DebugView("[Run]after Run()");

				base.Engine.Quit(Singleton.BootModel.FinalResult);
				Tool.DebugView("Run -");
				return;
			}

			//下面有得到初始初始參數
			Singleton.InstallViewModel.nAudioKeyStatus = -1;
			string strCatVersion = Tool.GettingValue("SOFTWARE\\DorteRo\\VoiceEngine\\Setting", "AudioKeyStatus") as string;

			if (!string.IsNullOrEmpty(strCatVersion))
			{
				Singleton.InstallViewModel.nAudioKeyStatus = Convert.ToInt32(strCatVersion);
			}

			// 卸載進入分支
			if (base.Command.Action == LaunchAction.Uninstall)
			{
				// 判斷賦值，供UI判斷使用
				Singleton.oShareMemoryFunction.bIsInstallOrUpdate = false;
				// Uninstall runs report themselves as not installing or updating and ask for the
				// audio registry settings to be updated.
				Singleton.InstallViewModel.bUpdateAudioReg = true;
			}

			if (base.Command.Action == LaunchAction.Install)
            {
                //刪除遺留的檔案
                try
                {
                    // For example, a file named "SoundTouch_x.dll.remove" ends with ".remove" and
                    // contains "SoundTouch_", so it is deleted. Any exception, such as a locked
                    // file, is swallowed so the install can continue.
                    String[] files = System.IO.Directory.GetFiles(Singleton.InstallViewModel.GetSystemFolder(), "*.*");
                    IEnumerable<string> removelist = files.Where(s => s.EndsWith(REMOVE_FILE));
                    foreach (var name in removelist)
                    {
                        if (name.Contains(DELETE_AUDIOKEY_ASSIST_OBJ_REGCODE) || name.Contains(DELETE_SOUNDTOUCH_DLL_REGCODE) || name.Contains(DELETE_AI_MODEL_1_DLL_REGCODE) || name.Contains(DELETE_AI_MODEL_2_DLL_REGCODE) || name.Contains(DELETE_AI_TF_FRAMEWORK_DLL_REGCODE))
                            File.Delete(name);
                    }
                }
                catch (Exception) { }
            }

			// Interactive path: shows the window and pumps the dispatcher until it is shut down,
			// then quits with the final result.
			Singleton.View.Show();
			Dispatcher.Run();
			base.Engine.Quit(Singleton.BootModel.FinalResult);
			Tool.DebugView("Run -");
		}

		protected override void OnStartup(StartupEventArgs args)
		{
			// The flag is cleared first and turned on only by an exact match. Matching ignores
			// case, so "S", "silent" and "SILENT" all enable silent mode for Install, while
			// "Silent reboot" as a single argument does not.
			Singleton.bSilentInstall = false;
			base.Engine.Log(LogLevel.Standard, "OnStartup");
			LaunchAction BurnAction = base.Command.Action;
			base.Engine.Log(LogLevel.Standard, "GetCommandAction => " + BurnAction);
			foreach (string part in base.Command.GetCommandLineArgs())
			{
				//由於 wix 無法接收多參數，通常傳遞的參數都是 /Silent，此將忽略大小寫，
				//客戶將用類似 /Silent、/S、/Silent reboot
				//純字尾注意不要有逗點，使用空格隔開多參數
				if (BurnAction == LaunchAction.Install)
				{
					if (part.Equals("s", StringComparison.InvariantCultureIgnoreCase) || part.Equals("Silent", StringComparison.InvariantCultureIgnoreCase))
					{
						Singleton.bSilentInstall = true;
						Tool.SafeModeInit(true);
					}
				}
				base.Engine.Log(LogLevel.Standard, "GetCommandLineArgs => " + part);
			}
			// The base handler runs only after all arguments have been checked and logged.
			base.OnStartup(args);
		}
    }
}
