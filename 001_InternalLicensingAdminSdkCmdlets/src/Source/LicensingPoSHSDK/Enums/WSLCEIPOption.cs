namespace Obrotro.Licensing.Admin.SDK
{
    public class WSLCEIPOption
    {
        public CEIP_OptionLevel CEIPOption { get; set; }
        public WSLCEIPOption(WSL.SDK.Client.CEIPOption option) 
        {
            switch (option.CeipOption)
            {
                case WSL.SDK.Client.CEIPOptionLevel.ceipOptionNone:
                    this.CEIPOption = CEIP_OptionLevel.None;
                    break;

                case WSL.SDK.Client.CEIPOptionLevel.ceipOptionUnid:
                    this.CEIPOption = CEIP_OptionLevel.Unid;
                    break;

                case WSL.SDK.Client.CEIPOptionLevel.ceipOptionDiag:
                    this.CEIPOption = CEIP_OptionLevel.Diag;
                    break;

                default:
                    this.CEIPOption = CEIP_OptionLevel.Unknownceip;
                    break;
            }
        }
    }
}
