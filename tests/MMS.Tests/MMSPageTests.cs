using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using Xunit;

namespace MMS.Tests
{
    public class MMSPageTests
    {
        private const string Settings = "HKEY_CURRENT_USER\\Software\\Microsoft\\ShortMsg\\MMS\\Settings\\";
        private readonly string home = Directory.CreateTempSubdirectory().FullName;
        private readonly StringWriter output = new StringWriter();

        public MMSPageTests()
        {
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
            new App();
            return new MMSPage();
        }

        private static string Box(MMSPage page, string name)
        {
            return ((TextBox)page.FindName(name)).Text;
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
            new Application();
            new MMSPage();

            Assert.Contains("InitializeCom error", output.ToString());
        }
    }
}
