using System;
using System.Windows;
using System.Windows.Interop;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;
using StreamEngineService_Installer.TOOL;

namespace StreamEngineService_Installer.Models
{
    /// <summary>
    /// Talks to the Burn engine: pushes the chosen folder and size into Burn's variables, handles
    /// the detect, plan, apply and progress events, and keeps the result Burn quits with.
    /// </summary>
    public class BootstrapperApplicationModel
    {
        /// <summary>
        /// The Win32 code Burn reports for an install the user cancelled.
        /// </summary>
        public const int ERROR_INSTALL_USEREXIT = 1602;

        private IntPtr hwnd = IntPtr.Zero;
        private bool bCancel = false;

        public BootstrapperApplicationModel(BootstrapperApplication bootstrapperApplication)
        {
            BootstrapperApplication = bootstrapperApplication;
            BootstrapperApplication.DetectBegin += OnDetectBegin;
            BootstrapperApplication.DetectRelatedBundle += OnDetectRelatedBundle;
            BootstrapperApplication.DetectComplete += OnDetectComplete;
            BootstrapperApplication.PlanComplete += OnPlanComplete;
            BootstrapperApplication.Progress += OnProgress;
            BootstrapperApplication.ApplyComplete += OnApplyComplete;
        }

        public BootstrapperApplication BootstrapperApplication { get; private set; }

        /// <summary>
        /// The code Burn quits with: the apply's status, or the user-exit code after a cancel.
        /// </summary>
        public int FinalResult { get; set; }

        public void SetTargetFolderPath(string strPath)
        {
            BootstrapperApplication.Engine.StringVariables["InstallFolder"] = strPath;
        }

        public void SetInstallFilesSize(string strSize)
        {
            BootstrapperApplication.Engine.StringVariables["InstallFilesSize"] = strSize;
        }

        public void SetWindowHandle(Window view)
        {
            hwnd = new WindowInteropHelper(view).EnsureHandle();
        }

        /// <summary>
        /// A variable the bundle does not define reads as an empty string.
        /// </summary>
        public string GetBurnVariable(string strName)
        {
            var variables = BootstrapperApplication.Engine.StringVariables;
            return variables.Contains(strName) ? variables[strName] : "";
        }

        /// <summary>
        /// Plans the action; the apply starts when the plan completes.
        /// </summary>
        public void PlanAndApply(LaunchAction action)
        {
            Singleton.bIsCheckFinished = false;
            BootstrapperApplication.Engine.Plan(action);
        }

        /// <summary>
        /// Ends the apply that is running at its next progress report, with the user-exit result.
        /// </summary>
        public void Cancel()
        {
            bCancel = true;
            FinalResult = ERROR_INSTALL_USEREXIT;
        }

        private void OnDetectBegin(object sender, DetectBeginEventArgs e)
        {
            Singleton.InstallViewModel.UpdateEnabled_Major = false;
            Singleton.InstallViewModel.UpdateEnabled_Minor = false;
        }

        /// <summary>
        /// An installed bundle of the same upgrade code gives its version and tells whether this
        /// package is a major or minor update of it, or older than it.
        /// </summary>
        private void OnDetectRelatedBundle(object sender, DetectRelatedBundleEventArgs e)
        {
            if (e.RelationType != RelationType.Upgrade)
            {
                return;
            }
            Singleton.strAlreadyExistInstallVersion = e.Version.ToString();
            switch (e.Operation)
            {
                case RelatedOperation.MajorUpgrade:
                    Singleton.InstallViewModel.UpdateEnabled_Major = true;
                    break;
                case RelatedOperation.MinorUpdate:
                    Singleton.InstallViewModel.UpdateEnabled_Minor = true;
                    break;
                case RelatedOperation.Downgrade:
                    Singleton.InstallViewModel.nIsLatestVersion = -1;
                    break;
            }
        }

        private void OnDetectComplete(object sender, DetectCompleteEventArgs e)
        {
            Tool.DebugView("[DetectComplete] " + e.Status);
            Singleton.bIsDetectFinished = true;
        }

        private void OnPlanComplete(object sender, PlanCompleteEventArgs e)
        {
            if (Hresult.Succeeded(e.Status))
            {
                BootstrapperApplication.Engine.Apply(hwnd);
            }
            else
            {
                FinalResult = e.Status;
                Singleton.bIsCheckFinished = true;
            }
        }

        private void OnProgress(object sender, ProgressEventArgs e)
        {
            Singleton.InstallViewModel.nProgress = e.OverallPercentage;
            Singleton.oShareMemoryFunction.SendCurrentPersent(e.OverallPercentage);
            if (bCancel)
            {
                e.Result = Result.Cancel;
            }
        }

        private void OnApplyComplete(object sender, ApplyCompleteEventArgs e)
        {
            Tool.DebugView("[ApplyComplete] " + e.Status);
            if (!bCancel)
            {
                FinalResult = e.Status;
            }
            Singleton.bIsCheckFinished = true;
        }
    }
}
