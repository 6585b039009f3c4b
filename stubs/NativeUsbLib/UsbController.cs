// Stand-in for NativeUsbLib's UsbController (see UsbBus.cs): a host controller as the snapshot
// file describes it.
using System.Collections.Generic;

namespace NativeUsbLib
{
    public class UsbController
    {
        public string Name { get; set; }
        public string DeviceDescription { get; set; }
        public string DriverVersion { get; set; }
        public string DriverDate { get; set; }
        public string Manufacturer { get; set; }
        public string DevicePath { get; set; }

        /// <summary>
        /// The controller's root hubs.
        /// </summary>
        public List<UsbHub> Hubs { get; } = new List<UsbHub>();
    }
}
