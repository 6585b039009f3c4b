/*
 * Holds shared installer constants: display and executable names, a driver name, MSI identifiers,
 * and registry key paths built from the application name.
 */
namespace StreamEngineService_Installer
{
    public static class CommonDef
    {
        public static string PROJECT_NAME = "Switch Control";
        public static string VOICE_ENGINE_PATH = "DorteRo Switch Control"; //for voice runtime path use
        public static string AP_NAME = "SwitchControl";  //for installer setting use
        /// <summary>
        /// Both registry paths are computed when the class initializes, so they keep the AP_NAME
        /// value from that moment.
        /// </summary>
        public static string REG_SETTING_PATH = "SOFTWARE\\DorteRo\\" + AP_NAME + "\\Setting";
        public static string REG_AP_PATH = "SOFTWARE\\DorteRo\\" + AP_NAME;
        public static string AP_NAME_WITH_EXE = "SwitchControl.exe";
        public static string DRIVER_NAME = "DorviTecSWCTLVCam";
        public static string MSI_PRODUCT_ID = "{54CF8150-DBFE-4DA6-8767-7656F4D323C2}";
        public static string BUNDLE_MSI_PACKAGE_ID = "CaptureEnginePackage";
    }
}
