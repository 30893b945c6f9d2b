/*
 * Wraps the client renewal option in the local SARenewal_OptionLevel enum, translating the value
 * once in the constructor.
 */
namespace Obrotro.Licensing.Admin.SDK
{
    public class WSLSARenewalOption
    {
        public SARenewal_OptionLevel SARenewalOption { get; set; }
        public WSLSARenewalOption(WSL.SDK.Client.SARenewalOption option)
        {
            // NOTIFY, INSTALL and MANUAL map to Notify, Install and Manual. Any other value
            // matches no case, which leaves SARenewalOption at the enum's default value.
            switch (option.RenewalOption)
            {
                case WSL.SDK.Client.SARenewalOptionLevel.SARENEWAL_OPTION_NOTIFY:
                    this.SARenewalOption = SARenewal_OptionLevel.Notify;
                    break;

                case WSL.SDK.Client.SARenewalOptionLevel.SARENEWAL_OPTION_INSTALL:
                    this.SARenewalOption = SARenewal_OptionLevel.Install;
                    break;

                case WSL.SDK.Client.SARenewalOptionLevel.SARENEWAL_OPTION_MANUAL:
                    this.SARenewalOption = SARenewal_OptionLevel.Manual;
                    break;
            }
        }
    }
}
