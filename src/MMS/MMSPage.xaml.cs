/*
 * Provides a phone page for viewing and editing MMS settings (the MMSC server address, the user
 * agent string and the UAProf URL) that are kept in registry entries reached through a COM object
 * held in the application resources. The constructor obtains that object once and then fills the
 * three text boxes by reading each setting code in turn. The save handler checks that all boxes
 * are filled, then writes each setting back. The server address is also sent as a provisioning XML
 * document through a second interface of the same object.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Phone.Controls;
using System.Runtime.InteropServices;
using System.Text;


namespace MMS
{
    public partial class MMSPage : PhoneApplicationPage
    {
        /// <summary>
        /// All three interface fields are set from the same "OddtCom" resource in InitializeCom, so
        /// they are different views of one COM object and stay null if that method fails.
        /// </summary>
        private IRegistryInterface registryObject;
        private INVItemAccessInterface nvItemObject;
        private IDMConfigInterface dmConfigObject;
        /// <summary>
        /// Full registry paths passed unchanged to GetStringValue and SetStringValue; the hive is
        /// part of the string.
        /// </summary>
        private const string MmscServerReg = "HKEY_CURRENT_USER\\Software\\Microsoft\\ShortMsg\\MMS\\Settings\\DefaultContentLocationUrl";
        private const string UserAgentReg = "HKEY_CURRENT_USER\\Software\\Microsoft\\ShortMsg\\MMS\\Settings\\UserAgentString";
        private const string UaprofReg = "HKEY_CURRENT_USER\\Software\\Microsoft\\ShortMsg\\MMS\\Settings\\UAProf";
        /// <summary>
        /// Setting codes walked in order by the read and write loops, which run from MMSSERVER to
        /// UAPROFURL inclusive.
        /// </summary>
        private const uint MMSSERVER   = 0x0;
        private const uint UPLOADADDR  = 0x1;
        private const uint USERAGENT   = 0x2;
        private const uint UAPROFURL   = 0x3;
        /// <summary>
        /// Composite format string: {0} receives the escaped MMSC name and {1} the escaped server
        /// address.
        /// </summary>
        private const string MmsProvxmlTemplate =
                "<wap-provisioningdoc> \n" +
                "    <characteristic type=\"APPLICATION\"> \n" +
                "        <parm name=\"APPID\" value=\"w4\" />  \n" +
                "        <parm name=\"NAME\" value=\"{0}\" />  \n" +
                "        <parm name=\"ADDR\" value=\"{1}\" />  \n" +
                "        <parm name=\"MS\" value=\"600\" />  \n" +
                "    </characteristic> \n" +
                "</wap-provisioningdoc>";
        /// <summary>
        /// Used as the NAME value of the provisioning document.
        /// </summary>
        private string mmscName = "NSN Motorola MMSC";

        public MMSPage()
        {
            InitializeComponent();
            // Create the COM runtime object for reading and writing registry .
            if (InitializeCom())
            {
                // Read MMS setting
                for (uint settingCode = MMSSERVER; settingCode <= UAPROFURL; settingCode++ )
                {
                    ReadMMSSetting(settingCode);
                }
            }
            else
            {
                MessageBox.Show("InitializeCom error");
            }
        }

        private void Save_Click(object sender, EventArgs e)
        {
            bool allSaved = true;
            bool fieldsFilled = true;
            // Empty fields block the whole save, so no setting is written while any box is blank.
            if (mmscServer.Text == string.Empty || userAgent.Text == string.Empty || uaprofUrl.Text == string.Empty)
            {
                fieldsFilled = false;
                MessageBox.Show("MMS settings are not saved. Please fill all the fields.");
            }


            // Save new relevant MMS settings.
            if (fieldsFilled)
            {
                // Write MMS setting
                for (uint settingCode = MMSSERVER; settingCode <= UAPROFURL; settingCode++)
                {
                    // The non-short-circuit &= still calls WriteMMSSetting for every code after an
                    // earlier failure, so each setting gets its own attempt and its own failure
                    // message.
                    allSaved &= WriteMMSSetting(settingCode);
                }
                // Failures have already been reported inside WriteMMSSetting, so only the success
                // case needs a message here.
                if (allSaved)
                {
                    MessageBox.Show("MMS settings saved successfully!");
                }
            }
        }

        private bool InitializeCom()
        {

            bool comStatus = false;

            try
            {
                // Zero is treated as the ready state. Any exception, such as a missing entry or
                // one that is not a boxed uint, is caught below and leaves the result false.
                uint comGlobalStatus = (uint)Application.Current.Resources["OddtComStatus"];
                if (comGlobalStatus == 0)
                {
                    // Each cast asks the same resource object for a different COM interface. A
                    // cast failure after the first assignment leaves the earlier fields set while
                    // the method still returns false.
                    registryObject = (IRegistryInterface)Application.Current.Resources["OddtCom"];
                    nvItemObject = (INVItemAccessInterface)Application.Current.Resources["OddtCom"];
                    dmConfigObject = (IDMConfigInterface)Application.Current.Resources["OddtCom"];
                    comStatus = true;
                }
            }
            catch (Exception oddtAccessErr)
            {
                Console.WriteLine(oddtAccessErr.Message);
            }

            return comStatus;
        }

        /* Read MMS setting values */
        private bool ReadMMSSetting(uint settingCode)
        {
            bool readStatus = true;
            string errorDesc = " Failed when reading ";
            // The native call fills this caller-supplied buffer, whose initial capacity is 200
            // characters.
            StringBuilder registryValue = new StringBuilder(200);

            try
            {
                switch (settingCode)
                {
                    case MMSSERVER:
                        // The box is cleared before the call so that, if the read throws, it shows
                        // nothing rather than a stale value.
                        mmscServer.Text = string.Empty;
                        // errorDesc gains the setting's name before the call that may throw, so
                        // the catch message names the setting that failed.
                        errorDesc += "MMSC server address";
                        registryObject.GetStringValue(MmscServerReg, registryValue);
                        mmscServer.Text = registryValue.ToString();
                        break;
                    case USERAGENT:
                        userAgent.Text = string.Empty;
                        errorDesc += "User Agent";
                        registryObject.GetStringValue(UserAgentReg, registryValue);
                        userAgent.Text = registryValue.ToString();
                        break;
                    case UAPROFURL:
                        uaprofUrl.Text = string.Empty;
                        errorDesc += "UAProf URL";
                        registryObject.GetStringValue(UaprofReg, registryValue);
                        uaprofUrl.Text = registryValue.ToString();
                        break;
                    default:
                        Console.Write("wrong input for setting type");
                        break;
                }
            }
            catch (Exception e)
            {
                MessageBox.Show("MMS setting read failed!" + errorDesc);
                Console.Write(e.Message);
                readStatus = false;
            }

            return readStatus;
        }

        /* Write MMS setting values */
        private bool WriteMMSSetting(uint settingCode)
        {

            bool writeStatus = true;
            string writeArg = string.Empty;
            string errorDesc = " Failed when writing ";
            try
            {
                switch (settingCode)
                {
                    case MMSSERVER:
                        writeArg = mmscServer.Text;
                        errorDesc += "MMSC server address";
                        registryObject.SetStringValue(MmscServerReg, writeArg);
                        // The address is also pushed to provisioning. A failure there shows its
                        // own message box and does not change writeStatus, so the registry write
                        // can still count as saved.
                        WriteMMSC2xml(writeArg);
                        break;
                    case USERAGENT:
                        writeArg = userAgent.Text;
                        errorDesc += "User Agent";
                        registryObject.SetStringValue(UserAgentReg, writeArg);
                        break;
                    case UAPROFURL:
                        writeArg = uaprofUrl.Text;
                        errorDesc += "UAProf URL";
                        registryObject.SetStringValue(UaprofReg, writeArg);
                        break;
                    default:
                        Console.Write("wrong input for setting type");
                        break;
                }
            }
            catch (Exception e)
            {
                MessageBox.Show("MMS setting save failed!" + errorDesc);
                Console.Write(e.Message);
                writeStatus = false;
            }

            return writeStatus;
        }

        /*write MMSC setting to odd provisioning file*/
        private bool WriteMMSC2xml(string mmscString)
        {
            string strConfigXml = string.Format(MmsProvxmlTemplate, EscapeXml(mmscName), EscapeXml(mmscString));
            try
            {
                // The whole document is handed over in a single call, and any exception it throws
                // is turned into a false result.
                dmConfigObject.ProcessConfigXML(strConfigXml);
            }

            catch( Exception e)
            {
                MessageBox.Show("MMSC setting save to provisioning file failed! " );
                Console.Write(e.Message);
                return false;
            }
           return true;
        }

        /* Escape a value placed into an XML attribute */
        private static string EscapeXml(string value)
        {
            // Null becomes an empty attribute value instead of throwing on Replace.
            if (value == null)
            {
                return string.Empty;
            }
            // "&" is replaced first; otherwise the ampersands of the entities added by the later
            // replacements would be escaped again. For example, "a<b" becomes "a&lt;b", not
            // "a&amp;lt;b".
            return value.Replace("&", "&amp;").Replace("<", "&lt;").Replace(">", "&gt;").Replace("\"", "&quot;").Replace("'", "&apos;");
        }
    }


    /// <summary>
    /// With an IUnknown-based ComImport interface, the order of the declared methods fixes which
    /// native slot each call uses, so methods must not be reordered, removed or inserted.
    /// </summary>
    [ComImport() , Guid("AC135540-71A4-494F-ADE5-5C2BF803E405") , InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    interface IRegistryInterface
    {
       /// <summary>
       /// The value is written into the caller's StringBuilder, so the buffer must be allocated
       /// before the call, as ReadMMSSetting does.
       /// </summary>
       void GetStringValue (string szRegistryEntry, StringBuilder szRegistryValue);
       void SetStringValue(string szRegistryEntry, string szRegistryValue); 
       void GetIntValue(string szRegistryEntry, out uint dwRegistryValue);        
       void SetIntValue(string szRegistryEntry, uint dwRegistryValue);        
       void SetCurrentUSBDriver(string pszNewClient);
       void GetCurrentUSBDriver(StringBuilder pszCurrentClient);
       void SetDefaultUSBDriver(string pszNewClient);
       void GetDefaultUSBDriver(       [Out, MarshalAs(UnmanagedType.LPWStr)]
									           StringBuilder pszDefaultClient);
    };


// <summary>
// Description: The Interface for Proc. Config XML 
// </summary>
[ComImport(),
Guid("207A1715-B819-4B6F-AF1A-36BE78ACADD8"),
InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    interface IDMConfigInterface
    {
        /// <summary> Function name: ProcessConfigXML
        /// Function action: Handle the Proc. Config XML.
        /// Function input:  configXml -- XML string
        /// Function output: none.
        /// Expected value:  none.
        /// </summary>
        void ProcessConfigXML(string configXml);
    }

    /* Access the NV Item */
    [ComImport() , Guid("1D1E32CE-2800-4706-8EAF-60578BED9BAB") , InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    interface INVItemAccessInterface
    {
       /// <summary>
       /// Like GetStringValue, this fills a caller-allocated StringBuilder.
       /// </summary>
       void GetMMSAUANVItem(StringBuilder address);
       /// <summary>
       /// The length is passed separately from the string.
       /// </summary>
       void SetMMSAUANVItem(string address, int addrLen);
    };
}
