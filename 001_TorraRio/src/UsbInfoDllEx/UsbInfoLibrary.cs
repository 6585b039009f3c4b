/*
 * Searches every USB controller's hubs, recursively, for the device with a given path and reports
 * the companion port number of its connector.
 */
using NativeUsbLib;
using System.Windows.Forms;


namespace UsbInfoDllEx
{
    public class UsbInfoLibrary
    {
        /// <summary>
        /// Searches depth-first, checking each child hub's subtree before comparing that hub's own
        /// path. nIndex is written only on a match; supportUsb3 is passed through unchanged.
        /// </summary>
        public bool findCompanionInfoOnHub( UsbHub hub, string devciePath, ref int nIndex, ref bool supportUsb3 )
        {
            foreach (var d in hub.ChildDevices)
            {
                if (d.IsHub && findCompanionInfoOnHub((UsbHub)d, devciePath, ref nIndex, ref supportUsb3))
                    return true;

                if (d.DevicePath == devciePath)
                {
                    nIndex = d.UsbPortConnectorProperties.CompanionPortNumber;
                    return true;
                }
            }
            return false;
        }
        public bool getCompanionInfo(string devicePath, ref int nIndex, ref bool supportUsb3)
        {
            // A new UsbBus is built on every call, so the search sees the current bus state rather
            // than a cached view.
            UsbBus usbBus = new UsbBus();
            UsbController[] usbControllerDevices = usbBus.Controller;
            foreach (var c in usbControllerDevices)
            {
                foreach (var h in c.Hubs)
                {
                    if (findCompanionInfoOnHub(h, devicePath, ref nIndex, ref supportUsb3))
                        return true;
                }
            }
            return false;
        }



    }


}
