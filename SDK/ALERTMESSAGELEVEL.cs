namespace Obrotro.Licensing.Admin.SDK
{
    /// <summary>
    ///  Enum values for the alert message levels
    /// </summary>
    ///

    public enum ALERTMESSAGELEVEL
    {
        /// <summary>
        /// Declaration order sets the values: Info 0, Alert 1, Alarm 2.
        /// </summary>
        Info,
        Alert,
        Alarm
    }
}
