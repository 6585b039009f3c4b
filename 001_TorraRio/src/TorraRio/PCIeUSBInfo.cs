/*
 * Holds the shared static state behind the API partial. The two library instances are created once
 * by the static constructor. The other fields hold the selected USB device and its controller, the
 * cached base-board record and the selected PCIe node. A vendor lookup maps controller IDs to
 * manufacturer names.
 */
using System;
using System.Linq;
using System.Timers;
using PciInfoLibrary;
using UsbInfoDll;


namespace TorraRio
{
    public partial class PCIeUSBInfo
    {
        private static PciLibrary oPciLibrary = null;
        private static UsbInfoLibrary oUsbInfoControl = null;


        public static NativeUsbLib.Device CurrentUsbDevice = null;
        public static NativeUsbLib.UsbController CurrentUsbController = null;


        /// <summary>
        /// Starts with empty fields, so the first base-board getter call fetches from the library.
        /// </summary>
        static PciLibrary.BaseBoardInfo oBaseBoardInfo  = new PciLibrary.BaseBoardInfo();
        static PciInfoLibrary.PciLibrary.DeviceNodeInfo CurrentDevicePcieInfo = new PciInfoLibrary.PciLibrary.DeviceNodeInfo();



        #region === 共用 ===
        #region --- 靜態建構式 ---

        static PCIeUSBInfo()
        {
            oPciLibrary = new PciInfoLibrary.PciLibrary();
            oUsbInfoControl = new UsbInfoLibrary();
        }


        #endregion

        #region --- 功能性 ---
        /// <summary>
        /// Lowercases the ID and checks it for fixed vendor-ID substrings, in the order shown; the
        /// first hit wins. An ID with no listed substring returns "".
        /// </summary>
        private static String GetUsbManufacturer(String strUsbId)
        {
            String VEN = "";
            var USBTemp = strUsbId.ToLower();
            if (USBTemp.Contains("ven_8086"))
            {
                VEN = "Intel";
            }
            else if (USBTemp.Contains("ven_1b21"))
            {
                VEN = "ASMedia";
            }
            else if (USBTemp.Contains("ven_1022"))
            {
                VEN = "AMD";
            }
            else if (USBTemp.Contains("ven_1106"))
            {
                VEN = "VIA";
            }
            else if (USBTemp.Contains("ven_1912") || USBTemp.Contains("ven_1033"))
            {
                VEN = "Renesas";
            }
            else if (USBTemp.Contains("ven_1b73"))
            {
                VEN = "Fresco";
            }

            return VEN;
        }
        #endregion
        #endregion
    }

}
