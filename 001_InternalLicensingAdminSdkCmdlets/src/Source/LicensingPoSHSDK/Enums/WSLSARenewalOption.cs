namespace Obrotro.Licensing.Admin.SDK
{
    public class WSLSARenewalOption
    {
        public SARenewal_OptionLevel SARenewalOption { get; set; }
        public WSLSARenewalOption(WSL.SDK.Client.SARenewalOption option)
        {
            switch (option.RenewalOption)
            {
                case WSL.SDK.Client.SARenewalOptionLevel.SARenewalOptionNotify:
                    this.SARenewalOption = SARenewal_OptionLevel.Notify;
                    break;

                case WSL.SDK.Client.SARenewalOptionLevel.SARenewalOptionInstall:
                    this.SARenewalOption = SARenewal_OptionLevel.Install;
                    break;

                case WSL.SDK.Client.SARenewalOptionLevel.SARenewalOptionManual:
                    this.SARenewalOption = SARenewal_OptionLevel.Manual;
                    break;
            }
        }
    }
}
