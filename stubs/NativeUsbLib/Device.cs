// Stand-in for NativeUsbLib's Device and UsbHub (see UsbBus.cs): a hub port and what is plugged
// into it, as the snapshot file describes them.
using System.Collections.Generic;
using System.Linq;

namespace NativeUsbLib
{
    public class Device
    {
        /// <summary>
        /// Empty for a port with nothing on it.
        /// </summary>
        public string DevicePath { get; set; }
        public string DeviceDescription { get; set; }
        public Device Parent { get; set; }
        public virtual bool IsHub { get { return false; } }
        public UsbNodeConnectionInformationV2 NodeConnectionInfo2 { get; } = new UsbNodeConnectionInformationV2();
        public UsbPortConnectorProperties UsbPortConnectorProperties { get; } = new UsbPortConnectorProperties();
    }

    public class UsbHub : Device
    {
        public override bool IsHub { get { return true; } }

        /// <summary>
        /// Every port of the hub, with or without a device on it.
        /// </summary>
        public List<Device> Devices { get; } = new List<Device>();

        /// <summary>
        /// The ports that have a device (or a hub) on them.
        /// </summary>
        public IEnumerable<Device> ChildDevices
        {
            get { return Devices.Where(d => !string.IsNullOrEmpty(d.DevicePath)); }
        }
    }

    public class UsbNodeConnectionInformationV2
    {
        public int ConnectionIndex { get; set; }
        public UsbProtocols SupportedUsbProtocols { get; } = new UsbProtocols();
    }

    public class UsbProtocols
    {
        public bool Usb300 { get; set; }
    }

    public class UsbPortConnectorProperties
    {
        public int CompanionPortNumber { get; set; }
    }
}
