using System;
using System.Collections.Generic;
using System.Linq;
using NativeUsbLib;

namespace UsbInfoDll
{
    /// <summary>
    /// Finds USB devices and their host controllers in a snapshot of the USB bus. The snapshot is
    /// taken when the library is created and again on each Refresh.
    /// </summary>
    public class UsbInfoLibrary
    {
        private UsbBus oUsbBus = new UsbBus();

        public void Refresh()
        {
            oUsbBus = new UsbBus();
        }

        /// <summary>
        /// Returns the first device in the current snapshot whose display name (its device
        /// description) equals DisplayName, or null.
        /// </summary>
        public Device GetDeviceInfByDisplayName(String DisplayName)
        {
            return oUsbBus.Controller.SelectMany(c => GetDevices(c)).FirstOrDefault(d => d.DeviceDescription == DisplayName);
        }

        /// <summary>
        /// Returns the controller whose hub tree holds the device, or null.
        /// </summary>
        public UsbController GetParentController(Device device)
        {
            return oUsbBus.Controller.FirstOrDefault(c => GetDevices(c).Contains(device));
        }

        /// <summary>
        /// A controller offers USB 3.0 or higher when a port of its hub tree supports it.
        /// </summary>
        public bool IsControllerSupportUsb30Upper(UsbController controller)
        {
            return GetPorts(controller).Any(d => d.NodeConnectionInfo2.SupportedUsbProtocols.Usb300);
        }

        /// <summary>
        /// The controller's hardware ID, taken from its device path: for example
        /// "\\?\pci#ven_8086&amp;dev_a36d&amp;rev_10#3&amp;1#{guid}" gives "PCI\VEN_8086&amp;DEV_A36D&amp;REV_10".
        /// A path without that form gives an empty string.
        /// </summary>
        public String GetID(UsbController controller)
        {
            String[] parts = (controller.DevicePath ?? "").Replace(@"\\?\", "").Split('#');
            if (parts.Length < 2)
            {
                return "";
            }
            return (parts[0] + "\\" + parts[1]).ToUpper();
        }

        /// <summary>
        /// Every port of the controller's hubs, nested hubs included.
        /// </summary>
        private static IEnumerable<Device> GetPorts(UsbController controller)
        {
            var hubs = new Stack<UsbHub>(controller.Hubs);
            while (hubs.Count > 0)
            {
                foreach (Device d in hubs.Pop().Devices)
                {
                    if (d.IsHub)
                    {
                        hubs.Push((UsbHub)d);
                    }
                    yield return d;
                }
            }
        }

        /// <summary>
        /// The devices plugged into the controller's hub tree.
        /// </summary>
        private static IEnumerable<Device> GetDevices(UsbController controller)
        {
            return GetPorts(controller).Where(d => !String.IsNullOrEmpty(d.DevicePath));
        }
    }
}
