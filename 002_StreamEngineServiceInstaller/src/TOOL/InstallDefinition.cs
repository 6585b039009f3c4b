/*
 * Shared data types of the installer: the board fields that Tool.GetBaseBoard fills, the names of
 * the install and uninstall pages, and numbered states and editions. StreamEngineServiceVersion
 * holds 3 to 6, the same numbers that Tool.SettingAfterFinished passes to
 * RegistryTool.CopyAllSetting.
 */
namespace StreamEngineService_Installer.TOOL
{
    public struct BaseBoardInfo
    {
        /// <summary>
        /// Holds the message when reading the board fails; the three copied fields then stay null.
        /// </summary>
        public string strException;
        public string strId;
        public string strProductName;
        public string strVersion;
        public string strManufacturer;
    }

    public enum PageName
    {
        Install_HomePage,
        Install_LicencePage,
        Install_PathSetting,
        Install_CustomPage,
        InstallPage,
        Install_Complete,

        Uninstall_HomePage,
        UninstallPage,
        Uninstall_Custom,
        Uninstall_Complete
    }
    public enum RECentralState
    {
        None = -1,
        Install,
        Update,
        UnInstall
    }
    public enum RECentralVersion
    {
        RECentral2 = 2,
        RECentral3 = 3,
    }
    public enum StreamEngineServiceVersion
    {
        StreamEngineAp = 3,
        StreamEngineService = 4,
        CamEngineV3 = 5,
        CamEngineV4 = 6
    }

}
