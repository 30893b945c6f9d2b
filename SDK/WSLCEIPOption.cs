/*
 * Wraps the client CEIP option in the local CEIP_OptionLevel enum, translating the value once in
 * the constructor.
 */
namespace Obrotro.Licensing.Admin.SDK
{
    public class WSLCEIPOption
    {
        public CEIP_OptionLevel CEIPOption { get; set; }
        public WSLCEIPOption(WSL.SDK.Client.CEIPOption option) 
        {
            // NONE maps to None, ANON to Unid and DIAG to Diag; any other client value becomes
            // Unknownceip instead of failing.
            switch (option.CeipOption)
            {
                case WSL.SDK.Client.CEIPOptionLevel.CEIP_OPTION_NONE:
                    this.CEIPOption = CEIP_OptionLevel.None;
                    break;

                case WSL.SDK.Client.CEIPOptionLevel.CEIP_OPTION_ANON:
                    this.CEIPOption = CEIP_OptionLevel.Unid;
                    break;

                case WSL.SDK.Client.CEIPOptionLevel.CEIP_OPTION_DIAG:
                    this.CEIPOption = CEIP_OptionLevel.Diag;
                    break;

                default:
                    this.CEIPOption = CEIP_OptionLevel.Unknownceip;
                    break;
            }
        }
    }
}
