/*
 * Declares the status codes and option enums of the licensing administration SDK. ReturnRecord
 * stores a LicensingAdminStatus as text, its type name and member name, so records compare by
 * those strings rather than by number. No member has an explicit value, so each is numbered from
 * zero in declaration order, and inserting or reordering members changes those numbers.
 */
namespace Obrotro.Licensing.Admin.SDK
{
    using System.Diagnostics.CodeAnalysis;

    /// <summary>
    /// Return type enum values for the WCSP service
    /// </summary>
    ///
    [SuppressMessage("Microsoft.Design", "CA1027:MarkEnumsWithFlags", Justification = " required ")]
    public enum LicensingAdminStatus
    {
        /// <summary>
        /// ReturnRecord's default constructor records this enum's type name, and Matches accepts a
        /// stored value of "Success" whatever type was recorded, so renaming this member changes
        /// both.
        /// </summary>
        Success,
        /// <summary>
        /// CreateRecord(Exception) uses this code when the caller gives none, with the exception
        /// text placed in OtherData.
        /// </summary>
        ExceptionThrown,
        AuthorizationFailed,
        LACNotFound,
        LACNotSupported,
        WebkeyNotSupported,
        UserNotAuthorized,
        UserNotFound,
        UserExists,
        FileAlreadyExists,
        NoWriteAccess,
        LicenseWriteFailed,
        FileNotFound,
        InvalidLicenseFile,
        EmptyLicenseFile,
        InvalidLicenseFileHeader,
        InvalidLicenseFileExtension,
        SessionExpired,
        InvalidSession,
        ObrotroConnectionFailed,
        InvalidCertificate,
        CertificateVerificationFailed,
        NoEntitlements,
        NoInventory,
        InvalidCount,
        InvalidType,
        ActiveDirectoryAccountResolutionFailed,
        CommunicationError,
        CommunicationsError,
        ObrotroLicensingVendorOrServiceDown,
        ObrotroLicensingVendorIsBusy,
        LSVersionIncompatible,
        InvalidSADateFormat,
        PollingIntervalMoreThanMaxValue,
        PollingIntervalLessThanMinValue,
        RetentionPeriodLessThanMinValue,
        InvalidStartDateOrEndDate,
        InvalidProductEditionModelFormat,
        CanNotImportStartUpLic,
        InvalidCEIPOption,
        NoSARenewals,
        NoRenewalLicenseFound,
        InvalidSARenewalOption,
        LasNotOnboarded,
        CloudNotRegistered,
        ActivationNotFound,
        InternetNotConnected,
        UnknownError
    }

    /// <summary>
    /// Enum values for the model type
    /// </summary>
    public enum MODELTYPE
    {
        User,
        Device,
        Concurrent,
        UnknownModeltype
    }

    /// <summary>
    /// Enum values for the permission levels
    /// </summary>
    public enum PermissionLevel
    {
        None,
        ReadOnly,
        Full
    }

    /// <summary>
    /// Enum values for the option levels 
    /// </summary>
    public enum SARenewal_OptionLevel
    {
        Notify,
        Install,
        Manual
    }
}
