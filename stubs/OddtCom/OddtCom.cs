/* Stand-in for the phone maker's OddtCom COM server: the device registry is registry.txt ("entry<TAB>value" lines)
   in the folder that ODDTCOM_HOME names, the current directory when unset; provisioned documents go to provisioning.xml
   there. */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Xml.Linq;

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

        /* Store the value under the registry entry and write the registry back */
        public void SetStringValue(string szRegistryEntry, string szRegistryValue)
        {
            registry[szRegistryEntry] = szRegistryValue;
            File.WriteAllLines(Path.Combine(home, "registry.txt"), registry.Select(entry => entry.Key + "\t" + entry.Value));
        }

        /* Take a provisioning document: a malformed one is rejected, a well-formed one is written to provisioning.xml */
        public void ProcessConfigXML(string configXml)
        {
            XDocument.Parse(configXml).Save(Path.Combine(home, "provisioning.xml"));
        }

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
