/*
 * Exposes hardware queries as static calls: one group reports on a selected USB device and its
 * host controller, and the other reports on the system board and a selected PCIe device.
 * SetUsbDevice must run first, because it fills the shared CurrentUsbDevice and
 * CurrentUsbController fields; until both are set, the USB getters return "" or false.
 * SetPcieDevice fills CurrentDevicePcieInfo, which every PCIe getter reads. The base-board getters
 * reuse the cached oBaseBoardInfo and query the library again only when the requested field is
 * blank. Each method catches its own exceptions and falls back to its default result, so callers
 * never see a throw.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Timers;

using System.Runtime.InteropServices;

using PciInfoLibrary;
using UsbInfoDll;


namespace TorraRio
{
    public partial class PCIeUSBInfo
    {

        #region === UsbInfoLibrary ===


        #region --- API Standard ---

        /// <summary>
        /// Re-enumerates the library's USB view. It returns true only if Refresh completes without
        /// throwing. The selected device and controller fields are not touched here.
        /// </summary>
        public static bool RefreshDorviTecUsbInfo()
        {
            bool bStatus = false;

            try
            {
                oUsbInfoControl.Refresh();
                bStatus = true;
            }
            catch (Exception e)
            {

            }

            return bStatus;
        }

        #endregion

        #region --- API ---
        /// <summary>
        /// Selects the device whose display name matches, so that the USB getters below have
        /// something to report on. A miss triggers one Refresh and one retry, so a device attached
        /// since the last enumeration can still be found. If both lookups miss, the earlier
        /// selection stays in place. A null DisplayName throws inside the try, which makes the
        /// result false.
        /// </summary>
        public static bool SetUsbDevice(String DisplayName)
        {
            bool bStatus = false;

            try
            {
                NativeUsbLib.Device d = oUsbInfoControl.GetDeviceInfByDisplayName(DisplayName.ToString());
                if (d == null)
                {
                    oUsbInfoControl.Refresh();
                    d = oUsbInfoControl.GetDeviceInfByDisplayName(DisplayName.ToString());
                    if (d == null)
                    {
                        return false;
                    }
                }

                // The device is stored before the controller lookup. If no parent controller is
                // found, the new device is left paired with a null controller, so the getters
                // return empty until a later call succeeds.
                CurrentUsbDevice = d;

                if (CurrentUsbDevice == null)
                {
                    return false;
                }

                CurrentUsbController = oUsbInfoControl.GetParentController(d);

                if (CurrentUsbController == null)
                {
                    return false;
                }

                bStatus = true;
            }
            catch (Exception e)
            {

            }

            return bStatus;
        }

        /// <summary>
        /// Prefers the controller's Name and falls back to DeviceDescription when Name is null or
        /// whitespace. It returns "" when no device or controller is selected.
        /// </summary>
        public static String GetUsbControllerName()
        {
            String strResult = "";

            try
            {
                if (CurrentUsbDevice == null)
                {
                    return "";
                }

                if (CurrentUsbController == null)
                {
                    return "";
                }

                if (String.IsNullOrWhiteSpace(CurrentUsbController.Name))
                {
                    strResult = CurrentUsbController.DeviceDescription;
                }
                else
                {
                    strResult = CurrentUsbController.Name;
                }

            }
            catch (Exception ex)
            {

            }

            return strResult;
        }
        /// <summary>
        /// Picks the same name as GetUsbControllerName and writes it into caller-owned unmanaged
        /// memory as UTF-16 with a terminating null. The buffer must hold at least (length + 1) * 2
        /// bytes; for example, a 4-character name writes 10 bytes. Unlike the string version, this
        /// one reports an exception as false.
        /// </summary>
        public static bool GetUsbControllerNameW(IntPtr buffer)
        {
            String strResult = "";

            try
            {
                if (CurrentUsbDevice == null)
                {
                    return false;
                }

                if (CurrentUsbController == null)
                {
                    return false;
                }

                if (String.IsNullOrWhiteSpace(CurrentUsbController.Name))
                {
                    strResult = CurrentUsbController.DeviceDescription;
                }
                else
                {
                    strResult = CurrentUsbController.Name;
                }

                // Appending '\0' to a null description still yields a one-character string, so in
                // that case only the 2-byte terminator is written.
                byte[] bytes = Encoding.Unicode.GetBytes(strResult + '\0');
                Marshal.Copy(bytes, 0, buffer, bytes.Length);
            }
            catch (Exception ex)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Leaves the USB 3.0 decision to the library's check on the selected controller. It
        /// returns false when nothing is selected or when the check throws.
        /// </summary>
        public static bool IsUsbControllerSupportUsb30()
        {
            bool bStatus = false;

            try
            {
                if (CurrentUsbDevice == null)
                {
                    return false;
                }

                if (CurrentUsbController == null)
                {
                    return false;
                }


                bStatus = oUsbInfoControl.IsControllerSupportUsb30Upper(CurrentUsbController as NativeUsbLib.UsbController);
            }
            catch (Exception e)
            {

            }

            return bStatus;
        }

        /// <summary>
        /// First reads the selected device's own port protocol flags. If its port does not report
        /// USB 3.0, it looks up the port's companion port number and uses the flags of the sibling
        /// port on the same parent hub with that connection index. For example, a device on port 2
        /// without the flag, whose companion number is 6, gets the flag of the hub port whose
        /// ConnectionIndex is 6.
        /// </summary>
        public static bool IsUsbSupportUsb30()
        {
            bool bStatus = false;

            try
            {
                if (CurrentUsbDevice == null)
                {
                    return false;
                }

                if (CurrentUsbController == null)
                {
                    return false;
                }

                var info = CurrentUsbDevice.NodeConnectionInfo2;
                bStatus = info.SupportedUsbProtocols.Usb300;

                if (!bStatus)
                {
                    // isVirtualPort fills getCompanionInfo's supportUsb3 parameter, which the
                    // shown search passes along but never writes.
                    bool isVirtualPort = false;
                    // Starts at -1 and changes only when the companion search finds the device
                    // path, so it cannot match a real connection index by accident.
                    int nIndex = -1;
                    // This helper comes from UsbInfoDllEx, not from the shared oUsbInfoControl. It
                    // builds a fresh bus enumeration on every call.
                    if (new UsbInfoDllEx.UsbInfoLibrary().getCompanionInfo(CurrentUsbDevice.DevicePath, ref nIndex, ref isVirtualPort))
                    {
                        NativeUsbLib.UsbHub parentHub = CurrentUsbDevice.Parent as NativeUsbLib.UsbHub;
                        if (parentHub != null)
                        {
                            // Stops at the first port with the companion index. If no port
                            // matches, the result stays false.
                            foreach (NativeUsbLib.Device d in parentHub.Devices)
                            {
                                if (d.NodeConnectionInfo2.ConnectionIndex == nIndex)
                                {
                                    info = d.NodeConnectionInfo2;
                                    bStatus = info.SupportedUsbProtocols.Usb300;
                                    break;
                                }
                            }
                        }

                    }
                }
            }
            catch (Exception ex)
            { }

            return bStatus;
        }


        public static String GetUsbControllerDriverVersion()
        {
            String strResult = "";

            try
            {
                if (CurrentUsbDevice == null)
                {
                    return "";
                }

                if (CurrentUsbController == null)
                {
                    return "";
                }

                // Returned as the controller reports it, with no fallback value.
                strResult = CurrentUsbController.DriverVersion;
            }
            catch (Exception ex)
            { }

            return strResult;
        }

        public static String GetUsbControllerDriverDate()
        {
            String strResult = "";

            try
            {
                if (CurrentUsbDevice == null)
                {
                    return "";
                }

                if (CurrentUsbController == null)
                {
                    return "";
                }

                strResult = CurrentUsbController.DriverDate;
            }
            catch (Exception ex)
            { }

            return strResult;
        }

        public static String GetUsbControllerManufacturer()
        {

            String strResult = "";

            try
            {
                if (CurrentUsbDevice == null)
                {
                    return "";
                }

                if (CurrentUsbController == null)
                {
                    return "";
                }

                // Uses the controller's own Manufacturer when it has one. Otherwise it derives a
                // vendor name from the library's ID string, and an unrecognised vendor gives "".
                if (!String.IsNullOrWhiteSpace(CurrentUsbController.Manufacturer))
                {
                    strResult = CurrentUsbController.Manufacturer;
                }
                else
                {
                    String strUsbID = oUsbInfoControl.GetID(CurrentUsbController);
                    if (!String.IsNullOrWhiteSpace(strUsbID))
                    {
                        strResult = GetUsbManufacturer(strUsbID);
                    }
                }
            }
            catch (Exception ex)
            {
            }

            return strResult;
        }

        public static String GetUsbControllerId()
        {
            String strResult = "";

            try
            {
                if (CurrentUsbDevice == null)
                {
                    return "";
                }

                if (CurrentUsbController == null)
                {
                    return "";
                }

                // Falls back to DeviceDescription when the library returns no usable ID.
                String strUsbID = oUsbInfoControl.GetID(CurrentUsbController);
                if(String.IsNullOrWhiteSpace(strUsbID))
                {
                    strResult = CurrentUsbController.DeviceDescription;
                }
                else
                {
                    strResult = strUsbID;
                }
            }
            catch (Exception e)
            {

            }

            return strResult;
        }

        public static String GetUsbControllerPath()
        {
            String strResult = "";

            try
            {
                if (CurrentUsbDevice == null)
                {
                    return "";
                }

                if (CurrentUsbController == null)
                {
                    return "";
                }

                // Returned as the controller reports it, with no fallback value.
                strResult = CurrentUsbController.DevicePath;
            }
            catch (Exception ex)
            { }

            return strResult;
        }



        #endregion

        #endregion











        #region === PciLibrary ===

        #region --- API Standard ---

        /// <summary>
        /// The cached board info is refetched only when the product name is blank. A board that
        /// really reports no name is therefore queried again on every call.
        /// </summary>
        public static String GetBaseBoardName()
        {
            String strResult = "";

            try
            {
                if (oPciLibrary == null)
                {
                    return "";
                }

                if (String.IsNullOrWhiteSpace(oBaseBoardInfo.strProductName))
                {
                    // Replaces the whole cached record, so the other base-board getters see the
                    // refreshed fields too.
                    oBaseBoardInfo = oPciLibrary.GetBaseBoard();
                }

                strResult = oBaseBoardInfo.strProductName;

            }
            catch (Exception ex)
            {

            }

            return strResult;
        }
        /// <summary>
        /// Uses the same cache-on-blank rule as GetBaseBoardName, keyed on the version field.
        /// </summary>
        public static String GetBaseBoardVersion()
        {
            String strResult = "";

            try
            {
                if (oPciLibrary == null)
                {
                    return "";
                }

                if (String.IsNullOrWhiteSpace(oBaseBoardInfo.strVersion))
                {
                    oBaseBoardInfo = oPciLibrary.GetBaseBoard();
                }

                strResult = oBaseBoardInfo.strVersion;

            }
            catch (Exception ex)
            {

            }

            return strResult;
        }
        /// <summary>
        /// Uses the same cache-on-blank rule, keyed on the manufacturer field.
        /// </summary>
        public static String GetBaseBoardManufacturer()
        {
            String strResult = "";

            try
            {
                if (oPciLibrary == null)
                {
                    return "";
                }

                if (String.IsNullOrWhiteSpace(oBaseBoardInfo.strManufacturer))
                {
                    oBaseBoardInfo = oPciLibrary.GetBaseBoard();
                }

                strResult = oBaseBoardInfo.strManufacturer;

            }
            catch (Exception ex)
            {

            }

            return strResult;
        }

        /// <summary>
        /// Not cached: the library is asked again on every call.
        /// </summary>
        public static String GetBiosVersion()
        {
            String strResult = "";

            try
            {
                if (oPciLibrary == null)
                {
                    return "";
                }

                strResult = oPciLibrary.GetBiosVersion();
            }
            catch (Exception ex)
            {

            }

            return strResult;
        }




        #endregion

        #region --- API ---

        /// <summary>
        /// Resolves the display name to an ID, lists the PCI nodes for that ID, and picks the first
        /// node whose normalised InstanceId appears inside the normalised display name. Both sides
        /// lose \, #, _ and &amp; and are lowercased. For example, "\\?\PCI#A&amp;B#3&amp;X#{...}"
        /// becomes "?pciab3x{...}", which contains "pciab3x" from InstanceId "PCI\A&amp;B\3&amp;X".
        /// Success needs a Name or a DeviceDesc on the chosen node.
        /// </summary>
        public static bool SetPcieDevice(String DisplayName)
        {
            bool bStatus = false;

            try
            {
                String deviceId = oPciLibrary.GetID(DisplayName);
                List<PciLibrary.DeviceNodeInfo> listInfo = oPciLibrary.GetPciInfoByPnpId(deviceId);

                string compareString = DisplayName.Replace("\\", "").Replace("#", "").Replace("_", "").Replace("&", "").ToLower();

                // FirstOrDefault yields the type's default when nothing matches. The selection is
                // replaced even then, so the check below fails or throws into the catch, the
                // result is false, and the PCIe getters return "".
                CurrentDevicePcieInfo = listInfo.FirstOrDefault(x => !String.IsNullOrWhiteSpace(x.InstanceId) && compareString.Contains(x.InstanceId.Replace("\\", "").Replace("#", "").Replace("_", "").Replace("&", "").ToLower()));

                if (!String.IsNullOrWhiteSpace(CurrentDevicePcieInfo.Name) || !String.IsNullOrWhiteSpace(CurrentDevicePcieInfo.DeviceDesc))
                {
                    bStatus = true;
                }

            }
            catch (Exception e)
            {

            }

            return bStatus;
        }



        /// <summary>
        /// Prefers Name over DeviceDesc and gives "" when both are blank.
        /// </summary>
        public static String GetPcieName()
        {
            String strResult = "";

            try
            {
                if (!String.IsNullOrWhiteSpace(CurrentDevicePcieInfo.Name))
                {
                    strResult = CurrentDevicePcieInfo.Name;
                }
                else if (!String.IsNullOrWhiteSpace(CurrentDevicePcieInfo.DeviceDesc))
                {
                    strResult = CurrentDevicePcieInfo.DeviceDesc;
                }
                else
                {
                    strResult = "";
                }
            }
            catch (Exception ex)
            {

            }

            return strResult;
        }

        public static String GetPcieInstanceId()
        {
            String strResult = "";

            try
            {

                if (!String.IsNullOrWhiteSpace(CurrentDevicePcieInfo.InstanceId))
                {
                    strResult = CurrentDevicePcieInfo.InstanceId;
                }
                else
                {
                    strResult = "";
                }
            }
            catch (Exception ex)
            {

            }

            return strResult;
        }

        /// <summary>
        /// Yields "" unless both speeds are present. For example, current "A" and max "B" give "A /
        /// B".
        /// </summary>
        public static String GetPcieLinkSpeed()
        {
            String strResult = "";

            try
            {
                if (!String.IsNullOrWhiteSpace(CurrentDevicePcieInfo.PciDevice_CurrentLinkSpeed) && !String.IsNullOrWhiteSpace(CurrentDevicePcieInfo.PciDevice_MaxLinkSpeed))
                {
                    strResult = CurrentDevicePcieInfo.PciDevice_CurrentLinkSpeed + " / " + CurrentDevicePcieInfo.PciDevice_MaxLinkSpeed;
                }
                else
                {
                    strResult = "";
                }
            }
            catch (Exception ex)
            {

            }

            return strResult;
        }

        /// <summary>
        /// Prefixes each width with "x". For example, current 4 and max 16 give "x4 / x16". The
        /// result is "" unless both widths are present.
        /// </summary>
        public static String GetPcieLinkWidth()
        {
            String strResult = "";

            try
            {
                if (!String.IsNullOrWhiteSpace(CurrentDevicePcieInfo.PciDevice_CurrentLinkWidth) && !String.IsNullOrWhiteSpace(CurrentDevicePcieInfo.PciDevice_MaxLinkWidth))
                {
                    strResult = "x" + CurrentDevicePcieInfo.PciDevice_CurrentLinkWidth + " / x" + CurrentDevicePcieInfo.PciDevice_MaxLinkWidth;
                }
                else
                {
                    strResult = "";
                }
            }
            catch (Exception ex)
            {

            }

            return strResult;
        }

        /// <summary>
        /// Returns LocationPaths as one string, exactly as the selected node holds it.
        /// </summary>
        public static String GetPcieLocationPath()
        {
            String strResult = "";

            try
            {
                if (!String.IsNullOrWhiteSpace(CurrentDevicePcieInfo.LocationPaths))
                {
                    strResult = CurrentDevicePcieInfo.LocationPaths;
                }
                else
                {
                    strResult = "";
                }
            }
            catch (Exception ex)
            {

            }

            return strResult;
        }

        /// <summary>
        /// Reads the selected PCIe node's driver version and returns "" if it is blank.
        /// </summary>
        public static String GetPcieDriverVersion()
        {
            String strResult = "";

            try
            {
                if (!String.IsNullOrWhiteSpace(CurrentDevicePcieInfo.Device_DriverVersion))
                {
                    strResult = CurrentDevicePcieInfo.Device_DriverVersion;
                }
                else
                {
                    strResult = "";
                }
            }
            catch (Exception ex)
            {

            }

            return strResult;
        }
        #endregion

        #endregion
    }

}
