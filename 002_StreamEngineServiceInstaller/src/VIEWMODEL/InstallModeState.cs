/*
 * Modes for installing and uninstalling. Tool.SettingAfterFinished passes whether the uninstall
 * mode is ApOnlyUninstall to RegistryTool.TryToDeleteRegAfterUninstall, and that call decides
 * which settings are kept.
 */
using StreamEngineService_Installer.TOOL;
using StreamEngineService_Installer.View.WINDOWS;
using System.Net.NetworkInformation;
using System.ServiceProcess;
using System.Windows;
using BitmapImage = System.Windows.Media.Imaging.BitmapImage;
using System.Windows.Media.Imaging;
using ListBox = System.Windows.Controls.ListBox;

namespace StreamEngineService_Installer.VIEWMODEL
{
    public enum InstallModeState
    {
        UpdateUninstall = -1,
        CompleteInstall = 0,
        CustomInstall = 1,
        CompleteUninstall = 2,
        CustomUninstall = 3,
        ApOnlyUninstall = 4
    }
}
