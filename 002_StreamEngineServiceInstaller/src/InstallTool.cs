using System;
using System.Management;
using Microsoft.Win32;
using System.ServiceProcess;
using System.Windows.Forms;
using System.Windows;
using System.Security.AccessControl;
using System.Security.Principal;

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
}
