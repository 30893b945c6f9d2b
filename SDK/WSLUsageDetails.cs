/*
 * Copies client usage details into a settable object. PEM, SADate and Name are copied unchanged,
 * and the client ModelType is translated into the local MODELTYPE enum.
 */
namespace Obrotro.Licensing.Admin.SDK
{
    public class WSLUsageDetails
    {
        public string PEM { get; set; }
        public string SADate { get; set; }
        public MODELTYPE LicenseModelType { get; set; }
        public string Name { get; set; }

        public WSLUsageDetails(WSL.SDK.Client.UsageDetails usg)
        {
            this.PEM = usg.PEM;
            // User, Device and Concurrent map by name. Any other client value becomes
            // UnknownModeltype, so an unexpected model still produces an object instead of
            // throwing.
            switch (usg.Modeltype)
            {
                case WSL.SDK.Client.ModelType.User:
                    this.LicenseModelType = MODELTYPE.User;
                    break;
                case WSL.SDK.Client.ModelType.Device:
                    this.LicenseModelType = MODELTYPE.Device;
                    break;
                case WSL.SDK.Client.ModelType.Concurrent:
                    this.LicenseModelType = MODELTYPE.Concurrent;
                    break;
                default:
                    this.LicenseModelType = MODELTYPE.UnknownModeltype;
                    break;
            }
            this.SADate = usg.SADate;
            this.Name = usg.Name;
        }
        
    }
}
