namespace Obrotro.Licensing.Admin.SDK
{
    /// <summary>
    ///  Enum values for the annoyance requester
    /// </summary>
    ///

    public enum ANNOYANCEREQUESTER
    {
        /// <summary>
        /// ADMIN is 0 and is the default value of this enum.
        /// </summary>
        ADMIN,
        USER,
        BOTH
    }
}
