/*
 * Reads the physical addresses of the machine's network adapters and returns the first non-empty
 * one.
 */
using System.Net.NetworkInformation;


namespace Braranex.SDK.SystemInformations
{
    /// <summary>
    /// 
    /// </summary>
    public static class Machine
    {
        /// <summary>
        /// Restituisce il MACAddress della prima interfaccia di rete
        /// </summary>
        /// <returns></returns>
        public static string GetMACAddress()
        {
            NetworkInterface[] adaps = System.Net.NetworkInformation.NetworkInterface.GetAllNetworkInterfaces();

            string mac = string.Empty;

            foreach (NetworkInterface adapter in adaps){
                // Later adapters are read only while nothing has been found; with no non-empty
                // address, the empty string is returned.
                if (mac == string.Empty)
                    mac = adapter.GetPhysicalAddress().ToString();
            }

            return mac;
        }
    }
}
