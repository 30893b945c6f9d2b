/*
 * Maps server capability names to cmdlet names through a dictionary that is filled in the
 * constructor and holds one entry.
 */
using System;
using System.Collections.Generic;

namespace Obrotro.Licensing.Admin.SDK
{
    public class WSLServerCapabilitiesToCmdletMap
    {
        private readonly Dictionary<string, string> ServerCapabilitiesToCmdletMaps;
        
        public WSLServerCapabilitiesToCmdletMap()
        {
            ServerCapabilitiesToCmdletMaps = new Dictionary<string, string>();
            ServerCapabilitiesToCmdletMaps["WSLGetAlertsRequest"] = "Get-LicAlerts";
        }

        /// <summary>
        /// Returns true with the mapped name when the key exists, and false otherwise. For example,
        /// WSLGetAlertsRequest yields Get-LicAlerts. Matching uses the dictionary's default
        /// case-sensitive comparison, and a null name throws from ContainsKey.
        /// </summary>
        public Boolean getCmdletName(string ServerCapabilityName, out string CmdletName)
        {     
            CmdletName = "";
            if (ServerCapabilitiesToCmdletMaps.ContainsKey(ServerCapabilityName))
            {
                CmdletName = ServerCapabilitiesToCmdletMaps[ServerCapabilityName];
                return true;
            }
            return false;
        }
    }
}
