// Stand-in for WMI, the Windows management service that System.Management queries. Mono's
// System.Management throws NotImplementedException and these machines have no WMI, so the
// projects build against this assembly off Windows (against the real System.Management on
// Windows). It keeps the namespace and the members the callers use, and answers
// "SELECT * FROM Class [WHERE Property = 'x' | LIKE 'x%']" from a description file whose path the
// environment variable WMI_FILE names: a "[Class]" line starts an object of that class, and each
// "Property=Value" line below it sets one of its properties. Keys named DEVPKEY_* are the device
// properties that Win32_PnPEntity's GetDeviceProperties method returns.
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;

namespace System.Management
{
    public class ManagementObjectSearcher : IDisposable
    {
        public const string FileVariable = "WMI_FILE";

        readonly string query;

        public ManagementObjectSearcher(string queryString)
        {
            query = queryString;
        }

        public ManagementObjectCollection Get()
        {
            Match m = Regex.Match(query, @"^\s*SELECT\s+\*\s+FROM\s+(\w+)(?:\s+WHERE\s+(\w+)\s*(=|LIKE)\s*'(.*)')?\s*$", RegexOptions.IgnoreCase);
            if (!m.Success)
            {
                throw new ManagementException("Invalid query");
            }
            IEnumerable<ManagementObject> objects = Load().Where(o => o.ClassName.Equals(m.Groups[1].Value, StringComparison.OrdinalIgnoreCase));
            if (m.Groups[2].Success)
            {
                string value = m.Groups[4].Value.Replace("\\'", "'").Replace("\\\\", "\\");
                string pattern = m.Groups[3].Value == "="
                    ? Regex.Escape(value)
                    : String.Concat(value.Select(c => c == '%' ? ".*" : c == '_' ? "." : Regex.Escape(c.ToString())));
                objects = objects.Where(o => Regex.IsMatch(Convert.ToString(o[m.Groups[2].Value]) ?? "", "^" + pattern + "$", RegexOptions.IgnoreCase | RegexOptions.Singleline));
            }
            return new ManagementObjectCollection(objects.ToList());
        }

        static List<ManagementObject> Load()
        {
            var objects = new List<ManagementObject>();
            string path = Environment.GetEnvironmentVariable(FileVariable);
            if (String.IsNullOrEmpty(path) || !File.Exists(path))
            {
                return objects;
            }
            foreach (string raw in File.ReadAllLines(path))
            {
                string line = raw.Trim();
                if (line.StartsWith("[") && line.EndsWith("]"))
                {
                    objects.Add(new ManagementObject(line.Substring(1, line.Length - 2)));
                }
                else if (objects.Count > 0 && line.Contains("=") && !line.StartsWith("#"))
                {
                    int i = line.IndexOf('=');
                    objects[objects.Count - 1].Properties[line.Substring(0, i).Trim()] = line.Substring(i + 1).Trim();
                }
            }
            return objects;
        }

        public void Dispose()
        {
        }
    }

    public class ManagementObjectCollection : IEnumerable, IDisposable
    {
        readonly List<ManagementObject> objects;

        internal ManagementObjectCollection(List<ManagementObject> objects)
        {
            this.objects = objects;
        }

        public IEnumerator GetEnumerator()
        {
            return objects.GetEnumerator();
        }

        public void Dispose()
        {
        }
    }

    public class ManagementBaseObject
    {
        internal readonly Dictionary<string, object> Properties = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// A property the object does not have reads as null.
        /// </summary>
        public object this[string propertyName]
        {
            get
            {
                object value;
                return Properties.TryGetValue(propertyName, out value) ? value : null;
            }
        }
    }

    public class ManagementObject : ManagementBaseObject
    {
        internal readonly string ClassName;

        internal ManagementObject(string className)
        {
            ClassName = className;
        }

        /// <summary>
        /// Serves GetDeviceProperties(string[] devicePropertyKeys, out deviceProperties): args[1]
        /// gets one object with KeyName and Data for each requested key that the object has.
        /// </summary>
        public object InvokeMethod(string methodName, object[] args)
        {
            if (methodName != "GetDeviceProperties")
            {
                throw new ManagementException("Method not found: " + methodName);
            }
            var keys = (string[])args[0];
            args[1] = keys.Where(k => Properties.ContainsKey(k)).Select(k =>
            {
                var property = new ManagementBaseObject();
                property.Properties["KeyName"] = k;
                property.Properties["Data"] = Properties[k];
                return property;
            }).ToArray();
            return 0u;
        }
    }

    public class ManagementException : Exception
    {
        public ManagementException(string message) : base(message)
        {
        }
    }
}
