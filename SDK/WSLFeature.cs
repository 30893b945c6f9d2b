/*
 * Copies a client feature's Code and Name into FeatureCode and FeatureName.
 */
namespace Obrotro.Licensing.Admin.SDK
{
    public class WSLFeature
    {
        public WSLFeature(WSL.SDK.Client.Feature feat)
        {
            this.FeatureCode = feat.Code;
            this.FeatureName = feat.Name;
        }

        public string FeatureCode { get; set; }
        public string FeatureName { get; set; }
    }
}
