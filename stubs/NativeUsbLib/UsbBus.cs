// Stand-in for NativeUsbLib's UsbBus, the outside wrapper of Windows' USB host controllers, hubs
// and devices. These machines have no Windows USB stack, so the snapshot is read from a plain
// description file whose path the environment variable NATIVEUSBLIB_FILE names. Each line is a
// kind followed by '|'-separated Key=Value fields; a line belongs to the nearest line above it
// that is indented less:
//   controller | Name=... | DeviceDescription=... | DriverVersion=... | DriverDate=... | Manufacturer=... | DevicePath=...
//     hub | DevicePath=...                          (a root hub of the controller)
//       port | Index=1 | Usb300=false | Companion=5 | DevicePath=... | DeviceDescription=...
//       hub | Index=2 | Usb300=true | Companion=0 | DevicePath=...   (a port with a hub on it)
// A port without a DevicePath is an empty port.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace NativeUsbLib
{
    public class UsbBus
    {
        public const string FileVariable = "NATIVEUSBLIB_FILE";

        /// <summary>
        /// Each new bus reads the file again, so it is a fresh snapshot of the topology.
        /// </summary>
        public UsbBus()
        {
            var controllers = new List<UsbController>();
            var parents = new List<KeyValuePair<int, object>>();
            string path = Environment.GetEnvironmentVariable(FileVariable);
            string[] lines = String.IsNullOrEmpty(path) || !File.Exists(path) ? new string[0] : File.ReadAllLines(path);
            foreach (string line in lines)
            {
                string[] parts = line.Split('|');
                string kind = parts[0].Trim();
                if (kind.Length == 0 || kind.StartsWith("#"))
                {
                    continue;
                }
                int indent = line.Length - line.TrimStart().Length;
                var fields = parts.Skip(1).Select(p => p.Split(new[] { '=' }, 2)).Where(p => p.Length == 2)
                    .ToDictionary(p => p[0].Trim(), p => p[1].Trim());
                parents.RemoveAll(p => p.Key >= indent);
                object parent = parents.Count > 0 ? parents[parents.Count - 1].Value : null;
                object node;
                if (kind == "controller")
                {
                    var c = new UsbController
                    {
                        Name = Field(fields, "Name"),
                        DeviceDescription = Field(fields, "DeviceDescription"),
                        DriverVersion = Field(fields, "DriverVersion"),
                        DriverDate = Field(fields, "DriverDate"),
                        Manufacturer = Field(fields, "Manufacturer"),
                        DevicePath = Field(fields, "DevicePath"),
                    };
                    controllers.Add(c);
                    node = c;
                }
                else
                {
                    Device d = kind == "hub" ? new UsbHub() : new Device();
                    d.DevicePath = Field(fields, "DevicePath");
                    d.DeviceDescription = Field(fields, "DeviceDescription");
                    d.NodeConnectionInfo2.ConnectionIndex = Int(fields, "Index");
                    d.NodeConnectionInfo2.SupportedUsbProtocols.Usb300 = Field(fields, "Usb300").Equals("true", StringComparison.OrdinalIgnoreCase);
                    d.UsbPortConnectorProperties.CompanionPortNumber = Int(fields, "Companion");
                    if (parent is UsbController controller)
                    {
                        controller.Hubs.Add((UsbHub)d);
                    }
                    else if (parent is UsbHub hub)
                    {
                        d.Parent = hub;
                        hub.Devices.Add(d);
                    }
                    node = d;
                }
                parents.Add(new KeyValuePair<int, object>(indent, node));
            }
            Controller = controllers.ToArray();
        }

        public UsbController[] Controller { get; private set; }

        static string Field(Dictionary<string, string> fields, string key)
        {
            string value;
            return fields.TryGetValue(key, out value) ? value : "";
        }

        static int Int(Dictionary<string, string> fields, string key)
        {
            int value;
            return Int32.TryParse(Field(fields, key), out value) ? value : 0;
        }
    }
}
