/*
 * Declares the managed entry points into wslnativeclient.dll, which the rest of the client calls
 * to reach native code. A few calls take only an address string. The rest need the opaque client
 * handle from WSL_Construct, passed as obj until WSL_Destruct releases it. Calls report a STATUS,
 * and data comes back as raw IntPtr values into native memory that callers read with Marshal
 * helpers. Several getters have a matching Free call that takes only the handle, so data must be
 * copied out before that call.
 */
using System;
using System.Runtime.InteropServices;

namespace WSL.SDK.Client
{
    /// <summary>
    /// Holds only static extern declarations. The DLL is loaded on the first call to any of them,
    /// so a missing DLL surfaces then as DllNotFoundException rather than at startup.
    /// </summary>
    internal class NativeCalls
    {
        /// <summary>
        /// Each EntryPoint is the exact exported C++ symbol, so a native signature change alters
        /// the name and the first call throws EntryPointNotFoundException. Cdecl makes the caller
        /// clean the stack, and CharSet.Unicode marshals string parameters as null-terminated
        /// UTF-16.
        /// </summary>
        [DllImport("wslnativeclient.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "?WSLGetAddress@@YA?AW4WSL_STATUS@@PB_WHW4AddressType@@PAPA_W@Z", CharSet = CharSet.Unicode)]
        public static extern STATUS WSLGetAddress(string lsAddress, int port, AddressType type, out IntPtr addressout);

        /// <summary>
        /// Like WSLGetAddress, this needs no client handle, only the address string. The
        /// certificate arrives as a raw pointer that nothing in this declaration copies or
        /// releases.
        /// </summary>
        [DllImport("wslnativeclient.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "?WSLGetCertificate@@YA?AW4WSL_STATUS@@PB_WPAPA_W@Z", CharSet = CharSet.Unicode)]
        public static extern STATUS WSLGetCertificate(string wslAddress, out IntPtr cert);

        /// <summary>
        /// serverInfo points at a native structure. Callers read it with Marshal.PtrToStructure
        /// into a managed type whose layout matches it field for field.
        /// </summary>
        [DllImport("wslnativeclient.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "?WSLGetServerInfo@@YA?AW4WSL_STATUS@@PB_WPAPAUServerInfo@@@Z", CharSet = CharSet.Unicode)]
        public static extern STATUS WSLGetServerInfo(string wslAddress, out IntPtr serverInfo);

        [DllImport("wslnativeclient.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "?WSLGetServiceAddedCapability@@YA?AW4WSL_STATUS@@PB_WPAPB_W@Z", CharSet = CharSet.Unicode)]
        public static extern STATUS WSLGetServiceAddedCapability(string wslAddress, out IntPtr capabilities);      

        /// <summary>
        /// Returns the handle that every obj parameter below expects. The four marshaled string
        /// buffers are valid only for the duration of this call.
        /// </summary>
        [DllImport("wslnativeclient.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "?WSL_Construct@@YAPAVWSLServiceClient@@PB_W000@Z", CharSet = CharSet.Unicode)]
        public static extern IntPtr WSL_Construct(string wslAddress, string thumbprint, string strUserName, string strPassword);

        /// <summary>
        /// After this returns, the handle must not reach any other function here, including the
        /// Free calls, because obj would then name released native state.
        /// </summary>
        [DllImport("wslnativeclient.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "?WSL_Destruct@@YA?AW4WSL_STATUS@@PAVWSLServiceClient@@@Z", CharSet = CharSet.Unicode)]
        public static extern void WSL_Destruct(IntPtr obj);

        /// <summary>
        /// Same out-pointer shape as WSLGetServerInfo, but resolved through the client handle
        /// rather than an address string.
        /// </summary>
        [DllImport("wslnativeclient.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "?WSLGetAuthUserPrivilege@@YA?AW4WSL_STATUS@@PAVWSLServiceClient@@PAPAUServerInfo@@@Z", CharSet = CharSet.Unicode)]
        public static extern STATUS WSLGetAuthUserPrivilege(IntPtr obj, out IntPtr serverInfo);

        /// <summary>
        /// PRIVILEGE crosses as its underlying integer, so its numeric values must match the native
        /// enumeration exactly.
        /// </summary>
        [DllImport("wslnativeclient.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "?WSLAddUser@@YA?AW4WSL_STATUS@@PAVWSLServiceClient@@PB_WW4PRIVILEGE@@@Z", CharSet = CharSet.Unicode)]
        public static extern STATUS WSLAddUser(IntPtr obj, string addUserName, PRIVILEGE priv);

        /// <summary>
        /// The users pointer stays valid only until WSLFreeUsers is called with the same handle.
        /// That call receives no pointer, so the handle alone identifies what is released.
        /// </summary>
        [DllImport("wslnativeclient.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "?WSLGetUsers@@YA?AW4WSL_STATUS@@PAVWSLServiceClient@@PAPAUUser@@@Z", CharSet = CharSet.Unicode)]
        public static extern STATUS WSLGetUsers(IntPtr obj, out IntPtr users);

        [DllImport("wslnativeclient.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "?WSLFreeUsers@@YAXPAVWSLServiceClient@@@Z", CharSet = CharSet.Unicode)]
        public static extern void WSLFreeUsers(IntPtr obj);

        [DllImport("wslnativeclient.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "?WSLRemoveUser@@YA?AW4WSL_STATUS@@PAVWSLServiceClient@@PB_W_N@Z", CharSet = CharSet.Unicode)]
        public static extern STATUS WSLRemoveUser(IntPtr obj, string remUserName, bool isWorkgroupUser);

        /// <summary>
        /// Same shape as WSLAddUser: a user name string plus a PRIVILEGE value passed by value.
        /// </summary>
        [DllImport("wslnativeclient.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "?WSLModifyUser@@YA?AW4WSL_STATUS@@PAVWSLServiceClient@@PB_WW4PRIVILEGE@@@Z", CharSet = CharSet.Unicode)]
        public static extern STATUS WSLModifyUser(IntPtr obj, string modifyUserName, PRIVILEGE priv);

        /// <summary>
        /// Besides the handle, this takes pem, datestr and metadata as UTF-16 strings,
        /// filterthreshold as an int, and an ANNOYANCEREQUESTER value. C# fills in optional
        /// arguments at the call site, so callers omitting locale still send LOCALE_EN explicitly.
        /// </summary>
        [DllImport("wslnativeclient.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "?WSLGetAlerts@@YA?AW4WSL_STATUS@@PAVWSLServiceClient@@PAPAULicAlerts@@PB_W2H2W4ANNOYANCEREQUESTER@@W4WSLLocale@@@Z", CharSet = CharSet.Unicode)]
        public static extern STATUS WSLGetAlerts(IntPtr obj, out IntPtr alerts, string pem, string datestr, int filterthreshold, string metadata, ANNOYANCEREQUESTER annoyancerequester, LOCALE locale = LOCALE.LOCALE_EN);

        /// <summary>
        /// Copy everything needed out of the alerts pointer first. This call frees the data through
        /// the handle, and the pointer must not be read afterward.
        /// </summary>
        [DllImport("wslnativeclient.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "?WSLFreeAlerts@@YAXPAVWSLServiceClient@@@Z", CharSet = CharSet.Unicode)]
        public static extern void WSLFreeAlerts(IntPtr obj);

        /// <summary>
        /// Both trailing parameters are optional; omitting them sends false and LOCALE_EN.
        /// </summary>
        [DllImport("wslnativeclient.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "?WSLGetInventory@@YA?AW4WSL_STATUS@@PAVWSLServiceClient@@PAPAULicInventory@@_NW4WSLLocale@@@Z", CharSet = CharSet.Unicode)]
        public static extern STATUS WSLGetInventory(IntPtr obj, out IntPtr inventoryList, bool checkSameSerialNumber = false, LOCALE locale = LOCALE.LOCALE_EN);

        [DllImport("wslnativeclient.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "?WSLFreeInventory@@YAXPAVWSLServiceClient@@@Z", CharSet = CharSet.Unicode)]
        public static extern void WSLFreeInventory(IntPtr obj);

        /// <summary>
        /// Same pattern as WSLGetInventory with only the locale option, and paired with
        /// WSLFreeLasInventory rather than WSLFreeInventory.
        /// </summary>
        [DllImport("wslnativeclient.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "?WSLGetLasInventory@@YA?AW4WSL_STATUS@@PAVWSLServiceClient@@PAPAULicLasInventory@@W4WSLLocale@@@Z", CharSet = CharSet.Unicode)]
        public static extern STATUS WSLGetLasInventory(IntPtr obj, out IntPtr inventoryList, LOCALE locale = LOCALE.LOCALE_EN);

        [DllImport("wslnativeclient.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "?WSLFreeLasInventory@@YAXPAVWSLServiceClient@@@Z", CharSet = CharSet.Unicode)]
        public static extern void WSLFreeLasInventory(IntPtr obj);

        /// <summary>
        /// The license is identified by a file path string. overwrite defaults to false when the
        /// caller omits it.
        /// </summary>
        [DllImport("wslnativeclient.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "?WSLImportLicense@@YA?AW4WSL_STATUS@@PAVWSLServiceClient@@PB_W_N@Z", CharSet = CharSet.Unicode)]
        public static extern STATUS WSLImportLicense(IntPtr obj, string licenseFilePath, bool overwrite = false);

        /// <summary>
        /// Two outputs come back together: the entitlement data and a separate sessionId pointer.
        /// Both are raw native pointers the caller must read before WSLFreeEntitlements.
        /// </summary>
        [DllImport("wslnativeclient.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "?WSLListEntitlements@@YA?AW4WSL_STATUS@@PAVWSLServiceClient@@PB_WPAPAUEntitlement@@PAPA_W@Z", CharSet = CharSet.Unicode)]
        public static extern STATUS WSLListEntitlements(IntPtr obj, string lacCode, out IntPtr Entitlements, out IntPtr sessionId);

        [DllImport("wslnativeclient.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "?WSLFreeEntitlements@@YAXPAVWSLServiceClient@@@Z", CharSet = CharSet.Unicode)]
        public static extern void WSLFreeEntitlements(IntPtr obj);

        /// <summary>
        /// Takes the identifiers as strings plus an integer count.
        /// </summary>
        [DllImport("wslnativeclient.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "?WSLAllocateEntitlement@@YA?AW4WSL_STATUS@@PAVWSLServiceClient@@PB_WH1@Z", CharSet = CharSet.Unicode)]
        public static extern STATUS WSLAllocateEntitlement(IntPtr obj, string entitlement_id, int count, string session_id);

        /// <summary>
        /// Here locale is required and precedes the out parameter, unlike the getters where it is
        /// last and optional.
        /// </summary>
        [DllImport("wslnativeclient.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "?WSLGetLicLocalizedNames@@YA?AW4WSL_STATUS@@PAVWSLServiceClient@@W4WSLLocale@@PAPAULicenseLocalizedInfo@@@Z", CharSet = CharSet.Unicode)]
        public static extern STATUS WSLGetLicLocalizedNames(IntPtr obj, LOCALE locale, out IntPtr localizedNames);

        /// <summary>
        /// The managed name differs from the exported symbol, which works because EntryPoint alone
        /// decides binding. Renaming this C# method therefore does not affect the native lookup.
        /// </summary>
        [DllImport("wslnativeclient.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "?WSLFreeLicLocalizedNames@@YAXPAVWSLServiceClient@@@Z", CharSet = CharSet.Unicode)]
        public static extern void WSLFreeLocalizedNames(IntPtr obj);

        /// <summary>
        /// Unlike the out-pointer getters, config is caller-supplied. The caller must allocate
        /// memory sized for the native structure, pass it in, then read the result back.
        /// </summary>
        [DllImport("wslnativeclient.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "?WSLGetConfigUsageSample@@YA?AW4WSL_STATUS@@PAVWSLServiceClient@@PAUConfigUsageSample@@@Z", CharSet = CharSet.Unicode)]
        public static extern STATUS WSLGetConfigUsageSample(IntPtr obj, IntPtr config);

        /// <summary>
        /// All three settings, including enable, cross as plain ints.
        /// </summary>
        [DllImport("wslnativeclient.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "?WSLSetConfigUsageSample@@YA?AW4WSL_STATUS@@PAVWSLServiceClient@@HHH@Z", CharSet = CharSet.Unicode)]
        public static extern STATUS WSLSetConfigUsageSample(IntPtr obj, int enable, int samplingPeriod, int retentionPeriod);

        /// <summary>
        /// pem is the only input besides the handle. Results are released by
        /// WSLFreeLicenseUsageDetails.
        /// </summary>
        [DllImport("wslnativeclient.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "?WSLGetLicenseUsageDetails@@YA?AW4WSL_STATUS@@PAVWSLServiceClient@@PB_WPAPAUUsageDetails@@@Z", CharSet = CharSet.Unicode)]
        public static extern STATUS WSLGetLicenseUsageDetails(IntPtr obj, string pem, out IntPtr usages);

        [DllImport("wslnativeclient.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "?WSLFreeLicenseUsageDetails@@YAXPAVWSLServiceClient@@@Z", CharSet = CharSet.Unicode)]
        public static extern void WSLFreeLicenseUsageDetails(IntPtr obj);

        /// <summary>
        /// productArray must point to unmanaged memory holding noOfProducts native product entries,
        /// kept allocated for the whole call. A count larger than the array makes the native side
        /// read past it.
        /// </summary>
        [DllImport("wslnativeclient.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "?WSLGetHistoricalUsage@@YA?AW4WSL_STATUS@@PAVWSLServiceClient@@PB_W1PAUProduct@@H1PAPAUHistoricalUsage@@@Z", CharSet = CharSet.Unicode)]
        public static extern STATUS WSLGetHistoricalUsage(IntPtr obj, string startDate, string endDate, IntPtr productArray, int noOfProducts, string subscriptionAdvantageDate, out IntPtr historicalUsageResult);

        [DllImport("wslnativeclient.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "?WSLFreeHistoricalUsage@@YAXPAVWSLServiceClient@@@Z", CharSet = CharSet.Unicode)]
        public static extern void WSLFreeHistoricalUsage(IntPtr obj);

        /// <summary>
        /// option is a caller-supplied pointer that the native side writes the current setting
        /// into. Allocate memory for it before the call and read it back afterward.
        /// </summary>
        [DllImport("wslnativeclient.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "?WSLGetCEIPOption@@YA?AW4WSL_STATUS@@PAVWSLServiceClient@@AAW4WSLCEIPOption@@@Z", CharSet = CharSet.Unicode)]
        public static extern STATUS WSLGetCEIPOption(IntPtr obj, IntPtr option);

        /// <summary>
        /// The setter passes CEIPOptionLevel by value, so its numeric values must match what the
        /// getter writes.
        /// </summary>
        [DllImport("wslnativeclient.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "?WSLSetCEIPOption@@YA?AW4WSL_STATUS@@PAVWSLServiceClient@@W4WSLCEIPOption@@@Z", CharSet = CharSet.Unicode)]
        public static extern STATUS WSLSetCEIPOption(IntPtr obj, CEIPOptionLevel ceipOption);
        
        /// <summary>
        /// Like WSLListEntitlements, this yields two pointers. The info pointer is separate from
        /// the fulfillment data released by WSLFreeLicFulfillments.
        /// </summary>
        [DllImport("wslnativeclient.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "?WSLGetLicFulfillments@@YA?AW4WSL_STATUS@@PAVWSLServiceClient@@PAPAUWSLFulfillment@@PAPA_W@Z", CharSet = CharSet.Unicode)]
        public static extern STATUS WSLGetLicFulfillments(IntPtr obj, out IntPtr fulfillments, out IntPtr info);

        [DllImport("wslnativeclient.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "?WSLFreeLicFulfillments@@YAXPAVWSLServiceClient@@@Z", CharSet = CharSet.Unicode)]
        public static extern void WSLFreeLicFulfillments(IntPtr obj);

        /// <summary>
        /// Takes a single fulfillment_id string.
        /// </summary>
        [DllImport("wslnativeclient.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "?WSLInstallLicRenewals@@YA?AW4WSL_STATUS@@PAVWSLServiceClient@@PB_W@Z", CharSet = CharSet.Unicode)]
        public static extern STATUS WSLInstallLicRenewals(IntPtr obj, string fulfillment_id);

        [DllImport("wslnativeclient.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "?WSLSetSARenewalConfigOptions@@YA?AW4WSL_STATUS@@PAVWSLServiceClient@@H@Z", CharSet = CharSet.Unicode)]
        public static extern STATUS WSLSetSARenewalConfigOptions(IntPtr obj, int option);

        /// <summary>
        /// Mirrors WSLSetSARenewalConfigOptions: pass a pointer to int-sized memory, for example
        /// from Marshal.AllocHGlobal(sizeof(int)), and read it with Marshal.ReadInt32.
        /// </summary>
        [DllImport("wslnativeclient.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "?WSLGetSARenewalConfigOptions@@YA?AW4WSL_STATUS@@PAVWSLServiceClient@@AAH@Z", CharSet = CharSet.Unicode)]
        public static extern STATUS WSLGetSARenewalConfigOptions(IntPtr obj, IntPtr option);

        /// <summary>
        /// String is the same type as string here, so both arguments marshal as UTF-16 like every
        /// other string in this class.
        /// </summary>
        [DllImport("wslnativeclient.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "?WSLRemoveLasActivation@@YA?AW4WSL_STATUS@@PAVWSLServiceClient@@PB_W1@Z", CharSet = CharSet.Unicode)]
        public static extern STATUS WSLRemoveLasActivation(IntPtr obj, String uniqueId, String pem);
    }
}
