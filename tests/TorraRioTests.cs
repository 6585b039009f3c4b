using System;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using TorraRio;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Drives PCIeUSBInfo on description files for the USB and WMI stand-ins that each test writes.
    /// </summary>
    public class TorraRioTests : IDisposable
    {
        /// <summary>
        /// The tests expect this path to be returned unchanged as the controller path and its PCI
        /// part as the uppercase controller ID. They also expect it to select the PnP entity whose
        /// instance ID holds the same parts.
        /// </summary>
        const string IntelPath = @"\\?\pci#ven_8086&dev_a36d&subsys_72708086&rev_10#3&11583659&0&a0#{3abf6f2d}";
        readonly string usbFile = Path.GetTempFileName();
        readonly string wmiFile = Path.GetTempFileName();

        public TorraRioTests()
        {
            Environment.SetEnvironmentVariable("NATIVEUSBLIB_FILE", usbFile);
            Environment.SetEnvironmentVariable("WMI_FILE", wmiFile);
        }

        public void Dispose()
        {
            File.Delete(usbFile);
            File.Delete(wmiFile);
        }

        static string Controller(string name, string manufacturer = "", string path = IntelPath)
        {
            return "controller | Name=" + name + " | DeviceDescription=xHCI Host Controller | DriverVersion=10.0.1 | DriverDate=6-21-2006 | Manufacturer=" + manufacturer + " | DevicePath=" + path + "\n"
                + "  hub | DevicePath=USB\\ROOT_HUB30\\1\n";
        }

        static string Port(int index, bool usb3, int companion, string device = null)
        {
            return "    port | Index=" + index + " | Usb300=" + usb3 + " | Companion=" + companion
                + (device == null ? "" : " | DevicePath=USB\\" + device.Replace(' ', '_') + " | DeviceDescription=" + device) + "\n";
        }

        static string PnpEntity(string instanceId, string name, params string[] properties)
        {
            return "[Win32_PnPEntity]\nDeviceID=" + instanceId + "\nName=" + name + "\n"
                + "DEVPKEY_Device_InstanceId=" + instanceId + "\n" + string.Join("\n", properties) + "\n";
        }

        void Usb(string text)
        {
            File.WriteAllText(usbFile, text);
        }

        void Wmi(string text)
        {
            File.WriteAllText(wmiFile, text);
        }

        [Fact]
        public void RefreshTakesANewSnapshot()
        {
            Usb(Controller("First") + Port(1, false, 0, "Cam"));
            Assert.True(PCIeUSBInfo.RefreshDorviTecUsbInfo());
            Assert.True(PCIeUSBInfo.SetUsbDevice("Cam"));
            Assert.Equal("First", PCIeUSBInfo.GetUsbControllerName());

            // The new file does not reach PCIeUSBInfo yet: Cam is still found in the old snapshot,
            // so the name stays First until the refresh.
            Usb(Controller("Second") + Port(1, false, 0, "Cam"));
            Assert.True(PCIeUSBInfo.SetUsbDevice("Cam"));
            Assert.Equal("First", PCIeUSBInfo.GetUsbControllerName());
            Assert.True(PCIeUSBInfo.RefreshDorviTecUsbInfo());
            Assert.True(PCIeUSBInfo.SetUsbDevice("Cam"));
            Assert.Equal("Second", PCIeUSBInfo.GetUsbControllerName());
        }

        [Fact]
        public void ReportsTheSelectedDevicesController()
        {
            // Cam sits on the second controller, whose port 5 is USB 3. The first controller has
            // only a USB 2 port, so the same question answers false for Mouse.
            Usb(Controller("Other", "ASMedia", @"\\?\pci#ven_1b21&dev_2142#4&1#{x}") + Port(1, false, 0, "Mouse")
                + Controller("Intel xHCI", "Intel Corporation") + Port(1, false, 5, "Cam") + Port(5, true, 1));
            PCIeUSBInfo.RefreshDorviTecUsbInfo();

            Assert.True(PCIeUSBInfo.SetUsbDevice("Cam"));
            Assert.Equal("Intel xHCI", PCIeUSBInfo.GetUsbControllerName());
            Assert.Equal("10.0.1", PCIeUSBInfo.GetUsbControllerDriverVersion());
            Assert.Equal("6-21-2006", PCIeUSBInfo.GetUsbControllerDriverDate());
            Assert.Equal("Intel Corporation", PCIeUSBInfo.GetUsbControllerManufacturer());
            Assert.Equal(@"PCI\VEN_8086&DEV_A36D&SUBSYS_72708086&REV_10", PCIeUSBInfo.GetUsbControllerId());
            Assert.Equal(IntelPath, PCIeUSBInfo.GetUsbControllerPath());
            Assert.True(PCIeUSBInfo.IsUsbControllerSupportUsb30());

            Assert.True(PCIeUSBInfo.SetUsbDevice("Mouse"));
            Assert.False(PCIeUSBInfo.IsUsbControllerSupportUsb30());
        }

        [Fact]
        public void PortSupportsUsb30ThroughItsCompanion()
        {
            // Disk is on a USB 3 port itself. Cam's port is USB 2, but its companion, port 5, is
            // USB 3. Mouse's companion, port 6, is not USB 3, so only Mouse answers false.
            Usb(Controller("xHCI") + Port(1, false, 5, "Cam") + Port(2, false, 6, "Mouse") + Port(5, true, 1) + Port(6, false, 2) + Port(7, true, 0, "Disk"));
            PCIeUSBInfo.RefreshDorviTecUsbInfo();

            Assert.True(PCIeUSBInfo.SetUsbDevice("Disk"));
            Assert.True(PCIeUSBInfo.IsUsbSupportUsb30());
            Assert.True(PCIeUSBInfo.SetUsbDevice("Cam"));
            Assert.True(PCIeUSBInfo.IsUsbSupportUsb30());
            Assert.True(PCIeUSBInfo.SetUsbDevice("Mouse"));
            Assert.False(PCIeUSBInfo.IsUsbSupportUsb30());
        }

        [Fact]
        public void ReportsTheBoardOnceAndTheBiosEachTime()
        {
            Wmi("[Win32_BaseBoard]\nProduct=Z390\nVersion=1.0\nManufacturer=Gigabyte\n[Win32_BIOS]\nSMBIOSBIOSVersion=F1\n");
            Assert.Equal("Z390", PCIeUSBInfo.GetBaseBoardName());
            Assert.Equal("1.0", PCIeUSBInfo.GetBaseBoardVersion());
            Assert.Equal("Gigabyte", PCIeUSBInfo.GetBaseBoardManufacturer());
            Assert.Equal("F1", PCIeUSBInfo.GetBiosVersion());

            Wmi("[Win32_BaseBoard]\nProduct=B450\nVersion=2.0\nManufacturer=MSI\n[Win32_BIOS]\nSMBIOSBIOSVersion=F2\n");
            // The board values stay those first read, while the BIOS version follows the new file.
            Assert.Equal("Z390", PCIeUSBInfo.GetBaseBoardName());
            Assert.Equal("Gigabyte", PCIeUSBInfo.GetBaseBoardManufacturer());
            Assert.Equal("F2", PCIeUSBInfo.GetBiosVersion());
        }

        [Fact]
        public void SelectsTheUsbControllersPcieDevice()
        {
            Usb(Controller("xHCI") + Port(1, false, 0, "Cam"));
            Wmi(PnpEntity(@"PCI\VEN_8086&DEV_A36D&SUBSYS_72708086&REV_10\3&11583659&0&A0", "Intel USB 3.1 xHCI",
                "DEVPKEY_PciDevice_CurrentLinkSpeed=3", "DEVPKEY_PciDevice_MaxLinkSpeed=4", "DEVPKEY_PciDevice_CurrentLinkWidth=4",
                "DEVPKEY_PciDevice_MaxLinkWidth=16", "DEVPKEY_Device_LocationPaths=PCIROOT(0)#PCI(1400)", "DEVPKEY_Device_DriverVersion=10.0.2"));
            PCIeUSBInfo.RefreshDorviTecUsbInfo();
            Assert.True(PCIeUSBInfo.SetUsbDevice("Cam"));

            Assert.True(PCIeUSBInfo.SetPcieDevice(PCIeUSBInfo.GetUsbControllerPath()));
            Assert.Equal("Intel USB 3.1 xHCI", PCIeUSBInfo.GetPcieName());
            Assert.Equal(@"PCI\VEN_8086&DEV_A36D&SUBSYS_72708086&REV_10\3&11583659&0&A0", PCIeUSBInfo.GetPcieInstanceId());
            // Speed reads as "current / max", with codes 3 and 4 expected as 8.0 and 16.0. Width
            // prefixes "x" to the current 4 and the max 16.
            Assert.Equal("8.0 / 16.0", PCIeUSBInfo.GetPcieLinkSpeed());
            Assert.Equal("x4 / x16", PCIeUSBInfo.GetPcieLinkWidth());
            Assert.Equal("PCIROOT(0)#PCI(1400)", PCIeUSBInfo.GetPcieLocationPath());
            Assert.Equal("10.0.2", PCIeUSBInfo.GetPcieDriverVersion());
        }

        [Fact]
        public void ControllerNameFallsBackToTheDescriptionAlsoInUtf16()
        {
            Usb(Controller(" ") + Port(1, false, 0, "Cam"));
            PCIeUSBInfo.RefreshDorviTecUsbInfo();
            Assert.True(PCIeUSBInfo.SetUsbDevice("Cam"));
            Assert.Equal("xHCI Host Controller", PCIeUSBInfo.GetUsbControllerName());

            byte[] expected = Encoding.Unicode.GetBytes("xHCI Host Controller\0");
            // The buffer is two bytes larger than the UTF-16 name and its terminator need. "xHCI
            // Host Controller" plus the null is 21 characters, or 42 bytes, and bytes 42 and 43
            // hold a 0x7777 marker that must survive the write.
            IntPtr buffer = Marshal.AllocHGlobal(expected.Length + 2);
            try
            {
                Marshal.WriteInt16(buffer, expected.Length, 0x7777);
                Assert.True(PCIeUSBInfo.GetUsbControllerNameW(buffer));
                byte[] written = new byte[expected.Length + 2];
                Marshal.Copy(buffer, written, 0, written.Length);
                Assert.Equal(expected, written.Take(expected.Length));
                Assert.Equal(0x77, written[expected.Length]);
            }
            finally
            {
                Marshal.FreeHGlobal(buffer);
            }
            // A null buffer must be refused with false.
            Assert.False(PCIeUSBInfo.GetUsbControllerNameW(IntPtr.Zero));
        }

        [Fact]
        public void ManufacturerFallsBackToTheVendorCode()
        {
            // Both controllers leave Manufacturer empty. The first one's vendor code is expected
            // to yield a name, while the second one's yields "".
            Usb(Controller("A", "", @"\\?\pci#ven_1b21&dev_2142#4&1#{x}") + Port(1, false, 0, "Cam")
                + Controller("B", "", @"\\?\pci#ven_abcd&dev_0001#4&2#{x}") + Port(1, false, 0, "Mouse"));
            PCIeUSBInfo.RefreshDorviTecUsbInfo();

            Assert.True(PCIeUSBInfo.SetUsbDevice("Cam"));
            Assert.Equal("ASMedia", PCIeUSBInfo.GetUsbControllerManufacturer());
            Assert.True(PCIeUSBInfo.SetUsbDevice("Mouse"));
            Assert.Equal("", PCIeUSBInfo.GetUsbControllerManufacturer());
        }

        [Fact]
        public void AnUnknownNameFailsAndANewDeviceIsFoundByTheRetry()
        {
            Usb(Controller("xHCI") + Port(1, false, 0, "Cam"));
            PCIeUSBInfo.RefreshDorviTecUsbInfo();
            Assert.False(PCIeUSBInfo.SetUsbDevice("Headset"));

            Usb(Controller("xHCI") + Port(1, false, 0, "Cam") + Port(2, false, 0, "Headset"));
            // Headset was not in the snapshot, yet it is found without a refresh in the test, so a
            // failed lookup is expected to read the file again.
            Assert.True(PCIeUSBInfo.SetUsbDevice("Headset"));
        }

        [Fact]
        public void PcieSelectionRules()
        {
            // GPU one has only current link values and GPU two has only max values, so both link
            // strings come out empty. The third entity has a DeviceID but no
            // DEVPKEY_Device_InstanceId, and the test expects that it cannot be selected.
            Wmi(PnpEntity(@"PCI\VEN_10DE&DEV_1B80&SUBSYS_1\4&AA&0&0008", "GPU one", "DEVPKEY_PciDevice_CurrentLinkSpeed=3", "DEVPKEY_PciDevice_CurrentLinkWidth=16")
                + PnpEntity(@"PCI\VEN_10DE&DEV_1B80&SUBSYS_1\4&BB&0&0010", "GPU two", "DEVPKEY_PciDevice_MaxLinkSpeed=3", "DEVPKEY_PciDevice_MaxLinkWidth=16")
                + "[Win32_PnPEntity]\nDeviceID=PCI\\VEN_1B21&DEV_2142\\5&1&0&0\nName=No instance ID\n");

            // The separators of the display name and of the instance ID differ.
            Assert.True(PCIeUSBInfo.SetPcieDevice(@"\\?\pci#ven_10de&dev_1b80&subsys_1#4&bb&0&0010#{guid}"));
            Assert.Equal("GPU two", PCIeUSBInfo.GetPcieName());
            Assert.Equal("", PCIeUSBInfo.GetPcieLinkSpeed());
            Assert.Equal("", PCIeUSBInfo.GetPcieLinkWidth());

            // An instance ID given in its own form selects its entity as well.
            Assert.True(PCIeUSBInfo.SetPcieDevice(@"PCI\VEN_10DE&DEV_1B80&SUBSYS_1\4&AA&0&0008"));
            Assert.Equal("GPU one", PCIeUSBInfo.GetPcieName());
            Assert.Equal("", PCIeUSBInfo.GetPcieLinkSpeed());

            Assert.False(PCIeUSBInfo.SetPcieDevice(@"\\?\pci#ven_1b21&dev_2142#5&1&0&0#{guid}"));
        }
    }
}
