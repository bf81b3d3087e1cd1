/* Stand-in for the phone maker's OddtCom COM server: the device registry is registry.txt ("entry<TAB>value" lines)
   in the folder that ODDTCOM_HOME names, the current directory when unset. */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;

namespace MMS
{
    class OddtCom : IRegistryInterface, INVItemAccessInterface, IDMConfigInterface
    {
        private string home = Environment.GetEnvironmentVariable("ODDTCOM_HOME") ?? ".";
        private Dictionary<string, string> registry = new Dictionary<string, string>();

        /* Load the device registry */
        public OddtCom()
        {
            string registryFile = Path.Combine(home, "registry.txt");
            if (File.Exists(registryFile))
            {
                foreach (string line in File.ReadAllLines(registryFile))
                {
                    string[] entry = line.Split('\t', 2);
                    registry[entry[0]] = entry[1];
                }
            }
        }

        /* Append the value of the registry entry; a value that was never set fails the read */
        public void GetStringValue(string szRegistryEntry, StringBuilder szRegistryValue)
        {
            if (!registry.TryGetValue(szRegistryEntry, out string value))
            {
                throw new COMException("No registry value " + szRegistryEntry);
            }
            szRegistryValue.Append(value);
        }

        public void SetStringValue(string szRegistryEntry, string szRegistryValue) => throw new NotSupportedException();
        public void ProcessConfigXML(string configXml) => throw new NotSupportedException();
        public void GetIntValue(string szRegistryEntry, out uint dwRegistryValue) => throw new NotSupportedException();
        public void SetIntValue(string szRegistryEntry, uint dwRegistryValue) => throw new NotSupportedException();
        public void SetCurrentUSBDriver(string pszNewClient) => throw new NotSupportedException();
        public void GetCurrentUSBDriver(StringBuilder pszCurrentClient) => throw new NotSupportedException();
        public void SetDefaultUSBDriver(string pszNewClient) => throw new NotSupportedException();
        public void GetDefaultUSBDriver(StringBuilder pszDefaultClient) => throw new NotSupportedException();
        public void GetMMSAUANVItem(StringBuilder address) => throw new NotSupportedException();
        public void SetMMSAUANVItem(string address, int addrLen) => throw new NotSupportedException();
    }
}
