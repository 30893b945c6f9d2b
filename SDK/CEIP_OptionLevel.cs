namespace Obrotro.Licensing.Admin.SDK
{
    /// <summary>
    /// Enum values for the option level for the CEIP 
    /// </summary>
    public enum CEIP_OptionLevel
    {
        /// <summary>
        /// Unknownceip is 0, so an unset CEIP_OptionLevel reads as Unknownceip.
        /// </summary>
        Unknownceip,
        None,
        Unid,
        Diag
    }
}
