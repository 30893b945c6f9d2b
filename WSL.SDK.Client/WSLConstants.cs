/*
 * Declares the client's status codes and option enums, a set of _pvt structs laid out for exchange
 * with unmanaged code, and public classes that carry similar data with managed types such as
 * DateTime, nullable values and arrays. The _pvt structs hold most strings as pointers to
 * null-terminated UTF-16 text and refer to further records through IntPtr fields, which the
 * marshaller passes as raw addresses without following them. The public classes only hold data;
 * their constructors set defaults, mostly so that unset strings read as empty rather than null.
 */
using System.Collections.Generic;
using SDKHandle = System.IntPtr;

namespace WSL.SDK.Client
{
    using System;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Members take implicit values from 0 in declaration order (OK is 0, AUTHORIZATION_FAILED 1,
    /// and so on), so inserting or reordering a member renumbers every member after it and changes
    /// any status that is passed or stored as a number; existing numbers stay put only when new
    /// codes are appended.
    /// </summary>
    public enum STATUS
    {
        OK,
        AUTHORIZATION_FAILED,
        CONNECTION_FAILED,
        INVALID_CERTIFICATE,
        CERTIFICATE_VERIFICATION_FAILED,
        USER_NOT_AUTHORIZED,
        MEMORYALLOC_FAILED,
        USER_EXIST,
        USER_NOT_FOUND,
        USER_OP_ERROR,
        NO_USERS,
        LAC_NOT_FOUND,
        LAC_NOT_SUPPORTED,
        WEBKEY_NOT_SUPPORTED,
        NO_ENTITLEMENTS,
        LAC_FULLY_ALLOCATED,
        FILE_ALREADY_EXISTS,
        FILE_NOT_FOUND,
        FILE_UNABLE_TO_OPEN,
        INVALID_LICENSE_FILE,
        IMPORT_REREAD_FAILED,
        NO_WRITE_ACCESS,
        LICENSE_WRITE_FAILED,
        SESSION_EXPIRED,
        INVALID_SESSION,
        NO_INVENTORY,
        INVALID_COUNT,
        OBROTRO_CONNECTION_FAILED,
        LICENSE_SERVER_DOWN,
        LICENSE_SERVER_BUSY,
        PROCESS_FAILED,
        LS_VERSION_INCOMPATIBLE,
        INVALID_SADATE_FORMAT,
        INVALID_LICENSE_FILE_EXTENSION,
        EMPTY_LICENSE_FILE,
        INVALID_LICENSE_FILE_HEADER,
        NO_USAGE,
        NO_LICENSE_POOL,
        NO_SAMPLE,
        CAN_NOT_IMPORT_START_UP_LIC,
        POLLING_INTERVAL_MORE_THAN_MAX,
        POLLING_INTERVAL_LESS_THAN_MIN,
        RETENTION_PERIOD_LESS_THAN_MIN,
        INVALID_CEIP_OPTION,
        NO_FULFILLMENTS,
        NO_RENEWAL_LICENSE_FOUND,
        ERROR,
        ACTIVE_DIRECTORY_ACCOUNT_RESOLUTION_FAILED,                 // ADAccount resolution failed 
        LAS_NOT_ONBOARDED,
        CLOUD_NOT_REGISTERED,                                           
        ACTIVATION_NOT_FOUND,
        INTERNET_NOT_CONNECTED,

    }

    /// <summary>
    /// None is 0 and is what an unset PRIVILEGE field holds; the User constructor sets
    /// AdminReadonly (1) instead.
    /// </summary>
    public enum PRIVILEGE
    {
        None,
        Admin,
        AdminReadonly,
        AdminGroup,
        AdminGroupReadonly
    }

    /// <summary>
    /// Values count from 0 in this order, so LOCALE_EN is 0, which is also the value of an unset
    /// LOCALE field.
    /// </summary>
    public enum LOCALE
    {
        LOCALE_EN,
        LOCALE_DE,
        LOCALE_ES,
        LOCALE_FR,
        LOCALE_JA,
        LOCALE_ZHCN,
        LOCALE_ZHTW,
    }


    /// <summary>
    /// ADMIN is 0, the value AlertRequest sets explicitly and also the default of an unset field.
    /// </summary>
    public enum ANNOYANCEREQUESTER
    {
        ADMIN,
        USER,
        BOTH
    }

    /// <summary>
    /// CEIP_OPTION_UNKNOWN is 0, so a zeroed CEIPOption_pvt and a new CEIPOption both read as
    /// unknown.
    /// </summary>
    public enum CEIPOptionLevel
    {
        CEIP_OPTION_UNKNOWN,
        CEIP_OPTION_NONE,
        CEIP_OPTION_ANON,
        CEIP_OPTION_DIAG,
    }

    /// <summary>
    /// SARENEWAL_OPTION_MANUAL is 2, not the zero value; a zeroed field reads as
    /// SARENEWAL_OPTION_NOTIFY, and SARenewalOption sets MANUAL explicitly in its constructor to
    /// differ from that.
    /// </summary>
    public enum SARenewalOptionLevel
    {
        SARENEWAL_OPTION_NOTIFY,
        SARENEWAL_OPTION_INSTALL,
        SARENEWAL_OPTION_MANUAL
    }

    /// <summary>
    /// Alarm is 0, Alert 1 and Info 2; this order fixes the number that Alert_Message_Pvt.Level
    /// carries.
    /// </summary>
    public enum ALERTMESSAGELEVEL
    {
        Alarm,
        Alert,
        Info
    }

    /// <summary>
    /// Sequential layout keeps fields in declaration order in unmanaged memory; the only field is
    /// an enum, marshalled as a 4-byte int.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    internal struct CEIPOption_pvt
    {
        public CEIPOptionLevel CEIP_Option;
    }

    /// <summary>
    /// Same shape as CEIPOption_pvt: a single 4-byte enum value.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    internal struct SARenewalOption_pvt
    {
        public SARenewalOptionLevel SARenewal_Option;
    }

    /// <summary>
    /// Fixed-size layout: a 1-byte bool, two 4-byte ints and two inline character buffers, with
    /// padding after the bool so that the ints stay aligned.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    internal struct ConfigUsageSample_pvt
    {
        /// <summary>
        /// I1 makes the bool one byte; without it the marshaller would use a 4-byte Win32 BOOL, and
        /// every later field would move.
        /// </summary>
        [MarshalAs(UnmanagedType.I1)] 
        public bool Enabled;
        public int PollingInterval;
        public int RetentionPeriod;
        /// <summary>
        /// ByValTStr with SizeConst 100 embeds the text in the struct as 100 UTF-16 characters (200
        /// bytes, since CharSet is Unicode) instead of a pointer; longer strings are cut to fit,
        /// terminator included.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 100)]
        public string EarliestSampleDate;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 100)]
        public string LatestSampleDate;
    }

    /// <summary>
    /// A C# struct without StructLayout still gets sequential layout, so field order here is the
    /// unmanaged field order and must not be rearranged.
    /// </summary>
    internal struct User_pvt
    {
        [MarshalAs(UnmanagedType.LPWStr)]
        public string name;
        [MarshalAs(UnmanagedType.LPWStr)]
        public string firstName;
        [MarshalAs(UnmanagedType.LPWStr)]
        public string lastName;
        public PRIVILEGE priv;
        /// <summary>
        /// Reading the record at this address needs a separate Marshal.PtrToStructure call; a zero
        /// value points at nothing.
        /// </summary>
        public SDKHandle nextUser;
    }

    /// <summary>
    /// Flat record with no handle field; each string is a pointer to UTF-16 text, and the two enums
    /// take 4 bytes each.
    /// </summary>
    internal struct ServerInfo_pvt
    {
        [MarshalAs(UnmanagedType.LPWStr)]
        public string VersionWSL;
        [MarshalAs(UnmanagedType.LPWStr)]
        public string VersionLS;
        public LOCALE Locale;
        [MarshalAs(UnmanagedType.LPWStr)]
        public string HostName;
        [MarshalAs(UnmanagedType.LPWStr)]
        public string HostIP;
        [MarshalAs(UnmanagedType.LPWStr)]
        public string UserName;
        [MarshalAs(UnmanagedType.LPWStr)]
        public string UserDomain;
        public PRIVILEGE UserPrivilege;
    }

    /// <summary>
    /// Level and Priority sit inline between string pointers; next is a raw address that the
    /// marshaller does not follow.
    /// </summary>
    internal struct Alert_Message_Pvt
    {        
        [MarshalAs(UnmanagedType.LPWStr)]
        public string TypeCode;
        public ALERTMESSAGELEVEL Level;
        public Int32 Priority;
        [MarshalAs(UnmanagedType.LPWStr)]
        public string DescriptionTitle;
        [MarshalAs(UnmanagedType.LPWStr)]
        public string DescriptionDetail;
        [MarshalAs(UnmanagedType.LPWStr)]
        public string DescriptionAction;
        public SDKHandle next;
    }

    /// <summary>
    /// The strings and threshold are read inline with the struct, while alertmsgs is only an
    /// address whose target has to be read separately.
    /// </summary>
    internal struct Alerts_pvt
    {
        [MarshalAs(UnmanagedType.LPWStr)]
        public string PEM;
        [MarshalAs(UnmanagedType.LPWStr)]
        public string BurninDate;
        [MarshalAs(UnmanagedType.LPWStr)]
        public string Metadata;
        public Int32 FilterThreshold;
        public ANNOYANCEREQUESTER AnnoyanceRequester;
        public SDKHandle alertmsgs;
    }

    /// <summary>
    /// Ten string pointers are followed by three counts and a handle; LasInventory_pvt repeats this
    /// order but inserts VendorString before the counts, so the two layouts are not
    /// interchangeable.
    /// </summary>
    internal struct Inventory_pvt
    {
        [MarshalAs(UnmanagedType.LPWStr)]
        public string ProductName;
        [MarshalAs(UnmanagedType.LPWStr)]
        public string LocalizedProductName;
        [MarshalAs(UnmanagedType.LPWStr)]
        public string Edition;
        [MarshalAs(UnmanagedType.LPWStr)]
        public string LocalizedEdition;
        [MarshalAs(UnmanagedType.LPWStr)]
        public string ExpirationDate;
        [MarshalAs(UnmanagedType.LPWStr)]
        public string SADate;
        [MarshalAs(UnmanagedType.LPWStr)]
        public string LicenseType;
        [MarshalAs(UnmanagedType.LPWStr)]
        public string LocalizedLicenseType;
        [MarshalAs(UnmanagedType.LPWStr)]
        public string LicenseModel;
        [MarshalAs(UnmanagedType.LPWStr)]
        public string LocalizedLicenseModel;
        public int InUse;
        public int Available;
        public int Overdraft;
        public SDKHandle nextInventory;
    }

    internal struct LasInventory_pvt
    {
        [MarshalAs(UnmanagedType.LPWStr)]
        public string ProductName;
        [MarshalAs(UnmanagedType.LPWStr)]
        public string LocalizedProductName;
        [MarshalAs(UnmanagedType.LPWStr)]
        public string Edition;
        [MarshalAs(UnmanagedType.LPWStr)]
        public string LocalizedEdition;
        [MarshalAs(UnmanagedType.LPWStr)]
        public string ExpirationDate;
        [MarshalAs(UnmanagedType.LPWStr)]
        public string SADate;
        [MarshalAs(UnmanagedType.LPWStr)]
        public string LicenseType;
        [MarshalAs(UnmanagedType.LPWStr)]
        public string LocalizedLicenseType;
        [MarshalAs(UnmanagedType.LPWStr)]
        public string LicenseModel;
        [MarshalAs(UnmanagedType.LPWStr)]
        public string LocalizedLicenseModel;
        [MarshalAs(UnmanagedType.LPWStr)]
        public string VendorString;
        public int InUse;
        public int Available;
        public int Overdraft;
        public SDKHandle nextInventory;
    }

    /// <summary>
    /// Two string pointers and a handle, so three pointer-sized fields in all.
    /// </summary>
    internal struct Feature_pvt
    {
        [MarshalAs(UnmanagedType.LPWStr)]
        public string Code;
        [MarshalAs(UnmanagedType.LPWStr)]
        public string Name;
        public SDKHandle nextFeature;
    }

    /// <summary>
    /// Relevance is a 4-byte int here while Entitlement.Relevance below is a string, and the dates
    /// stay as text pointers rather than DateTime.
    /// </summary>
    internal struct Entitlement_pvt
    {
        [MarshalAs(UnmanagedType.LPWStr)]
        public string Id;
        [MarshalAs(UnmanagedType.LPWStr)]
        public string Name;
        public int Relevance;
        [MarshalAs(UnmanagedType.LPWStr)]
        public string BindType;
        public int CountTotal;
        public int CountAvailable;
        [MarshalAs(UnmanagedType.LPWStr)]
        public string PurchaseDate;
        [MarshalAs(UnmanagedType.LPWStr)]
        public string SADate;
        [MarshalAs(UnmanagedType.LPWStr)]
        public string ExpiryDate;
        public SDKHandle Features;
        public SDKHandle nextEntitlement;
    }

    internal struct UsageDetails_pvt
    {
        [MarshalAs(UnmanagedType.LPWStr)]
        public string PEM;
        /// <summary>
        /// ModelType is marshalled as its int value: User 0, Device 1, Concurrent 2, UnKnown 3.
        /// </summary>
        public ModelType Modeltype;  //LS_LIC_MODEL_TYPE
        [MarshalAs(UnmanagedType.LPWStr)]
        public string SADate;
        [MarshalAs(UnmanagedType.LPWStr)]
        public string Name;
        public SDKHandle nextUsage;
    }

    /// <summary>
    /// Values run from LS as 0 to WSL as 3, in this order.
    /// </summary>
    public enum AddressType 
    { 
        LS, 
        VD, 
        LAC, 
        WSL 
    };

    public enum ModelType
    { 
        User, 
        Device, 
        Concurrent, 
        UnKnown 
    };

    /// <summary>
    /// The four strings are UTF-16 pointers; licensePoolUsageHead is an address whose target has to
    /// be read separately.
    /// </summary>
    internal struct HistoricalUsage_pvt
    {
        [MarshalAs(UnmanagedType.LPWStr)]
        public string LSVersion;
        [MarshalAs(UnmanagedType.LPWStr)]
        public string Mac_Address;
        [MarshalAs(UnmanagedType.LPWStr)]
        public string EarliestDateOfSample;
        [MarshalAs(UnmanagedType.LPWStr)]
        public string MostRecentDateOfSample;
        public SDKHandle licensePoolUsageHead;
    }

    /// <summary>
    /// Three addresses and no inline data; each target needs its own marshalling call.
    /// </summary>
    internal struct LicPoolUsage_pvt
    {
        public SDKHandle LicPool; // LICPoolPropertiesHandle
        public SDKHandle UsageSampleHead;
        public SDKHandle nextLicPoolUsage;
    }
    /// <summary>
    /// All nine fields are string pointers and there is no handle field; ExpirationDate is a single
    /// text value here, but LicensePool.ExpirationDates below is a DateTime array.
    /// </summary>
    internal struct LicensePool_pvt
    {
        [MarshalAs(UnmanagedType.LPWStr)]
        public string ProductEditionModel;
        [MarshalAs(UnmanagedType.LPWStr)]
        public string SubscriptionAdvantageDate;
        [MarshalAs(UnmanagedType.LPWStr)]
        public string ExpirationDate;
        [MarshalAs(UnmanagedType.LPWStr)]
        public string LicenseSerialNos;
        [MarshalAs(UnmanagedType.LPWStr)]
        public string VendorString;
        [MarshalAs(UnmanagedType.LPWStr)]
        public string LicenseType;
        [MarshalAs(UnmanagedType.LPWStr)]
        public string Notices;
        [MarshalAs(UnmanagedType.LPWStr)]
        public string StartDates;
        [MarshalAs(UnmanagedType.LPWStr)]
        public string LicenseIssueDate;
    }

    /// <summary>
    /// One timestamp as text and three 4-byte counts, followed by the address in nextSample.
    /// </summary>
    internal struct UsageSample_pvt
    {
        [MarshalAs(UnmanagedType.LPWStr)]
        public string datetime;//   date 
        public int AvailableLicensesIncludingDraft;
        public int OverdraftLicenses;
        public int count;
        public SDKHandle nextSample;
    };

    internal struct Product_pvt
    {
        [MarshalAs(UnmanagedType.LPWStr)]
        public string Name;
        [MarshalAs(UnmanagedType.LPWStr)]
        public string Edition;
        [MarshalAs(UnmanagedType.LPWStr)]
        public string Model;
    }

    /// <summary>
    /// Only two addresses and no inline data.
    /// </summary>
    internal struct LocalizedNames_pvt
    {
        public SDKHandle Features;
        public SDKHandle LicenseTypes;
    }

    internal struct FeatureLocalizedInfo_pvt
    {
        [MarshalAs(UnmanagedType.LPWStr)]
        public string FeatureName;
        [MarshalAs(UnmanagedType.LPWStr)]
        public string ProductNameandEdition;
        [MarshalAs(UnmanagedType.LPWStr)]
        public string ModelName;
        [MarshalAs(UnmanagedType.LPWStr)]
        public string Version;
        public SDKHandle Next;
    }

    internal struct LicenseTypeLocalizedInfo_pvt
    {
        [MarshalAs(UnmanagedType.LPWStr)]
        public string TypeName;
        [MarshalAs(UnmanagedType.LPWStr)]
        public string FriendlyName;
        [MarshalAs(UnmanagedType.LPWStr)]
        public string Version;
        public SDKHandle Next;
    }

    /// <summary>
    /// Quantity is the only numeric field; SADate stays text here, unlike Fulfillment.SADate, which
    /// is a DateTime.
    /// </summary>
    internal struct Fulfillment_pvt
    {
        [MarshalAs(UnmanagedType.LPWStr)]
        public string Id;
        [MarshalAs(UnmanagedType.LPWStr)]
        public string ProductName;
        [MarshalAs(UnmanagedType.LPWStr)]
        public string SerialNumber;
        [MarshalAs(UnmanagedType.LPWStr)]
        public string SADate;
        public int Quantity;
        public SDKHandle nextWSLFulfilment;
    }



    /// <summary>
    /// ServerInfo class
    /// </summary>
    public class ServerInfo
    {
        /// <summary>
        /// Same fields in the same order as ServerInfo_pvt, but as public fields without
        /// marshalling attributes; nothing is initialized, so the strings start null.
        /// </summary>
        public string VersionWSL;
        public string VersionLS;
        public LOCALE Locale;
        public string HostName;
        public string HostIP;
        public string UserName;
        public string UserDomain;
        public PRIVILEGE UserPrivilege;
    }

    /// <summary>
    /// User class
    /// </summary>
    public class User
    {
        public string Name { get; set; }
        public string Domain { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public PRIVILEGE Privilege { get; set; }

        /// <summary>
        /// Name and Domain start empty, FirstName and LastName stay null, and Privilege starts at
        /// AdminReadonly instead of the zero value None.
        /// </summary>
        public User()
        {
            Name = Domain = string.Empty;
            Privilege = PRIVILEGE.AdminReadonly;
        }
    }

    /// <summary>
    /// AlertRequest class
    /// </summary>
    public class AlertRequest
    {
        public string pem { get; set; }
        public string burnindate { get; set; }
        public Int32 filterthreshold { get; set; }
        public LOCALE locale { get; set; }
        public string metadata { get; set; }
        public ANNOYANCEREQUESTER annoyancerequester { get; set; }

        /// <summary>
        /// pem and burnindate stay null; the other four are set to empty, 0, LOCALE_EN and ADMIN,
        /// and the last three are also the zero values of their types.
        /// </summary>
        public AlertRequest()
        {
            filterthreshold = 0;
            locale = LOCALE.LOCALE_EN;
            metadata = "";
            annoyancerequester = ANNOYANCEREQUESTER.ADMIN;
        }
    }

    /// <summary>
    /// Inventory class
    /// </summary>
    public class Inventory
    {
        public string ProductName { get; set; }
        public string LocalizedProductName { get; set; }
        public string Edition { get; set; }
        public string LocalizedEdition { get; set; }
        /// <summary>
        /// ExpirationDate is nullable and starts null; SADate is not nullable, so an unset value
        /// reads as DateTime.MinValue.
        /// </summary>
        public DateTime? ExpirationDate { get; set; }
        public DateTime SADate { get; set; }
        public string LicenseType { get; set; }
        public string LocalizedLicenseType { get; set; }
        public int InUse { get; set; }
        public int Available { get; set; }
        public int Overdraft { get; set; }
        public string LicenseModel { get; set; }
        public string LocalizedLicenseModel { get; set; }

        public Inventory()
        {
            // Every string property starts empty rather than null, with the chained assignment
            // giving each the same string.Empty.
            LocalizedEdition = LocalizedProductName = ProductName = Edition
                = LicenseModel = LocalizedLicenseModel = LocalizedLicenseType
                = LicenseType = string.Empty;
            Available = Overdraft = InUse = 0;
            ExpirationDate = null;
        }
    }

    /// <summary>
    /// Extra vendorstrings from licensefile.
    /// </summary>
    public class LasInventory : Inventory 
    {
        /// <summary>
        /// The property initializer adds an empty default for VendorString on top of the defaults
        /// set by the base constructor.
        /// </summary>
        public string VendorString { get; set; } = string.Empty;
    }

    /// <summary>
    /// AlertMessages class
    /// </summary>
    public class AlertMessages
    {
        public string ProductEditionModel { get; set; }
        public string BurninDate { get; set; }
        public string MetaData { get; set; }
        public int FilterThreshold { get; set; }
        public ANNOYANCEREQUESTER AnnoyanceRequester { get; set; }
        /// <summary>
        /// AlertList is not initialized and stays null until it is assigned.
        /// </summary>
        public List<Message> AlertList { get; set; }

        public class Description
        {
            public string Title { get; set; }
            public string Detail { get; set; }
            public string Action { get; set; }
        }

        /// <summary>
        /// Outside this class the nested types are referenced as AlertMessages.Message and
        /// AlertMessages.Description.
        /// </summary>
        public class Message
        {
            public string TypeCode { get; set; }
            public ALERTMESSAGELEVEL Level { get; set; }
            public Int32 Priority { get; set; }
            public Description Description { get; set; }
        }
    }

    /// <summary>
    /// Feature class
    /// </summary>
    public class Feature
    {
        public string Code { get; set; }
        public string Name { get; set; }

        public Feature()
        {
            Code = Name = string.Empty;
        }
    }

    /// <summary>
    /// Entitlement class
    /// </summary>
    public class Entitlement
    {
        public string Id { get; set; }
        /// <summary>
        /// SessionID has no counterpart in Entitlement_pvt and is left null by the constructor.
        /// </summary>
        public string SessionID { get; set; }
        public string Name { get; set; }
        /// <summary>
        /// Relevance is text here, although Entitlement_pvt carries it as an int.
        /// </summary>
        public string Relevance { get; set; }
        public string BindType { get; set; }
        public int CountTotal { get; set; }
        public int CountAvailable { get; set; }
        /// <summary>
        /// The three dates are not nullable, so an unset one reads as DateTime.MinValue.
        /// </summary>
        public DateTime PurchaseDate { get; set; }
        public DateTime SADate { get; set; }
        public DateTime ExpiryDate { get; set; }
        public Feature[] FeatureList { get; set; }

        public Entitlement()
        {
            Relevance = BindType = Name = Id = string.Empty;
            CountTotal = CountAvailable = 0;
            // FeatureList starts null rather than as an empty array, so iterating it before
            // assignment throws NullReferenceException.
            FeatureList = null;
        }
    }

    /// <summary>
    /// SessionEntitlementList class
    /// </summary>
    public class SessionEntitlementList
    {
        private string sessionId;
        private Entitlement[] entitlements;

        /// <summary>
        /// Keeps the given array reference itself, so later changes to the caller's array show
        /// through Entitlements; the class has no setters.
        /// </summary>
        public SessionEntitlementList(string session_id, Entitlement[] entitlements_in)
        {
            entitlements = entitlements_in;
            sessionId = session_id;
        }

        public string SessionID { get { return sessionId; } }

        public Entitlement[] Entitlements { get { return entitlements; } }
    }

    /// <summary>
    /// LocalizedProdcutName class
    /// </summary>
    public class LocalizedProdcutName
    {
        public string ProductNameEdition { get; set; }
        public string LicensingModel { get; set; }

        public LocalizedProdcutName()
        {
            ProductNameEdition = LicensingModel = string.Empty;
        }
    }

    /// <summary>
    /// CEIPOption class
    /// </summary>
    public class CEIPOption
    {
        public CEIPOptionLevel CeipOption { get; set; }

        public CEIPOption()
        {
            CeipOption = CEIPOptionLevel.CEIP_OPTION_UNKNOWN;
        }
    }

    /// <summary>
    /// SARenewalOption class
    /// </summary>
    public class SARenewalOption
    {
        public SARenewalOptionLevel RenewalOption { get; set; }

        public SARenewalOption()
        {
            RenewalOption = SARenewalOptionLevel.SARENEWAL_OPTION_MANUAL;
        }
    }

    /// <summary>
    /// ConfigUsageSample class
    /// </summary>
    public class ConfigUsageSample
    {
        public bool IsEnabled { get; set; }
        public int PollingInterval { get; set; }
        public int RetentionPeriod { get; set; }
        public DateTime? EarliestSampleDate { get; set; }
        public DateTime? LatestSampleDate { get; set; }

        /// <summary>
        /// IsEnabled starts false and both intervals start at 0; only the two dates are set
        /// explicitly, to null.
        /// </summary>
        public ConfigUsageSample()
        {
            EarliestSampleDate = LatestSampleDate = null;
        }
    }

    /// <summary>
    /// UsageDetails class
    /// </summary>
    public class UsageDetails
    {
        public string PEM { get; set; }
        public ModelType Modeltype { get; set; }
        public string SADate { get; set; }
        public string Name { get; set; }

        public UsageDetails()
        {
            Name = SADate = PEM = string.Empty;
        }
    }

    /// <summary>
    /// Product class
    /// </summary>
    public class Product
    {
        public string Name { get; set; }
        public string Edition { get; set; }
        public string Model { get; set; }

        public Product()
        {
            Edition = Model = Name = string.Empty;
        }
    }

    /// <summary>
    /// HistoricalUsageRequest
    /// </summary>
    public class HistoricalUsageRequest
    {
        /// <summary>
        /// Both dates are nullable and start null; ProductArray also starts null, and
        /// SubscriptionAdvantageDate starts empty.
        /// </summary>
        public DateTime? StartDate { get; set; }
        public DateTime? EndDate { get; set; }
        public Product[] ProductArray { get; set; }
        public string SubscriptionAdvantageDate { get; set; }

        public HistoricalUsageRequest()
        {
            StartDate = EndDate = null;
            SubscriptionAdvantageDate = string.Empty;
            ProductArray = null;
        }
    }

    /// <summary>
    /// HistoricalUsage class
    /// </summary>
    public class HistoricalUsage
    {
        public string LSVersion { get; set; }
        public string MacAddress { get; set; }
        public DateTime? EarliestDateOfSample { get; set; }
        public DateTime? MostRecentDateOfSample { get; set; }
        /// <summary>
        /// LicPoolUsage is not set by the constructor and stays null until it is assigned.
        /// </summary>
        public List<LicensePoolUsage> LicPoolUsage { get; set; }

        public HistoricalUsage()
        {
            LSVersion = MacAddress = string.Empty;
            EarliestDateOfSample = MostRecentDateOfSample = null;
        }
    }

    /// <summary>
    /// LicensePoolUsage  class
    /// </summary>
    public class LicensePoolUsage
    {
        /// <summary>
        /// Neither property is initialized, so both start null.
        /// </summary>
        public LicensePool LicPool { get; set; }
        public List<UsageSample> UsgSample { get; set; }
    }

    /// <summary>
    /// LicensePool class
    /// </summary>
    public class LicensePool
    {
        public string ProductEditionModel { get; set; }
        public string SubscriptionAdvantageDate { get; set; }
        /// <summary>
        /// An array of dates, where LicensePool_pvt has a single ExpirationDate string; it starts
        /// null while every string property starts empty.
        /// </summary>
        public DateTime[] ExpirationDates { get; set; }
        public string LicenseSerialNos { get; set; }
        public string VendorString { get; set; }
        public string LicenseType { get; set; }
        public string Notices { get; set; }
        public string StartDates { get; set; }
        public string LicenseIssueDate { get; set; }

        public LicensePool()
        {
            ExpirationDates = null;
            LicenseIssueDate = StartDates = Notices = LicenseType = LicenseSerialNos = VendorString
                = ProductEditionModel = SubscriptionAdvantageDate = string.Empty;
        }
    }

    /// <summary>
    /// UsageSample class
    /// </summary>
    public class UsageSample
    {
        /// <summary>
        /// Datetime is nullable and starts null; the three counts start at 0.
        /// </summary>
        public DateTime? Datetime { get; set; }
        public Int32 AvailableLicensesIncludingDraft { get; set; }
        public Int32 OverdraftLicenses { get; set; }
        public Int32 Count { get; set; }

        public UsageSample()
        {
            Datetime = null;
        }
    }

    /// <summary>
    /// Fulfillment class
    /// </summary>
    public class Fulfillment
    {
        /// <summary>
        /// FulfillmentID, ProductName and SerialNumber start empty, Quantity starts at 0 and SADate
        /// at DateTime.MinValue.
        /// </summary>
        public string FulfillmentID { get; set; }
        public string ProductName { get; set; }
        public string SerialNumber { get; set; }
        public DateTime SADate { get; set; }
        public int Quantity { get; set; }

        public Fulfillment()
        {
            ProductName = SerialNumber = FulfillmentID = string.Empty;
            Quantity = 0;
        }
    }

    /// <summary>
    /// FeatureLocalizedInfo class
    /// </summary>
    public class FeatureLocalizedInfo
    {
        /// <summary>
        /// No constructor: all four strings start null, unlike most classes here, which default
        /// their strings to empty.
        /// </summary>
        public string FeatureName { get; set; }
        public string ProductNameandEdition { get; set; }
        public string ModelName { get; set; }
        public string Version { get; set; }
    }

    /// <summary>
    /// LicenseTypeLocalizedInfo class
    /// </summary>
    public class LicenseTypeLocalizedInfo
    {
        public string TypeName { get; set; }
        public string FriendlyName { get; set; }
        public string Version { get; set; }
    }
    
    /// <summary>
    /// class used to get the details of localized names
    /// </summary>
    public class LocalizedNames
    {
        /// <summary>
        /// Both arrays start null until they are assigned.
        /// </summary>
        public FeatureLocalizedInfo[] Features { get; set; }
        public LicenseTypeLocalizedInfo[] LicenseTypes { get; set; }
    }
}
