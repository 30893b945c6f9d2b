/*
 * Converts the client's localized names into local objects. WSLLocalizedNames holds one array of
 * feature entries and one of license-type entries, and each entry's constructor copies its strings
 * from the matching client object. Both arrays keep the source order.
 */
using System;

namespace Obrotro.Licensing.Admin.SDK
{

    public class WSLFeatureLocalizedInfo
    {
        public string FeatureName { get; set; }
        public string ProductNameandEdition { get; set; }
        public string ModelName { get; set; }
        public string Version { get; set; }

        public WSLFeatureLocalizedInfo(WSL.SDK.Client.FeatureLocalizedInfo featureLocalizedInfo)
        {
            this.FeatureName = featureLocalizedInfo.FeatureName;
            this.ProductNameandEdition = featureLocalizedInfo.ProductNameandEdition;
            this.ModelName = featureLocalizedInfo.ModelName;
            this.Version = featureLocalizedInfo.Version;
        }
    }

    public class WSLLicenseTypeLocalizedInfo
    {
        public string TypeName { get; set; }
        public string FriendlyName { get; set; }
        public string Version { get; set; }

        public WSLLicenseTypeLocalizedInfo(WSL.SDK.Client.LicenseTypeLocalizedInfo licTypeLocalizedInfo)
        {
            this.TypeName = licTypeLocalizedInfo.TypeName;
            this.FriendlyName = licTypeLocalizedInfo.FriendlyName;
            this.Version = licTypeLocalizedInfo.Version;
        }
    }

    public class WSLLocalizedNames
    {
        public WSLFeatureLocalizedInfo[] Features { get; set; }
        public WSLLicenseTypeLocalizedInfo[] LicenseTypes { get; set; }

        public WSLLocalizedNames(WSL.SDK.Client.LocalizedNames localizedNamesIn)
        {
            // The array is sized from Features.Length, so Features must be a non-null array; an
            // empty array gives an empty result.
            this.Features = new WSLFeatureLocalizedInfo[localizedNamesIn.Features.Length];
            int i = 0;
            foreach (WSL.SDK.Client.FeatureLocalizedInfo feature in localizedNamesIn.Features)
            {
                this.Features[i++] = new WSLFeatureLocalizedInfo(feature);
            }

            this.LicenseTypes = new WSLLicenseTypeLocalizedInfo[localizedNamesIn.LicenseTypes.Length];
            // The counter is reset so that the second array is filled from index 0. Without the
            // reset, the first write would land at Features.Length and go out of range, for
            // example at index 2 when there were two features.
            i = 0;
            foreach (WSL.SDK.Client.LicenseTypeLocalizedInfo licenseType in localizedNamesIn.LicenseTypes)
            {
                this.LicenseTypes[i++] = new WSLLicenseTypeLocalizedInfo(licenseType);
            }
        }
    }
}
