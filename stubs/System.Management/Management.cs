// Stand-in for the part of System.Management (WMI) that WIPNEM calls: Mono's own
// ManagementObjectSearcher.Get() throws NotImplementedException. Only the query
// "Win32_NetworkAdapter" is answered, from this machine's real network interfaces.
using System.Collections.Generic;
using System.Net.NetworkInformation;

namespace System.Management
{
    public class SelectQuery
    {
        public SelectQuery(string className)
        {
            ClassName = className;
        }

        public string ClassName { get; }
    }

    public class ManagementBaseObject
    {
        private readonly Dictionary<string, object> properties = new Dictionary<string, object>();

        public object this[string propertyName]
        {
            get { return properties.TryGetValue(propertyName, out object value) ? value : null; }
            internal set { properties[propertyName] = value; }
        }
    }

    public class ManagementObjectSearcher
    {
        private readonly SelectQuery query;

        public ManagementObjectSearcher(SelectQuery query)
        {
            this.query = query;
        }

        // One object per adapter: Name, MACAddress as upper-case hex pairs joined by colons
        // (null where the adapter has none) and AdapterTypeID as a ushort, which WMI gives only
        // for the types it knows (0 = Ethernet 802.3, 9 = wireless) and leaves null otherwise.
        public IEnumerable<ManagementBaseObject> Get()
        {
            if (query.ClassName != "Win32_NetworkAdapter")
            {
                throw new NotSupportedException("Only Win32_NetworkAdapter is answered here: " + query.ClassName);
            }
            List<ManagementBaseObject> adapters = new List<ManagementBaseObject>();
            foreach (NetworkInterface ni in NetworkInterface.GetAllNetworkInterfaces())
            {
                ManagementBaseObject adapter = new ManagementBaseObject();
                adapter["Name"] = ni.Description;
                byte[] mac = ni.GetPhysicalAddress().GetAddressBytes();
                adapter["MACAddress"] = mac.Length == 0 ? null : BitConverter.ToString(mac).Replace('-', ':');
                if (ni.NetworkInterfaceType == NetworkInterfaceType.Ethernet)
                {
                    adapter["AdapterTypeID"] = (ushort)0;
                }
                else if (ni.NetworkInterfaceType == NetworkInterfaceType.Wireless80211)
                {
                    adapter["AdapterTypeID"] = (ushort)9;
                }
                adapters.Add(adapter);
            }
            return adapters;
        }
    }
}
