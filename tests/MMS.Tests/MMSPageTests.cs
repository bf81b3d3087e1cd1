/*
 * Each test opens MMSPage through the stub host in a fresh temporary folder, which holds three MMS
 * settings in registry.txt, and captures the console. Because the MessageBox stub writes to
 * standard output, the tests read the page's messages from the captured text. They check what the
 * page shows from the registry, how it reports a missing value or a missing COM object, and what
 * saving writes to registry.txt and provisioning.xml.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Xml.Linq;
using Microsoft.Phone.Shell;
using Xunit;

namespace MMS.Tests
{
    public class MMSPageTests
    {
        private const string Settings = "HKEY_CURRENT_USER\\Software\\Microsoft\\ShortMsg\\MMS\\Settings\\";
        /// <summary>
        /// xUnit builds a new instance for each test, so every test gets its own empty folder and
        /// never sees files from an earlier test.
        /// </summary>
        private readonly string home = Directory.CreateTempSubdirectory().FullName;
        private readonly StringWriter output = new StringWriter();

        public MMSPageTests()
        {
            // This must be set before Open, because OddtCom reads ODDTCOM_HOME when it is created.
            // The variable is process-wide, so it depends on xUnit running the tests of one class
            // one after another.
            Environment.SetEnvironmentVariable("ODDTCOM_HOME", home);
            Console.SetOut(output);
            File.WriteAllLines(Path.Combine(home, "registry.txt"), new[]
            {
                Settings + "DefaultContentLocationUrl\thttp://mms.example.net:8002",
                Settings + "UserAgentString\tPhone/1.0",
                Settings + "UAProf\thttp://example.com/uaprof.xml"
            });
        }

        /* Start the app as the phone does and open its start page */
        private static MMSPage Open()
        {
            // Each App builds a new OddtCom, which reads registry.txt at that moment, so edits
            // made to the file earlier in a test are seen.
            new App();
            return new MMSPage();
        }

        private static string Box(MMSPage page, string name)
        {
            return ((TextBox)page.FindName(name)).Text;
        }

        /* Type the three values into the page's boxes and tap the "save" menu item */
        private static void Save(MMSPage page, string mmsc, string agent, string uaprof)
        {
            ((TextBox)page.FindName("mmscServer")).Text = mmsc;
            ((TextBox)page.FindName("userAgent")).Text = agent;
            ((TextBox)page.FindName("uaprofUrl")).Text = uaprof;
            // Single throws unless exactly one menu item has the text "save", so a missing or
            // duplicated item fails the test instead of skipping the save.
            page.ApplicationBar.MenuItems.Cast<ApplicationBarMenuItem>().Single(item => item.Text == "save").Tap();
        }

        [Fact]
        public void OpeningShowsTheRegistryValues()
        {
            MMSPage page = Open();

            Assert.Equal("http://mms.example.net:8002", Box(page, "mmscServer"));
            Assert.Equal("Phone/1.0", Box(page, "userAgent"));
            Assert.Equal("http://example.com/uaprof.xml", Box(page, "uaprofUrl"));
        }

        [Fact]
        public void AValueThatCannotBeReadIsReportedAndTheOthersShown()
        {
            string registryFile = Path.Combine(home, "registry.txt");
            // Dropping the UserAgentString line makes OddtCom.GetStringValue throw a COMException
            // for that entry only.
            File.WriteAllLines(registryFile, Array.FindAll(File.ReadAllLines(registryFile), line => !line.Contains("UserAgentString")));

            MMSPage page = Open();

            Assert.Contains("MMS setting read failed! Failed when reading User Agent", output.ToString());
            Assert.Equal("", Box(page, "userAgent"));
            Assert.Equal("http://mms.example.net:8002", Box(page, "mmscServer"));
            Assert.Equal("http://example.com/uaprof.xml", Box(page, "uaprofUrl"));
        }

        [Fact]
        public void WithoutTheComObjectOpeningReportsInitializeComError()
        {
            // A plain Application replaces Application.Current but has no "OddtCom" resource for
            // the page to find.
            new Application();
            new MMSPage();

            Assert.Contains("InitializeCom error", output.ToString());
        }
    
        [Fact]
        public void SavingWritesTheRegistryAndProvisionsTheMmscAddress()
        {
            // The ampersand, quotes and angle brackets must be escaped in the provisioning XML.
            // Unescaped, XDocument.Parse in ProcessConfigXML would reject the document, or the
            // ADDR value read back would differ.
            string address = "http://mms.example.net/?a=1&b=\"<c>\"";

            Save(Open(), address, "Phone/2.0", "http://example.com/2.xml");

            Assert.Contains("MMS settings saved successfully!", output.ToString());
            // The new OddtCom rereads registry.txt, so these checks prove the values were written
            // to the file, not only held in memory.
            MMSPage reopened = Open();
            Assert.Equal(address, Box(reopened, "mmscServer"));
            Assert.Equal("Phone/2.0", Box(reopened, "userAgent"));
            Assert.Equal("http://example.com/2.xml", Box(reopened, "uaprofUrl"));
            XElement[] parms = XDocument.Load(Path.Combine(home, "provisioning.xml")).Descendants("parm").ToArray();
            Assert.Equal("NSN Motorola MMSC", parms.Single(parm => (string)parm.Attribute("name") == "NAME").Attribute("value").Value);
            Assert.Equal(address, parms.Single(parm => (string)parm.Attribute("name") == "ADDR").Attribute("value").Value);
        }

        [Fact]
        public void SavingWithAnEmptyBoxWritesNothing()
        {
            // SetStringValue rewrites the whole file, so a stored empty user agent would change
            // this text.
            string registryBefore = File.ReadAllText(Path.Combine(home, "registry.txt"));

            Save(Open(), "http://mms.example.net:8002", "", "http://example.com/uaprof.xml");

            Assert.Contains("MMS settings are not saved. Please fill all the fields.", output.ToString());
            Assert.Equal(registryBefore, File.ReadAllText(Path.Combine(home, "registry.txt")));
            // Only ProcessConfigXML creates provisioning.xml, and the folder starts empty, so its
            // absence shows nothing was provisioned.
            Assert.False(File.Exists(Path.Combine(home, "provisioning.xml")));
        }
    }
}
