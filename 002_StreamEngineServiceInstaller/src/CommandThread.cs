using System;
using System.Threading;
using System.Windows.Input;
using StreamEngineService_Installer.TOOL;

namespace StreamEngineService_Installer
{
    /// <summary>
    /// The waits and hand-offs between Run, the window and Burn's events.
    /// </summary>
    public static class CommandThread
    {
        /// <summary>
        /// Blocks until Burn's detection has completed.
        /// </summary>
        public static void tWaitDetectFinishedThread()
        {
            while (!Singleton.bIsDetectFinished)
            {
                Thread.Sleep(100);
            }
        }

        /// <summary>
        /// Starts the install, or the update (which detects again first), for Singleton.eState on
        /// the window's dispatcher. Silent runs call it before the dispatcher runs; it starts then.
        /// </summary>
        public static void tUpdateAndInstallThread()
        {
            Tool.DebugView("[tUpdateAndInstallThread] " + Singleton.eState);
            Singleton.Dispatcher.BeginInvoke(new Action(() =>
            {
                if (Singleton.eState == RECentralState.Update)
                {
                    Singleton.View.UpdateMode();
                }
                else
                {
                    Singleton.View.OnInstallCkick();
                }
            }));
        }

        /// <summary>
        /// Waits in the background for the apply to end. A silent run or the update-uninstall copy
        /// (number 2) has no one to click Finish, so it ends the run; otherwise the complete page
        /// of the install (5) or of the uninstall (9) is shown.
        /// </summary>
        public static void tCheckCompleteThread(View.MainWindow view, int nInstallNumber)
        {
            Thread thread = new Thread(() =>
            {
                while (!Singleton.bIsCheckFinished)
                {
                    Thread.Sleep(100);
                }
                Singleton.oShareMemoryFunction.SendCurrentState("[tCheckCompleteThread][Complete]");
                if (Singleton.bSilentInstall || nInstallNumber == 2)
                {
                    if (Singleton.bSilentInstall)
                    {
                        Tool.SettingAfterFinished(true);
                    }
                    Singleton.Dispatcher.InvokeShutdown();
                    return;
                }
                view.Dispatcher.BeginInvoke(new Action(() =>
                {
                    Singleton.InstallViewModel.nCurrentPageNumber = Singleton.InstallViewModel.nCurrentPageNumber == 7 ? 9 : 5;
                }));
            });
            thread.IsBackground = true;
            thread.Start();
        }

        /// <summary>
        /// Runs the command on the window's dispatcher with the window as its parameter.
        /// </summary>
        public static void tCommandThread(ICommand command, View.MainWindow view)
        {
            view.Dispatcher.BeginInvoke(new Action(() => command.Execute(view)));
        }
    }
}
