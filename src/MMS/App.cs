using System;
using System.Windows;

namespace MMS
{
    public class App : Application
    {
        /* Create the OddtCom COM object and put it, with its status (0 when ready), into the resources */
        public App()
        {
            try
            {
                Resources.Add("OddtCom", new OddtCom());
                // The status is added after the object, so 0 shows only once the object was
                // created and stored.
                Resources.Add("OddtComStatus", 0u);
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
                Resources.Add("OddtComStatus", (uint)e.HResult);
            }
        }
    }
}
