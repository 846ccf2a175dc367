// Stand-in for System.Management, not the real library: WMI is a Windows service, and Mono's
// System.Management throws NotImplementedException. It holds only what HardwareId calls; every
// query answers with one object whose every property is this machine's name.
namespace System.Management
{
    public class ManagementObjectSearcher : IDisposable
    {
        public ManagementObjectSearcher(string queryString)
        {
        }

        public ManagementObjectCollection Get()
        {
            return new ManagementObjectCollection();
        }

        public void Dispose()
        {
        }
    }

    public class ManagementObjectCollection : Collections.IEnumerable, IDisposable
    {
        public Collections.IEnumerator GetEnumerator()
        {
            yield return new ManagementObject();
        }

        public void Dispose()
        {
        }
    }

    public class ManagementBaseObject
    {
        public object this[string propertyName]
        {
            get { return GetPropertyValue(propertyName); }
        }

        public object GetPropertyValue(string propertyName)
        {
            return Environment.MachineName;
        }
    }

    public class ManagementObject : ManagementBaseObject
    {
    }
}
