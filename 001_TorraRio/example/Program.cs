/*
 * Prints a report for one USB device in three groups: its host controller and port, the PCIe
 * device, and the board and BIOS. A single name argument drives the whole run, and Main returns 1
 * when no device has that name. Otherwise it reads the controller details and passes the
 * controller path to SetPcieDevice, so the PCIe lines describe whatever device that path picks.
 */
using System;
using System.Runtime.InteropServices;
using TorraRio;

namespace TorraRio.Example
{
    /// <summary>
    /// Selects the USB device named on the command line and prints its controller and port, then
    /// the controller's PCIe link, the base board and the BIOS.
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            // With no argument, an empty name is still passed on to SetUsbDevice.
            string name = args.Length > 0 ? args[0] : "";
            Console.WriteLine("RefreshDorviTecUsbInfo: " + PCIeUSBInfo.RefreshDorviTecUsbInfo());
            if (!PCIeUSBInfo.SetUsbDevice(name))
            {
                Console.WriteLine("SetUsbDevice: no USB device named \"" + name + "\"");
                // A non-zero exit code lets a calling script tell a missing device from a
                // completed report, which returns 0.
                return 1;
            }
            // 512 bytes holds 256 UTF-16 characters, including the terminator that PtrToStringUni
            // stops at; the buffer is freed only after that read.
            IntPtr buffer = Marshal.AllocHGlobal(512);
            PCIeUSBInfo.GetUsbControllerNameW(buffer);
            Console.WriteLine("Controller:        " + PCIeUSBInfo.GetUsbControllerName());
            Console.WriteLine("Controller (W):    " + Marshal.PtrToStringUni(buffer));
            Marshal.FreeHGlobal(buffer);
            Console.WriteLine("Driver version:    " + PCIeUSBInfo.GetUsbControllerDriverVersion());
            Console.WriteLine("Driver date:       " + PCIeUSBInfo.GetUsbControllerDriverDate());
            Console.WriteLine("Manufacturer:      " + PCIeUSBInfo.GetUsbControllerManufacturer());
            Console.WriteLine("Controller ID:     " + PCIeUSBInfo.GetUsbControllerId());
            Console.WriteLine("Controller path:   " + PCIeUSBInfo.GetUsbControllerPath());
            Console.WriteLine("Controller USB 3:  " + PCIeUSBInfo.IsUsbControllerSupportUsb30());
            Console.WriteLine("Port USB 3:        " + PCIeUSBInfo.IsUsbSupportUsb30());

            // The controller path read above selects the PCIe device.
            Console.WriteLine("SetPcieDevice:     " + PCIeUSBInfo.SetPcieDevice(PCIeUSBInfo.GetUsbControllerPath()));
            Console.WriteLine("PCIe name:         " + PCIeUSBInfo.GetPcieName());
            Console.WriteLine("PCIe instance ID:  " + PCIeUSBInfo.GetPcieInstanceId());
            Console.WriteLine("PCIe link speed:   " + PCIeUSBInfo.GetPcieLinkSpeed());
            Console.WriteLine("PCIe link width:   " + PCIeUSBInfo.GetPcieLinkWidth());
            Console.WriteLine("PCIe location:     " + PCIeUSBInfo.GetPcieLocationPath());
            Console.WriteLine("PCIe driver:       " + PCIeUSBInfo.GetPcieDriverVersion());

            Console.WriteLine("Base board:        " + PCIeUSBInfo.GetBaseBoardName());
            Console.WriteLine("Board version:     " + PCIeUSBInfo.GetBaseBoardVersion());
            Console.WriteLine("Board maker:       " + PCIeUSBInfo.GetBaseBoardManufacturer());
            Console.WriteLine("BIOS version:      " + PCIeUSBInfo.GetBiosVersion());
            return 0;
        }
    }
}
