/*
 * Pairs a license pool with its usage samples. It wraps the client pool in a WSLLicensePool and
 * each client sample in a WSLUsageSample, in enumeration order, so an empty sample list gives an
 * empty array.
 */
namespace Obrotro.Licensing.Admin.SDK
{
    public class WSLLicensePoolUsage
    {
        public WSLLicensePool LicPool { get; set; }
        public WSLUsageSample[] UsgSampleList { get; set; }
        public WSLLicensePoolUsage(WSL.SDK.Client.LicensePoolUsage licpoolusg)
        {
            this.LicPool = new WSLLicensePool(licpoolusg.LicPool);
            this.UsgSampleList = new WSLUsageSample[licpoolusg.UsgSample.Count];
            int i = 0;
            foreach (WSL.SDK.Client.UsageSample usgsam in licpoolusg.UsgSample)
            {
                this.UsgSampleList[i++] = new WSLUsageSample(usgsam);
            }

        }
    }

}
