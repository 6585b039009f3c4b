using System;
using System.Collections.Generic;
using System.Linq;
using System.Management;
using System.Text.RegularExpressions;

namespace PciInfoLibrary
{
    /// <summary>
    /// Reads the base board, the BIOS and PCI device nodes from WMI.
    /// </summary>
    public class PciLibrary
    {
        public struct BaseBoardInfo
        {
            public String strProductName;
            public String strVersion;
            public String strManufacturer;
        }

        /// <summary>
        /// One PCI device node; the fields after Name hold the device properties of the same names.
        /// </summary>
        public struct DeviceNodeInfo
        {
            public String Name;
            public String DeviceDesc;
            public String InstanceId;
            public String PciDevice_CurrentLinkSpeed;
            public String PciDevice_MaxLinkSpeed;
            public String PciDevice_CurrentLinkWidth;
            public String PciDevice_MaxLinkWidth;
            public String LocationPaths;
            public String Device_DriverVersion;
        }

        private static readonly String[] DeviceProperties =
        {
            "DEVPKEY_Device_DeviceDesc", "DEVPKEY_Device_InstanceId", "DEVPKEY_PciDevice_CurrentLinkSpeed", "DEVPKEY_PciDevice_MaxLinkSpeed",
            "DEVPKEY_PciDevice_CurrentLinkWidth", "DEVPKEY_PciDevice_MaxLinkWidth", "DEVPKEY_Device_LocationPaths", "DEVPKEY_Device_DriverVersion",
        };

        /// <summary>
        /// The link speed codes of the PCI Express specification, 1 for 2.5 GT/s onwards.
        /// </summary>
        private static readonly String[] LinkSpeeds = { "", "2.5", "5.0", "8.0", "16.0", "32.0", "64.0" };

        public BaseBoardInfo GetBaseBoard()
        {
            BaseBoardInfo info = new BaseBoardInfo();
            using (var searcher = new ManagementObjectSearcher("SELECT * FROM Win32_BaseBoard"))
            {
                foreach (ManagementObject mo in searcher.Get())
                {
                    info.strProductName = Convert.ToString(mo["Product"]);
                    info.strVersion = Convert.ToString(mo["Version"]);
                    info.strManufacturer = Convert.ToString(mo["Manufacturer"]);
                }
            }
            return info;
        }

        public String GetBiosVersion()
        {
            using (var searcher = new ManagementObjectSearcher("SELECT * FROM Win32_BIOS"))
            {
                foreach (ManagementObject mo in searcher.Get())
                {
                    return Convert.ToString(mo["SMBIOSBIOSVersion"]);
                }
            }
            return "";
        }

        /// <summary>
        /// The "VEN_xxxx&amp;DEV_xxxx" id inside a display name or device path, upper-cased, or an
        /// empty string.
        /// </summary>
        public String GetID(String DisplayName)
        {
            return Regex.Match(DisplayName ?? "", "VEN_[0-9A-F]{4}&DEV_[0-9A-F]{4}", RegexOptions.IgnoreCase).Value.ToUpper();
        }

        /// <summary>
        /// Every PCI device node whose device ID starts with PCI\ and the given id, with its
        /// device properties.
        /// </summary>
        public List<DeviceNodeInfo> GetPciInfoByPnpId(String PnpId)
        {
            var list = new List<DeviceNodeInfo>();
            // Only a well-formed id goes into the query, so it cannot change the query's meaning.
            if (!Regex.IsMatch(PnpId ?? "", "^VEN_[0-9A-F]{4}&DEV_[0-9A-F]{4}$"))
            {
                return list;
            }
            using (var searcher = new ManagementObjectSearcher("SELECT * FROM Win32_PnPEntity WHERE DeviceID LIKE 'PCI\\\\" + PnpId + "%'"))
            {
                foreach (ManagementObject mo in searcher.Get())
                {
                    var info = new DeviceNodeInfo { Name = Convert.ToString(mo["Name"]) };
                    object[] args = { DeviceProperties, null };
                    mo.InvokeMethod("GetDeviceProperties", args);
                    foreach (ManagementBaseObject property in (args[1] as ManagementBaseObject[]) ?? new ManagementBaseObject[0])
                    {
                        object data = property["Data"];
                        String text = data is String[] ? String.Join(", ", (String[])data) : Convert.ToString(data);
                        switch (Convert.ToString(property["KeyName"]))
                        {
                            case "DEVPKEY_Device_DeviceDesc": info.DeviceDesc = text; break;
                            case "DEVPKEY_Device_InstanceId": info.InstanceId = text; break;
                            case "DEVPKEY_PciDevice_CurrentLinkSpeed": info.PciDevice_CurrentLinkSpeed = LinkSpeed(text); break;
                            case "DEVPKEY_PciDevice_MaxLinkSpeed": info.PciDevice_MaxLinkSpeed = LinkSpeed(text); break;
                            case "DEVPKEY_PciDevice_CurrentLinkWidth": info.PciDevice_CurrentLinkWidth = text; break;
                            case "DEVPKEY_PciDevice_MaxLinkWidth": info.PciDevice_MaxLinkWidth = text; break;
                            case "DEVPKEY_Device_LocationPaths": info.LocationPaths = text; break;
                            case "DEVPKEY_Device_DriverVersion": info.Device_DriverVersion = text; break;
                        }
                    }
                    list.Add(info);
                }
            }
            return list;
        }

        /// <summary>
        /// A link speed code as its GT/s text, for example 3 gives "8.0"; an unknown code gives "".
        /// </summary>
        private static String LinkSpeed(String code)
        {
            int n;
            return Int32.TryParse(code, out n) && n > 0 && n < LinkSpeeds.Length ? LinkSpeeds[n] : "";
        }
    }
}
