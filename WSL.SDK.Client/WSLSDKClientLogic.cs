/*
 * Wraps a native licensing client library behind managed methods, and every public method reports
 * its outcome as a STATUS value. Four static methods query a server by address alone. The instance
 * methods build a native client object for each call from the address, thumbprint, username and
 * password given to the constructor, make one native call, and destroy the object in a finally
 * block. Native results arrive as pointers to structures, often singly linked lists walked through
 * their next pointers, and are copied field by field into managed types before the finally block
 * releases the native memory. Exceptions are caught, traced and turned into STATUS.ERROR instead
 * of being thrown to the caller.
 */
using Obrotro.Diagnostics;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Security;
using System.Security.Cryptography.X509Certificates;
using System.Text;

namespace WSL.SDK.Client
{
    /// <summary>
    /// Holds one set of connection credentials and exposes each native operation as a method that
    /// opens and closes its own native client object. No native handle is kept between calls, so
    /// instance methods do not depend on each other's order; the only shared mutable state is the
    /// static lock used by GetCertificate.
    /// </summary>
    internal class WSLSDKClientLogic
    {
        /// <summary>
        /// The address, thumbprint, username and password are only stored by the constructor and
        /// read again on every instance call to build a fresh native client; nothing in this class
        /// changes them afterwards.
        /// </summary>
        private string _wslAddress = string.Empty;
        private string _username = string.Empty;
        private string _thumbprint = null;
        /// <summary>
        /// Kept as a SecureString and turned into a plain string only inside getPassword, just
        /// before each native construct call.
        /// </summary>
        private SecureString _password = null;

        /// <summary>
        /// Stores the four values exactly as given, with no checks; a null or empty value only
        /// shows up later as a failed WSL_Construct or an error status from the native side.
        /// </summary>
        public WSLSDKClientLogic(string wslAddress, string thumbprint, string username, SecureString password)
        {
            _wslAddress = wslAddress;
            _thumbprint = thumbprint;
            _username = username;
            _password = password;
        }

        /// <summary>
        /// Returns the password as a managed string so it can be passed to WSL_Construct. A null
        /// SecureString yields an empty string, so construction is still attempted without a
        /// password.
        /// </summary>
        private string getPassword()
        {
            string passw = "";
            if (_password != null)
            {
                IntPtr unmanagedString = IntPtr.Zero;
                try
                {
                    // The SecureString is copied into an unmanaged BSTR, and a managed string is
                    // then read from it; the BSTR is released in the finally block even if reading
                    // it throws.
                    unmanagedString = Marshal.SecureStringToBSTR(_password);
                    passw = Marshal.PtrToStringBSTR(unmanagedString);
                }
                finally
                {
                    Marshal.FreeBSTR(unmanagedString);
                }
            }

            return passw;
        }

        /// <summary>
        /// Copies one native entitlement record into the managed Entitlement, including its linked
        /// list of features. It has no catch of its own, so anything thrown here surfaces in the
        /// caller's catch and makes the whole listing report STATUS.ERROR.
        /// </summary>
        private void FillEntitlementDetails(Entitlement_pvt pvtEnt, ref Entitlement ent)
        {
            using (var trace = new Obrotro.Diagnostics.WSLFunctionTrace(GetType() + "::" + nameof(FillEntitlementDetails)))
            {
                ent.Id = pvtEnt.Id;
                ent.Name = pvtEnt.Name;
                ent.Relevance = pvtEnt.Relevance.ToString();  // int to string conversion.
                ent.BindType = pvtEnt.BindType;
                ent.CountTotal = pvtEnt.CountTotal;
                ent.CountAvailable = pvtEnt.CountAvailable;

                DateTime tempDate;
                // DateTime.TryParse uses the current culture and accepts many layouts; when a date
                // string does not parse, the matching Entitlement field keeps whatever value it
                // already had, and no error is reported.
                if (DateTime.TryParse(pvtEnt.PurchaseDate, out tempDate))
                {
                    ent.PurchaseDate = tempDate;
                    // SpecifyKind only relabels the parsed wall-clock value as UTC; no time zone
                    // conversion happens, so a parsed midnight stays midnight.
                    ent.PurchaseDate = DateTime.SpecifyKind(ent.PurchaseDate, DateTimeKind.Utc);
                }

                if (DateTime.TryParse(pvtEnt.SADate, out tempDate))
                {
                    ent.SADate = tempDate;
                    ent.SADate = DateTime.SpecifyKind(ent.SADate, DateTimeKind.Utc);
                }

                if (DateTime.TryParse(pvtEnt.ExpiryDate, out tempDate))
                {
                    ent.ExpiryDate = tempDate;
                    ent.ExpiryDate = DateTime.SpecifyKind(ent.ExpiryDate, DateTimeKind.Utc);
                }

                // Features form a singly linked native list; each node is marshalled, copied, and
                // then the walk follows nextFeature until it reaches a null pointer.
                IntPtr currPtr = pvtEnt.Features;
                List<Feature> list = new List<Feature>();
                while (currPtr != IntPtr.Zero)
                {
                    Feature_pvt pvtFeat = (Feature_pvt)System.Runtime.InteropServices.Marshal.PtrToStructure(currPtr, typeof(Feature_pvt));
                    Feature feat = new Feature();

                    feat.Code = pvtFeat.Code;
                    feat.Name = pvtFeat.Name;

                    list.Add(feat);

                    currPtr = pvtFeat.nextFeature;
                }

                // An entitlement with no features gets an empty array here, not null.
                ent.FeatureList = list.ToArray();
            }
        }

        /// <summary>
        /// Copies one native fulfillment record into the managed Fulfillment. The SADate conversion
        /// uses ParseExact, so a malformed date throws instead of being skipped, and the caller's
        /// catch then turns the whole fulfillment listing into STATUS.ERROR.
        /// </summary>
        private void FillFulfillmentDetails(Fulfillment_pvt pvtFul, ref Fulfillment ful)
        {
            using (var trace = new Obrotro.Diagnostics.WSLFunctionTrace(GetType() + "::" + nameof(FillEntitlementDetails)))
            {
                ful.FulfillmentID = pvtFul.Id;
                ful.ProductName = pvtFul.ProductName;
                ful.SerialNumber = pvtFul.SerialNumber;
                ful.Quantity = pvtFul.Quantity;                
                // The time " 12:00 AM" is appended so the text fits the "yyyy.MMdd hh:mm tt"
                // pattern; a value in yyyy.MMdd form therefore parses to midnight at the start of
                // that day.
                ful.SADate = DateTime.ParseExact(pvtFul.SADate + " 12:00 AM", "yyyy.MMdd hh:mm tt", CultureInfo.InvariantCulture, DateTimeStyles.AssumeLocal);  //  pvtFul.SADate is "yyyy.MMdd"
                // The midnight value is relabeled as UTC without any shift in the clock time.
                ful.SADate = DateTime.SpecifyKind(ful.SADate, DateTimeKind.Utc);                
            }
        }

        /// <summary>
        /// Shared by all instances and threads, and used only around the native certificate call in
        /// GetCertificate, so at most one WSLGetCertificate call from this class runs at a time.
        /// </summary>
        static private object thisLock = new Object();

        /// <summary>
        /// Asks the native library for a WSL address built from an LS address, a port and an
        /// address type; no credentials are needed. addressOut is empty unless the native call
        /// reports OK.
        /// </summary>
        static public STATUS GetAddress(string lsAddress, int port, AddressType type, out string addressOut)
        {
            using (var trace = new Obrotro.Diagnostics.WSLFunctionTrace("WSLSDKClientLogic::GetAddress"))
            {
                addressOut = string.Empty;
                STATUS stat = STATUS.OK;

                IntPtr wslAddress = IntPtr.Zero;

                try
                {
                    stat = NativeCalls.WSLGetAddress(lsAddress, port, type, out wslAddress);
                    if (stat == STATUS.OK)
                    {
                        // If the native side reports OK but hands back a null pointer,
                        // PtrToStringUni returns null, so addressOut can be null even when the
                        // status is OK.
                        addressOut = Marshal.PtrToStringUni(wslAddress);
                        WSLTrace.TraceMsg("WSLAddress : {0}", addressOut);
                    }

                    // An incompatible-version status is only traced; it is returned to the caller
                    // unchanged, so the caller can tell it apart from other failures.
                    if (stat == STATUS.LS_VERSION_INCOMPATIBLE)
                    {
                        WSLTrace.TraceErr("LS Server and Client versions are incompatible");
                    }
                }
                catch (Exception ex)
                {
                    // Any exception, including one from marshalling, replaces the native status
                    // with STATUS.ERROR.
                    WSLTrace.TraceErr("Exception : " + ex.ToString());
                    stat = STATUS.ERROR;
                }

                return stat;
            }
        }

        /// <summary>
        /// Fetches the server's certificate through the native library and builds an
        /// X509Certificate2 from it. cert stays null unless the native call succeeds, returns data,
        /// and the certificate object can be built.
        /// </summary>
        static public STATUS GetCertificate(string wslAddress, out X509Certificate2 cert)
        {
            using (var trace = new Obrotro.Diagnostics.WSLFunctionTrace("WSLSDKClientLogic::GetCertificate"))
            {
                cert = null;
                STATUS stat = STATUS.OK;

                try
                {
                    IntPtr pData = IntPtr.Zero;
                    // Only the native call is held under the lock; the conversion into a
                    // certificate runs outside it, so it does not hold up other callers.
                    lock (thisLock)
                    {

                        stat = NativeCalls.WSLGetCertificate(wslAddress, out pData);
                    }
                    // An OK status with a null data pointer is returned as OK with cert still
                    // null, so callers must check cert as well as the status.
                    if (stat == STATUS.OK && pData != IntPtr.Zero)
                    {
                        string certMaterial = Marshal.PtrToStringUni(pData);
                        // The native text is re-encoded as UTF-16 bytes and handed to the
                        // X509Certificate2 constructor; if the constructor rejects these bytes it
                        // throws, cert is never assigned, and the catch turns the result into
                        // STATUS.ERROR.
                        byte[] certData = Encoding.Unicode.GetBytes(certMaterial);
                        {
                            cert = new X509Certificate2(certData);
                            WSLTrace.TraceMsg("Fingerprint : {0}", cert.GetCertHashString());
                        }
                    }
                }
                catch (Exception ex)
                {
                    WSLTrace.TraceErr("Exception : " + ex.ToString());
                    stat = STATUS.ERROR;
                }

                return stat;
            }
        }

        /// <summary>
        /// Reads version, host and user details from the server at the given address without stored
        /// credentials. Unlike GetCertificate, this native call is not serialized by the static
        /// lock.
        /// </summary>
        static public STATUS GetServerInfo(string wslAddress, out ServerInfo serverInfo)
        {
            using (var trace = new Obrotro.Diagnostics.WSLFunctionTrace("WSLSDKClientLogic::GetServerInfo"))
            {
                serverInfo = null;
                STATUS stat = STATUS.OK;

                try
                {
                    IntPtr pData = IntPtr.Zero;
                    stat = NativeCalls.WSLGetServerInfo(wslAddress, out pData);

                    // OK with a null pointer leaves serverInfo null while still returning OK.
                    if (stat == STATUS.OK && pData != IntPtr.Zero)
                    {
                        // The native structure is marshalled into a managed copy first; the trace
                        // and all the field copies below read from that copy, never from the
                        // pointer.
                        ServerInfo_pvt pvtSInfo = (ServerInfo_pvt)System.Runtime.InteropServices.Marshal.PtrToStructure(pData, typeof(ServerInfo_pvt));

                        // print it for reference
                        WSLTrace.TraceMsg("VersionWSL:  {0} VersionLS: {1}Hostname: {2}UserName: {3}Domain: {4}Permission: {5}",
                                                                    pvtSInfo.VersionWSL,
                                                                    pvtSInfo.VersionLS,
                                                                    pvtSInfo.HostName,
                                                                    pvtSInfo.UserName,
                                                                    pvtSInfo.UserDomain,
                                                                    pvtSInfo.UserPrivilege
                                                                    );

                        // The ServerInfo object is created only on success, so a non-null
                        // serverInfo means every field below has been copied.
                        serverInfo = new ServerInfo();

                        serverInfo.VersionWSL = pvtSInfo.VersionWSL;
                        serverInfo.VersionLS = pvtSInfo.VersionLS;
                        serverInfo.Locale = pvtSInfo.Locale;
                        serverInfo.HostName = pvtSInfo.HostName;
                        serverInfo.HostIP = pvtSInfo.HostIP;
                        serverInfo.UserName = pvtSInfo.UserName;
                        serverInfo.UserDomain = pvtSInfo.UserDomain;
                        serverInfo.UserPrivilege = pvtSInfo.UserPrivilege;
                    }
                }
                catch (Exception ex)
                {
                    WSLTrace.TraceErr("Exception : " + ex.ToString());
                    stat = STATUS.ERROR;
                }

                return stat;
            }
        }

        /// <summary>
        /// Returns the server's added capabilities as a list of strings, splitting one native
        /// string on semicolons.
        /// </summary>
        static public STATUS GetServiceAddedCapability(string wslAddress, out List<string> capabilitylist)
        {
            using (var trace = new Obrotro.Diagnostics.WSLFunctionTrace("WSLSDKClientLogic::GetServiceAddedCapability"))
            {
                capabilitylist = null;
                STATUS stat = STATUS.OK;
                
                try
                {
                    IntPtr pData = IntPtr.Zero;
                    // The list is created before the native call, so after this line the out value
                    // is an empty list rather than null, even when the native status is a failure.
                    capabilitylist = new List<string>();
                    stat = NativeCalls.WSLGetServiceAddedCapability(wslAddress, out pData);

                    if (stat == STATUS.OK && pData != IntPtr.Zero)
                    {
                        // return single string with separator ';'
                        string tmpList = Marshal.PtrToStringUni(pData);
                        // Split keeps empty entries: "a;b;" gives three entries, the last one
                        // empty, and a string with no semicolon gives a single entry; every entry,
                        // empty ones included, is traced and added.
                        string[] capabilities = tmpList.Split(';');

                        foreach (string str in capabilities)
                        {
                            WSLTrace.TraceMsg("CapabilityList: "+str);
                            capabilitylist.Add(str);
                        }
                    }                    
                }
                catch (Exception ex)
                {
                    WSLTrace.TraceErr("Exception : " + ex.ToString());
                    stat = STATUS.ERROR;
                }

                return stat;
            }
        }

        /// <summary>
        /// Asks the server what privilege the configured credentials carry, using a native client
        /// object built from the stored credentials. serverInfo stays null unless the call succeeds
        /// and returns data.
        /// </summary>
        public STATUS GetAuthUserPrivilege(out ServerInfo serverInfo)
        {
            using (var trace = new Obrotro.Diagnostics.WSLFunctionTrace(GetType() + "::" + nameof(GetServerInfo)))
            {
                STATUS stat = STATUS.OK;
                serverInfo = null;

                IntPtr objPtr = IntPtr.Zero;
                try
                {
                    //Create the native class in whcih the functions will be implemented
                    string pass = getPassword();
                    // Every instance method starts this way. If construction fails, the early
                    // return still passes through the finally block, where the zero pointer check
                    // skips WSL_Destruct.
                    objPtr = NativeCalls.WSL_Construct(_wslAddress, _thumbprint, _username, pass);
                    if (objPtr == IntPtr.Zero)
                    {
                        WSLTrace.TraceErr("Failed to construct the WSL client internal object");
                        stat = STATUS.ERROR;
                        return stat;
                    }
                    IntPtr pData = IntPtr.Zero;
                    // The result pointer is tied to the native client object, so it is read here,
                    // before the finally block destroys that object.
                    stat = NativeCalls.WSLGetAuthUserPrivilege(objPtr, out pData);

                    if (stat == STATUS.OK && pData != IntPtr.Zero)
                    {
                        // The structure is the same ServerInfo_pvt shape that GetServerInfo reads,
                        // marshalled into a managed copy before any field is used.
                        ServerInfo_pvt pvtSInfo = (ServerInfo_pvt)System.Runtime.InteropServices.Marshal.PtrToStructure(pData, typeof(ServerInfo_pvt));

                        // print it for reference
                        WSLTrace.TraceMsg("VersionWSL:  {0} VersionLS: {1}Hostname: {2}UserName: {3}Domain: {4}Permission: {5}",
                                                                    pvtSInfo.VersionWSL,
                                                                    pvtSInfo.VersionLS,
                                                                    pvtSInfo.HostName,
                                                                    pvtSInfo.UserName,
                                                                    pvtSInfo.UserDomain,
                                                                    pvtSInfo.UserPrivilege
                                                                    );

                        serverInfo = new ServerInfo();

                        serverInfo.VersionWSL = pvtSInfo.VersionWSL;
                        serverInfo.VersionLS = pvtSInfo.VersionLS;
                        serverInfo.HostName = pvtSInfo.HostName;
                        serverInfo.HostIP = pvtSInfo.HostIP;
                        serverInfo.UserName = pvtSInfo.UserName;
                        serverInfo.UserDomain = pvtSInfo.UserDomain;
                        serverInfo.UserPrivilege = pvtSInfo.UserPrivilege;
                    }
                }
                catch (Exception ex)
                {
                    WSLTrace.TraceErr("Exception : " + ex.ToString());
                    stat = STATUS.ERROR;
                }
                finally
                {
                    // The native object is destroyed on every path once it exists: success,
                    // failure status or exception.
                    if (objPtr != IntPtr.Zero)
                    {
                        NativeCalls.WSL_Destruct(objPtr);
                    }
                }

                return stat;
            }
        }

        /// <summary>
        /// Adds a user on the server with the given privilege, which defaults to AdminReadonly when
        /// the caller omits it. The native status is returned as is.
        /// </summary>
        public STATUS AddUser(string addUserName, PRIVILEGE priv = PRIVILEGE.AdminReadonly)
        {
            using (var trace = new Obrotro.Diagnostics.WSLFunctionTrace(GetType() + "::" + nameof(AddUser)))
            {
                STATUS stat = STATUS.OK;

                IntPtr objPtr = IntPtr.Zero;
                try
                {
                    //Create the native class in whcih the functions will be implemented
                    string pass = getPassword();
                    objPtr = NativeCalls.WSL_Construct(_wslAddress, _thumbprint, _username, pass);
                    if (objPtr == IntPtr.Zero)
                    {
                        WSLTrace.TraceErr("Failed to construct the WSL client internal object");
                        stat = STATUS.ERROR;
                        return stat;
                    }

                    stat = NativeCalls.WSLAddUser(objPtr, addUserName, priv);
                }
                catch (Exception ex)
                {
                    WSLTrace.TraceErr("Exception : " + ex.ToString());
                    stat = STATUS.ERROR;
                }
                finally
                {
                    if (objPtr != IntPtr.Zero)
                    {
                        NativeCalls.WSL_Destruct(objPtr);
                    }
                }

                return stat;
            }
        }

        /// <summary>
        /// Changes an existing user's privilege; the default privilege is the same as in AddUser,
        /// so omitting it sets AdminReadonly.
        /// </summary>
        public STATUS ModifyUser(string modUserName, PRIVILEGE priv = PRIVILEGE.AdminReadonly)
        {
            using (var trace = new Obrotro.Diagnostics.WSLFunctionTrace(GetType() + "::" + nameof(ModifyUser)))
            {
                STATUS stat = STATUS.OK;

                IntPtr objPtr = IntPtr.Zero;
                try
                {
                    //Create the native class in whcih the functions will be implemented
                    string pass = getPassword();
                    objPtr = NativeCalls.WSL_Construct(_wslAddress, _thumbprint, _username, pass);
                    if (objPtr == IntPtr.Zero)
                    {
                        WSLTrace.TraceErr("Failed to construct the WSL client internal object");
                        stat = STATUS.ERROR;
                        return stat;
                    }

                    stat = NativeCalls.WSLModifyUser(objPtr, modUserName, priv);
                }
                catch (Exception ex)
                {
                    WSLTrace.TraceErr("Exception : " + ex.ToString());
                    stat = STATUS.ERROR;
                }
                finally
                {
                    if (objPtr != IntPtr.Zero)
                    {
                        NativeCalls.WSL_Destruct(objPtr);
                    }
                }

                return stat;
            }
        }

        /// <summary>
        /// Removes a user; isWorkgroupUser is forwarded unchanged to the native call, which decides
        /// how the name is looked up.
        /// </summary>
        public STATUS RemoveUser(string remUserName, bool isWorkgroupUser = false)
        {
            using (var trace = new Obrotro.Diagnostics.WSLFunctionTrace(GetType() + " " + nameof(RemoveUser)))
            {
                STATUS stat = STATUS.OK;

                IntPtr objPtr = IntPtr.Zero;
                try
                {
                    //Create the native class in whcih the functions will be implemented
                    string pass = getPassword();
                    objPtr = NativeCalls.WSL_Construct(_wslAddress, _thumbprint, _username, pass);
                    if (objPtr == IntPtr.Zero)
                    {
                        WSLTrace.TraceErr("Failed to construct the WSL client internal object");
                        stat = STATUS.ERROR;
                        return stat;
                    }

                    stat = NativeCalls.WSLRemoveUser(objPtr, remUserName, isWorkgroupUser);
                }
                catch (Exception ex)
                {
                    WSLTrace.TraceErr("Exception : " + ex.ToString());
                    stat = STATUS.ERROR;
                }
                finally
                {
                    if (objPtr != IntPtr.Zero)
                    {
                        NativeCalls.WSL_Destruct(objPtr);
                    }
                }

                return stat;
            }
        }

        /// <summary>
        /// Lists the server's users. users is null unless at least one user is returned; an OK
        /// native call with an empty list is reported as STATUS.NO_USERS.
        /// </summary>
        public STATUS GetUsers(out User[] users)
        {
            using (var trace = new Obrotro.Diagnostics.WSLFunctionTrace(GetType() + " " + nameof(GetUsers)))
            {
                STATUS stat = STATUS.OK;
                users = null;

                IntPtr objPtr = IntPtr.Zero;
                IntPtr pData = IntPtr.Zero;
                try
                {
                    //Create the native class in whcih the functions will be implemented
                    string pass = getPassword();
                    objPtr = NativeCalls.WSL_Construct(_wslAddress, _thumbprint, _username, pass);
                    if (objPtr == IntPtr.Zero)
                    {
                        WSLTrace.TraceErr("Failed to construct the WSL client internal object");
                        stat = STATUS.ERROR;
                        return stat;
                    }

                    // Only an OK status leads to reading the list; any other status is returned
                    // with users still null.
                    stat = NativeCalls.WSLGetUsers(objPtr, out pData);
                    if (stat == STATUS.OK)
                    {
                        List<User> list = new List<User>();
                        IntPtr currPtr = pData;
                        // The native users form a singly linked list ending in a null nextUser; a
                        // null head pointer simply gives zero iterations.
                        while (currPtr != IntPtr.Zero)
                        {
                            User_pvt pvtUser = (User_pvt)System.Runtime.InteropServices.Marshal.PtrToStructure(currPtr, typeof(User_pvt));
                            User user = new User();

                            string userName = "";
                            string domainName = "";
                            // Utility.splitUserName fills userName and domainName from the single
                            // native name field, and the two parts are stored separately on the
                            // managed User.
                            Utility.splitUserName(pvtUser.name, out userName, out domainName);

                            user.Name = userName;
                            user.Domain = domainName;
                            user.Privilege = pvtUser.priv;
                            user.FirstName = pvtUser.firstName;
                            user.LastName = pvtUser.lastName;
                            list.Add(user);

                            currPtr = pvtUser.nextUser;
                        }

                        // This turns an empty native result into a distinct status, so callers can
                        // tell "no users" apart from a failure.
                        if (list.Count == 0)
                        {
                            stat = STATUS.NO_USERS;
                        }
                        else
                        {
                            users = list.ToArray();
                        }
                    }
                }
                catch (Exception ex)
                {
                    WSLTrace.TraceErr("Exception : " + ex.ToString());
                    stat = STATUS.ERROR;
                }
                finally
                {
                    // The free is keyed on whether any list pointer came back, and it is given the
                    // client object rather than the list pointer. It runs before WSL_Destruct
                    // because it needs that object to still exist.
                    if (pData != IntPtr.Zero)
                    {
                        NativeCalls.WSLFreeUsers(objPtr);
                    }

                    if (objPtr != IntPtr.Zero)
                    {
                        NativeCalls.WSL_Destruct(objPtr);
                    }
                }

                return stat;
            }
        }

        /// <summary>
        /// Fetches alert messages for a product edition model and SA date. The date is checked
        /// locally before any native call, and alerts stays null unless the native call reports OK.
        /// </summary>
        public STATUS GetAlerts(AlertRequest request, out AlertMessages alerts)
        {
            using (var trace = new WSLFunctionTrace(GetType() + "::" + nameof(GetAlerts)))
            {
                // The status starts as ERROR, but every path below that returns normally assigns
                // it: construct failure, date rejection, native result or exception.
                STATUS stat = STATUS.ERROR;
                alerts = null;

                IntPtr objPtr = IntPtr.Zero;
                IntPtr alertsPvtPtr = IntPtr.Zero;
                try
                {
                    //Create the native class in whcih the functions will be implemented
                    string pass = getPassword();
                    objPtr = NativeCalls.WSL_Construct(_wslAddress, _thumbprint, _username, pass);
                    if (objPtr == IntPtr.Zero)
                    {
                        WSLTrace.TraceErr("Failed to construct the WSL client internal object");
                        stat = STATUS.ERROR;
                        return stat;
                    }

                    DateTime tempSADate;
                    // The burn-in date must match "yyyy.MMdd" exactly under the invariant culture.
                    // The parsed value is only a check: the original string is what gets sent to
                    // the native side.
                    if (DateTime.TryParseExact(request.burnindate, "yyyy.MMdd", CultureInfo.InvariantCulture, DateTimeStyles.None, out tempSADate))
                    {
                        WSLTrace.TraceMsg("Sending SADate as " + request.burnindate);
                        // All request fields are passed straight through; the native side fills
                        // alertsPvtPtr with the result structure.
                        stat = NativeCalls.WSLGetAlerts(objPtr, out alertsPvtPtr, request.pem, request.burnindate, request.filterthreshold,
                                                                    request.metadata, request.annoyancerequester, request.locale);
                        if (stat == STATUS.OK)
                        {
                            WSLTrace.TraceMsg("Received alerts from native, now trying to marshal");
                            alerts = new AlertMessages();
                            // The top-level alert structure is marshalled once; its scalar fields
                            // are copied, and its alertmsgs pointer heads the message list walked
                            // below.
                            Alerts_pvt alpvt = (Alerts_pvt)System.Runtime.InteropServices.Marshal.PtrToStructure(alertsPvtPtr, typeof(Alerts_pvt));
                            WSLTrace.TraceMsg("Done marshalling of alerts struct for " + alpvt.PEM + " " + alpvt.BurninDate);
                            alerts.ProductEditionModel = alpvt.PEM;
                            alerts.BurninDate = alpvt.BurninDate;
                            alerts.MetaData = alpvt.Metadata;
                            alerts.FilterThreshold = alpvt.FilterThreshold;
                            alerts.AnnoyanceRequester = alpvt.AnnoyanceRequester;

                            IntPtr msgPtr = alpvt.alertmsgs;
                            List<AlertMessages.Message> msglst = new List<AlertMessages.Message>();
                            // Messages form a singly linked list ending at a null next pointer;
                            // each node becomes one AlertMessages.Message, so a null head gives an
                            // empty, non-null AlertList.
                            while (msgPtr != IntPtr.Zero)
                            {
                                WSLTrace.TraceMsg("Got a messagefrom list to add, now marshal");
                                Alert_Message_Pvt pvtmsg = (Alert_Message_Pvt)System.Runtime.InteropServices.Marshal.PtrToStructure(msgPtr, typeof(Alert_Message_Pvt));
                                WSLTrace.TraceMsg("Success marshal typecode " + pvtmsg.TypeCode + " Description " + pvtmsg.DescriptionTitle + pvtmsg.DescriptionDetail + pvtmsg.DescriptionAction);
                                AlertMessages.Message msg = new AlertMessages.Message();

                                msg.TypeCode = pvtmsg.TypeCode;
                                msg.Level = pvtmsg.Level;
                                msg.Priority = pvtmsg.Priority;
                                // Title, detail and action are kept as three separate native
                                // fields and regrouped into one Description object on the managed
                                // message.
                                msg.Description = new AlertMessages.Description { Title = pvtmsg.DescriptionTitle, Detail = pvtmsg.DescriptionDetail, Action = pvtmsg.DescriptionAction };
                                msglst.Add(msg);
                                msgPtr = pvtmsg.next;
                                WSLTrace.TraceMsg("Done marshal message and adding to list ");
                            }
                            alerts.AlertList = msglst;
                        }                        
                    }
                    else
                    {
                        WSLTrace.TraceErr("BAD SA Eligibility BurnInDate requested " + request.burnindate);
                        // A badly formatted date never reaches the native library; the caller gets
                        // INVALID_SADATE_FORMAT and alerts stays null.
                        stat = STATUS.INVALID_SADATE_FORMAT;
                    }
                }
                catch (Exception ex)
                {
                    WSLTrace.TraceErr("Exception : " + ex.ToString());
                    stat = STATUS.ERROR;
                }
                finally
                {
                    // The native alerts are released through the client object, only when a result
                    // pointer was handed back, and before the object itself is destroyed.
                    if (alertsPvtPtr != IntPtr.Zero)
                    {
                        WSLTrace.TraceMsg("Freeing native alerts");
                        NativeCalls.WSLFreeAlerts(objPtr);
                    }

                    if (objPtr != IntPtr.Zero)
                    {
                        WSLTrace.TraceMsg("Destructing obj ");
                        NativeCalls.WSL_Destruct(objPtr);
                    }
                }

                return stat;
            }
        }

        /// <summary>
        /// Lists license inventory in the given locale, optionally asking the native side to filter
        /// out entries with the same serial number. inventoryList is null unless at least one entry
        /// is returned; an empty OK result becomes STATUS.NO_INVENTORY.
        /// </summary>
        public STATUS GetInventoryDataList(out Inventory[] inventoryList, LOCALE locale = LOCALE.LOCALE_EN, bool filterSameSerialNumber = false)
        {
            using (var trace = new Obrotro.Diagnostics.WSLFunctionTrace(GetType() + " " + nameof(GetInventoryDataList)))
            {
                inventoryList = null;
                STATUS stat = STATUS.OK;

                IntPtr objPtr = IntPtr.Zero;
                IntPtr pData = IntPtr.Zero;
                try
                {
                    //Create the native class in whcih the functions will be implemented
                    string pass = getPassword();
                    objPtr = NativeCalls.WSL_Construct(_wslAddress, _thumbprint, _username, pass);
                    if (objPtr == IntPtr.Zero)
                    {
                        WSLTrace.TraceErr("Failed to construct the WSL client internal object");
                        stat = STATUS.ERROR;
                        return stat;
                    }

                    stat = NativeCalls.WSLGetInventory(objPtr, out pData, filterSameSerialNumber, locale);
                    if (stat == STATUS.OK)
                    {
                        List<Inventory> list = new List<Inventory>();
                        IntPtr currPtr = pData;
                        // Inventory entries are a singly linked list ending in a null
                        // nextInventory pointer.
                        while (currPtr != IntPtr.Zero)
                        {
                            Inventory_pvt pvtInv = (Inventory_pvt)System.Runtime.InteropServices.Marshal.PtrToStructure(currPtr, typeof(Inventory_pvt));
                            Inventory inv = new Inventory();

                            inv.Available = pvtInv.Available;
                            inv.InUse = pvtInv.InUse;
                            inv.Overdraft = pvtInv.Overdraft;
                            inv.ProductName = pvtInv.ProductName;
                            inv.LocalizedProductName = pvtInv.LocalizedProductName;
                            inv.Edition = pvtInv.Edition;
                            inv.LocalizedEdition = pvtInv.LocalizedEdition;
                            inv.LicenseModel = pvtInv.LicenseModel;
                            inv.LocalizedLicenseModel = pvtInv.LocalizedLicenseModel;
                            inv.LicenseType = pvtInv.LicenseType;
                            inv.LocalizedLicenseType = pvtInv.LocalizedLicenseType;

                            // Same conversion as for fulfillments: appending " 12:00 AM" gives
                            // midnight of the yyyy.MMdd day, relabeled as UTC on the next line.
                            // ParseExact throws on a bad value, which aborts the whole listing
                            // with STATUS.ERROR.
                            inv.SADate = DateTime.ParseExact(pvtInv.SADate + " 12:00 AM", "yyyy.MMdd hh:mm tt", CultureInfo.InvariantCulture, DateTimeStyles.AssumeLocal);        // pvtInv.SADate is ("yyyy.MMdd");
                            inv.SADate = DateTime.SpecifyKind(inv.SADate, DateTimeKind.Utc);

                            DateTime tempdate;
                            // The expiration date is tried first with a two-digit day and then
                            // with a one-digit day, so a day written as 5 as well as 05 is
                            // accepted; if neither pattern matches, ExpirationDate is left unset
                            // and no error is raised.
                            if (DateTime.TryParseExact(pvtInv.ExpirationDate, "dd-MMM-yyyy", CultureInfo.InvariantCulture, DateTimeStyles.AssumeLocal, out tempdate))
                            {
                                // Adding one day and taking away one millisecond moves midnight to
                                // 23:59:59.999 of the same day, so the license counts as valid for
                                // the whole expiry day.
                                tempdate = tempdate.AddDays(1).AddMilliseconds(-1);
                                inv.ExpirationDate = tempdate;
                                inv.ExpirationDate = DateTime.SpecifyKind(inv.ExpirationDate.Value, DateTimeKind.Utc);
                            }
                            else if (DateTime.TryParseExact(pvtInv.ExpirationDate, "d-MMM-yyyy", CultureInfo.InvariantCulture, DateTimeStyles.AssumeLocal, out tempdate))
                            {
                                tempdate = tempdate.AddDays(1).AddMilliseconds(-1);
                                inv.ExpirationDate = tempdate;
                                inv.ExpirationDate = DateTime.SpecifyKind(inv.ExpirationDate.Value, DateTimeKind.Utc);
                            }

                            list.Add(inv);

                            currPtr = pvtInv.nextInventory;
                        }

                        // An empty walk gives NO_INVENTORY with inventoryList still null.
                        if (list.Count == 0)
                        {
                            stat = STATUS.NO_INVENTORY;
                        }
                        else
                        {
                            inventoryList = list.ToArray();
                        }
                    }
                }
                catch (Exception ex)
                {
                    WSLTrace.TraceErr("Exception : " + ex.ToString());
                    stat = STATUS.ERROR;
                }
                finally
                {
                    if (pData != IntPtr.Zero)
                    {
                        NativeCalls.WSLFreeInventory(objPtr);
                    }

                    if (objPtr != IntPtr.Zero)
                    {
                        NativeCalls.WSL_Destruct(objPtr);
                    }
                }

                return stat;
            }
        }
        /// <summary>
        /// Lists LAS inventory in the given locale. Unlike the other listing methods, the out list
        /// is created up front and is never null: it is empty on any failure and may hold the
        /// entries read so far if an exception stops the walk.
        /// </summary>
        public STATUS GetLasInventoryDataList(out List<LasInventory> inventories, LOCALE locale)
        {
            using (var trace = new WSLFunctionTrace(GetType() + " " + nameof(GetLasInventoryDataList)))
            {
                inventories = new List<LasInventory>();

                IntPtr objPtr = IntPtr.Zero;
                IntPtr invPvtPtr = IntPtr.Zero;

                try
                {
                    // The password is read and passed in one expression, the same as in the other
                    // methods; construction failure returns straight away, and the finally block
                    // skips destruction for a zero pointer.
                    objPtr = NativeCalls.WSL_Construct(_wslAddress, _thumbprint, _username, getPassword());
                    if (objPtr == IntPtr.Zero)
                    {
                        WSLTrace.TraceErr("Failed to construct the WSL client internal object");
                        return STATUS.ERROR;
                    }

                    // A failing native status is returned as is, with the list still empty. The
                    // finally block still frees any result pointer the native call may have set.
                    var stat = NativeCalls.WSLGetLasInventory(objPtr, out invPvtPtr, locale);
                    if (stat != STATUS.OK)
                    {
                        WSLTrace.TraceErr("Failed to call the WSLGetLasInventory");
                        return stat;
                    }

                    var currPtr = invPvtPtr;

                    while (currPtr != IntPtr.Zero)
                    {
                        var pvtInv = (LasInventory_pvt)Marshal.PtrToStructure(currPtr, typeof(LasInventory_pvt));

                        // ParseExact with " 12:00 AM" appended turns the yyyy.MMdd SA date into
                        // midnight; a bad value throws and ends the call with STATUS.ERROR.
                        var saDate = DateTime.ParseExact($"{pvtInv.SADate} 12:00 AM", "yyyy.MMdd hh:mm tt", CultureInfo.InvariantCulture, DateTimeStyles.AssumeLocal);
                        saDate = DateTime.SpecifyKind(saDate, DateTimeKind.Utc);

                        DateTime? expirationDate = default;

                        // LAS expiration dates are expected as "yyyy-MM-dd", unlike the
                        // day-month-year form used for regular inventory. An unparseable value
                        // leaves expirationDate null; a parsed one is moved to 23:59:59.999 of
                        // that day and relabeled as UTC.
                        if (DateTime.TryParseExact(pvtInv.ExpirationDate, "yyyy-MM-dd", CultureInfo.InvariantCulture, DateTimeStyles.AssumeLocal, out DateTime tempdate))
                        {
                            tempdate = tempdate.AddDays(1).AddMilliseconds(-1);
                            tempdate = DateTime.SpecifyKind(tempdate, DateTimeKind.Utc);
                            expirationDate = tempdate;
                        }

                        // All fields are copied from the marshalled copy in a single initializer,
                        // including VendorString, which regular Inventory entries do not carry.
                        var inv = new LasInventory
                        {
                            Available = pvtInv.Available,
                            InUse = pvtInv.InUse,
                            Overdraft = pvtInv.Overdraft,
                            ProductName = pvtInv.ProductName,
                            LocalizedProductName = pvtInv.LocalizedProductName,
                            Edition = pvtInv.Edition,
                            LocalizedEdition = pvtInv.LocalizedEdition,
                            LicenseModel = pvtInv.LicenseModel,
                            LocalizedLicenseModel = pvtInv.LocalizedLicenseModel,
                            LicenseType = pvtInv.LicenseType,
                            LocalizedLicenseType = pvtInv.LocalizedLicenseType,
                            SADate = saDate,
                            ExpirationDate = expirationDate,
                            VendorString = pvtInv.VendorString
                        };

                        inventories.Add(inv);

                        currPtr = pvtInv.nextInventory;
                    }

                    // The status depends only on whether any entry was read: zero entries gives
                    // NO_INVENTORY, otherwise OK.
                    return inventories.Count == 0 ? STATUS.NO_INVENTORY : STATUS.OK;
                }
                catch (Exception ex)
                {
                    WSLTrace.TraceErr($"Exception : {ex}");
                    return STATUS.ERROR;
                }
                finally
                {
                    // The native LAS inventory is freed through the client object before the
                    // object is destroyed; both run after the return value above has been
                    // computed.
                    if (invPvtPtr != IntPtr.Zero)
                    {
                        NativeCalls.WSLFreeLasInventory(objPtr);
                    }

                    if (objPtr != IntPtr.Zero)
                    {
                        NativeCalls.WSL_Destruct(objPtr);
                    }
                }
            }
        }

        /// <summary>
        /// Lists entitlements available for a given code and returns them together with the session
        /// ID the native side issued. entitlements stays null unless at least one entitlement comes
        /// back.
        /// </summary>
        public STATUS ListEntitlements(string lac, out SessionEntitlementList entitlements)
        {
            using (var trace = new Obrotro.Diagnostics.WSLFunctionTrace(GetType() + "" + nameof(ListEntitlements)))
            {
                entitlements = null;
                STATUS stat = STATUS.OK;

                IntPtr objPtr = IntPtr.Zero;
                IntPtr pData = IntPtr.Zero;

                try
                {
                    //Create the native class in whcih the functions will be implemented
                    string pass = getPassword();
                    objPtr = NativeCalls.WSL_Construct(_wslAddress, _thumbprint, _username, pass);
                    if (objPtr == IntPtr.Zero)
                    {
                        WSLTrace.TraceErr("Failed to construct the WSL client internal object");
                        stat = STATUS.ERROR;
                        return stat;
                    }

                    IntPtr pSessionID = IntPtr.Zero;
                    // One native call returns both the entitlement list and a separate session ID
                    // pointer.
                    stat = NativeCalls.WSLListEntitlements(objPtr, lac, out pData, out pSessionID);
                    if (stat == STATUS.OK)
                    {
                        // The session ID is read once, before the walk, and then stamped on every
                        // entitlement in the list.
                        string sessionID = Marshal.PtrToStringUni(pSessionID);
                        List<Entitlement> list = new List<Entitlement>();

                        IntPtr currPtr = pData;

                        while (currPtr != IntPtr.Zero)
                        {
                            Entitlement_pvt pvtEnt = (Entitlement_pvt)Marshal.PtrToStructure(currPtr, typeof(Entitlement_pvt));
                            Entitlement ent = new Entitlement();
                            // FillEntitlementDetails also walks each entitlement's own feature
                            // list; an exception there aborts the whole call with STATUS.ERROR.
                            FillEntitlementDetails(pvtEnt, ref ent);

                            ent.SessionID = sessionID;

                            list.Add(ent);

                            currPtr = pvtEnt.nextEntitlement;
                        }

                        // An OK result with no entitlements is reported as NO_ENTITLEMENTS, and
                        // the session ID is then dropped.
                        if (list.Count == 0)
                        {
                            stat = STATUS.NO_ENTITLEMENTS;
                        }
                        else
                        {
                            WSLTrace.TraceMsg("Session ID: {0}", sessionID);
                            entitlements = new SessionEntitlementList(sessionID, list.ToArray());
                        }
                    }
                }
                catch (Exception ex)
                {
                    WSLTrace.TraceErr("Exception : " + ex.ToString());
                    stat = STATUS.ERROR;
                }
                finally
                {
                    // Entitlements are freed through the client object before it is destroyed; the
                    // session ID pointer is not passed to any free call here.
                    if (pData != IntPtr.Zero)
                    {
                        NativeCalls.WSLFreeEntitlements(objPtr);
                    }

                    if (objPtr != IntPtr.Zero)
                    {
                        NativeCalls.WSL_Destruct(objPtr);
                    }
                }
                return stat;
            }
        }

        /// <summary>
        /// Requests that count units of one entitlement be allocated in the given session; all
        /// three values are passed straight to the native call, with no local checks.
        /// </summary>
        public STATUS AllocateEntitlement(string entitlementID, int count, string sessionID)
        {
            using (var trace = new Obrotro.Diagnostics.WSLFunctionTrace(GetType() + "" + nameof(AllocateEntitlement)))
            {
                STATUS stat = STATUS.OK;

                IntPtr objPtr = IntPtr.Zero;
                try
                {
                    //Create the native class in whcih the functions will be implemented
                    string pass = getPassword();
                    objPtr = NativeCalls.WSL_Construct(_wslAddress, _thumbprint, _username, pass);
                    if (objPtr == IntPtr.Zero)
                    {
                        WSLTrace.TraceErr("Failed to construct the WSL client internal object");
                        stat = STATUS.ERROR;
                        return stat;
                    }

                    stat = NativeCalls.WSLAllocateEntitlement(objPtr, entitlementID, count, sessionID);
                }
                catch (Exception ex)
                {
                    WSLTrace.TraceErr("Exception : " + ex.ToString());
                    stat = STATUS.ERROR;
                }
                finally
                {
                    if (objPtr != IntPtr.Zero)
                    {
                        NativeCalls.WSL_Destruct(objPtr);
                    }
                }

                return stat;
            }
        }

        /// <summary>
        /// Imports a license file from the given path; overwrite defaults to false and is passed
        /// through, and the native side decides what it means for existing licenses.
        /// </summary>
        public STATUS ImportLicense(string licFilePath, bool overwrite = false)
        {
            using (var trace = new Obrotro.Diagnostics.WSLFunctionTrace(GetType() + "" + nameof(ImportLicense)))
            {
                STATUS stat = STATUS.OK;

                IntPtr objPtr = IntPtr.Zero;
                try
                {
                    //Create the native class in whcih the functions will be implemented
                    string pass = getPassword();
                    objPtr = NativeCalls.WSL_Construct(_wslAddress, _thumbprint, _username, pass);
                    if (objPtr == IntPtr.Zero)
                    {
                        WSLTrace.TraceErr("Failed to construct the WSL client internal object");
                        stat = STATUS.ERROR;
                        return stat;
                    }

                    stat = NativeCalls.WSLImportLicense(objPtr, licFilePath, overwrite);
                }
                catch (Exception ex)
                {
                    WSLTrace.TraceErr("Exception : " + ex.ToString());
                    stat = STATUS.ERROR;
                }
                finally
                {
                    if (objPtr != IntPtr.Zero)
                    {
                        NativeCalls.WSL_Destruct(objPtr);
                    }
                }

                return stat;
            }
        }

        /// <summary>
        /// Fills the caller's LocalizedNames with localized feature and license type names for a
        /// locale. The ref object is only written on success with data; otherwise its earlier
        /// contents stay as they were.
        /// </summary>
        public STATUS GetLicLocalizedNames(LOCALE locale, ref LocalizedNames localizedNames)
        {
            using (var trace = new Obrotro.Diagnostics.WSLFunctionTrace(GetType() + "" + nameof(GetLicLocalizedNames)))
            {
                STATUS stat = STATUS.OK;

                IntPtr objPtr = IntPtr.Zero;
                IntPtr pData = IntPtr.Zero;
                try
                {
                    //Create the native class in which the functions will be implemented
                    string pass = getPassword();
                    objPtr = NativeCalls.WSL_Construct(_wslAddress, _thumbprint, _username, pass);
                    if (objPtr == IntPtr.Zero)
                    {
                        WSLTrace.TraceErr("Failed to construct the WSL client internal object");
                        stat = STATUS.ERROR;
                        return stat;
                    }

                    stat = NativeCalls.WSLGetLicLocalizedNames(objPtr, locale, out pData);
                    if (stat == STATUS.OK && pData != IntPtr.Zero)
                    {
                        // The native result holds two separate list heads, Features and
                        // LicenseTypes, and each is walked on its own below.
                        LocalizedNames_pvt pvtLN = (LocalizedNames_pvt)Marshal.PtrToStructure(pData, typeof(LocalizedNames_pvt));

                        List<FeatureLocalizedInfo> features = new List<FeatureLocalizedInfo>();
                        IntPtr currPtr = pvtLN.Features;

                        // Feature entries are linked through Next until a null pointer; each
                        // becomes one FeatureLocalizedInfo.
                        while (currPtr != IntPtr.Zero)
                        {
                            FeatureLocalizedInfo_pvt pvtFea = (FeatureLocalizedInfo_pvt)Marshal.PtrToStructure(currPtr, typeof(FeatureLocalizedInfo_pvt));
                            FeatureLocalizedInfo fea = new FeatureLocalizedInfo
                            {
                                FeatureName = pvtFea.FeatureName,
                                ProductNameandEdition = pvtFea.ProductNameandEdition,
                                ModelName = pvtFea.ModelName,
                                Version = pvtFea.Version
                            };
                            features.Add(fea);

                            currPtr = pvtFea.Next;
                        }

                        List<LicenseTypeLocalizedInfo> licenseTypes = new List<LicenseTypeLocalizedInfo>();
                        IntPtr currPtr2 = pvtLN.LicenseTypes;
                        // License type entries are walked the same way through their own Next
                        // pointers.
                        while (currPtr2 != IntPtr.Zero)
                        {
                            LicenseTypeLocalizedInfo_pvt pvtLicT = (LicenseTypeLocalizedInfo_pvt)Marshal.PtrToStructure(currPtr2, typeof(LicenseTypeLocalizedInfo_pvt));
                            LicenseTypeLocalizedInfo licT = new LicenseTypeLocalizedInfo
                            {
                                TypeName = pvtLicT.TypeName,
                                FriendlyName = pvtLicT.FriendlyName,
                                Version = pvtLicT.Version
                            };
                            licenseTypes.Add(licT);

                            currPtr2 = pvtLicT.Next;
                        }

                        // Both arrays are set together, only after both walks have finished, so
                        // the caller never sees one list updated without the other.
                        localizedNames.Features = features.ToArray();
                        localizedNames.LicenseTypes = licenseTypes.ToArray();
                    }
                }
                catch (Exception ex)
                {
                    WSLTrace.TraceErr("Exception : " + ex.ToString());
                    stat = STATUS.ERROR;
                }
                finally
                {
                    if (pData != IntPtr.Zero)
                    {
                        // One free call through the client object releases the localized names
                        // result before the object is destroyed.
                        NativeCalls.WSLFreeLocalizedNames(objPtr);
                    }

                    if (objPtr != IntPtr.Zero)
                    {
                        NativeCalls.WSL_Destruct(objPtr);
                    }
                }

                return stat;
            }
        }

        /// <summary>
        /// Reads the usage sampling configuration into the caller's ConfigUsageSample. Here the
        /// managed side allocates the result buffer and the native call fills it, so this method
        /// also frees that buffer itself.
        /// </summary>
        public STATUS GetConfigUsageSample(ref ConfigUsageSample configUsage)
        {
            using (var trace = new Obrotro.Diagnostics.WSLFunctionTrace(GetType() + "WSLGetConfigUsageSample"))
            {
                STATUS stat = STATUS.OK;

                IntPtr objPtr = IntPtr.Zero;
                IntPtr pData = IntPtr.Zero;
                try
                {
                    //Create the native class in which the functions will be implemented
                    string pass = getPassword();
                    objPtr = NativeCalls.WSL_Construct(_wslAddress, _thumbprint, _username, pass);
                    if (objPtr == IntPtr.Zero)
                    {
                        WSLTrace.TraceErr("Failed to construct the WSL client internal object");
                        stat = STATUS.ERROR;
                        return stat;
                    }

                    // The buffer is sized to one ConfigUsageSample_pvt and owned by this method;
                    // the native call writes into it rather than handing back its own memory.
                    pData = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(ConfigUsageSample_pvt)));
                    stat = NativeCalls.WSLGetConfigUsageSample(objPtr, pData);
                    // AllocHGlobal never returns a zero pointer (it throws instead), so in
                    // practice this branch depends only on the status.
                    if (stat == STATUS.OK && pData != IntPtr.Zero)
                    {
                        var configUsagePvt = (ConfigUsageSample_pvt)Marshal.PtrToStructure(pData, typeof(ConfigUsageSample_pvt));
                        configUsage.IsEnabled = configUsagePvt.Enabled;
                        configUsage.PollingInterval = configUsagePvt.PollingInterval;
                        configUsage.RetentionPeriod = configUsagePvt.RetentionPeriod;
                        // Both sample dates are cleared first, so a value left from an earlier use
                        // of the same ref object cannot survive when the new text fails to parse.
                        configUsage.EarliestSampleDate = null;
                        configUsage.LatestSampleDate = null;

                        // Sample dates must match "yyyy-MM-ddTHH:mm:ssZ" under the invariant
                        // culture; a match is then labeled as UTC, and anything else leaves the
                        // date null.
                        if (DateTime.TryParseExact(configUsagePvt.EarliestSampleDate, "yyyy-MM-ddTHH:mm:ssZ", CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime tempEarliestSampleDate))
                        {
                            configUsage.EarliestSampleDate = tempEarliestSampleDate;
                            configUsage.EarliestSampleDate = DateTime.SpecifyKind(configUsage.EarliestSampleDate.Value, DateTimeKind.Utc);
                        }

                        if (DateTime.TryParseExact(configUsagePvt.LatestSampleDate, "yyyy-MM-ddTHH:mm:ssZ", CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime tempLatestSampleDate))
                        {
                            configUsage.LatestSampleDate = tempLatestSampleDate;
                            configUsage.LatestSampleDate = DateTime.SpecifyKind(configUsage.LatestSampleDate.Value, DateTimeKind.Utc);
                        }

                        WSLTrace.TraceMsg($"Configurations Enable : {configUsage.IsEnabled}, Polling Interval {configUsage.PollingInterval}, Rentention Period {configUsage.RetentionPeriod}, Earliest Sample Time {configUsage.EarliestSampleDate}, Latest Sample Time {configUsage.LatestSampleDate}");
                    }
                }
                catch (Exception ex)
                {
                    WSLTrace.TraceErr("Exception : " + ex.ToString());
                    stat = STATUS.ERROR;
                }
                finally
                {
                    // The native object is destroyed first and the managed-owned buffer freed
                    // afterwards; neither depends on the other, since the buffer came from
                    // AllocHGlobal.
                    if (objPtr != IntPtr.Zero)
                    {
                        NativeCalls.WSL_Destruct(objPtr);
                    }

                    if (pData != IntPtr.Zero)
                    {
                        Marshal.FreeHGlobal(pData);
                    }
                }

                return stat;
            }
        }

        /// <summary>
        /// Reads the CEIP option into the caller's CEIPOption through a buffer this method
        /// allocates and frees, the same way as GetConfigUsageSample.
        /// </summary>
        public STATUS GetCEIPOption(ref CEIPOption ceipoption)
        {
            using (var trace = new Obrotro.Diagnostics.WSLFunctionTrace(GetType() + "WSLGetCEIPOption"))
            {
                STATUS stat = STATUS.OK;

                IntPtr objPtr = IntPtr.Zero;
                IntPtr pData = IntPtr.Zero;
                try
                {
                    //Create the native class in which the functions will be implemented
                    string pass = getPassword();
                    objPtr = NativeCalls.WSL_Construct(_wslAddress, _thumbprint, _username, pass);
                    if (objPtr == IntPtr.Zero)
                    {
                        WSLTrace.TraceErr("Failed to construct the WSL client internal object");
                        stat = STATUS.ERROR;
                        return stat;
                    }

                    // Sized to one CEIPOption_pvt; the native call fills it in place.
                    pData = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(CEIPOption_pvt)));

                    stat = NativeCalls.WSLGetCEIPOption(objPtr, pData);
                    if (stat == STATUS.OK && pData != IntPtr.Zero)
                    {
                        CEIPOption_pvt pvtCEIPOption = (CEIPOption_pvt)Marshal.PtrToStructure(pData, typeof(CEIPOption_pvt));
                        // Only the option field is written to the ref object, and only on success.
                        ceipoption.CeipOption = pvtCEIPOption.CEIP_Option;

                        WSLTrace.TraceMsg("CEIP Option : {0}", ceipoption.CeipOption);
                    }
                }
                catch (Exception ex)
                {
                    WSLTrace.TraceErr("Exception : " + ex.ToString());
                    stat = STATUS.ERROR;
                }
                finally
                {
                    if (objPtr != IntPtr.Zero)
                    {
                        NativeCalls.WSL_Destruct(objPtr);
                    }

                    // The buffer came from AllocHGlobal here, so it is released with FreeHGlobal
                    // and not through a native free call.
                    if (pData != IntPtr.Zero)
                    {
                        Marshal.FreeHGlobal(pData);
                    }
                }

                return stat;
            }
        }

        /// <summary>
        /// Sets the usage sampling configuration. The three integers are forwarded unchanged, with
        /// no range checks on this side.
        /// </summary>
        public STATUS SetConfigUsageSample(Int32 enable, Int32 samplingPeriod, Int32 retentionPeriod)
        {
            using (var trace = new Obrotro.Diagnostics.WSLFunctionTrace(GetType() + ".WSLSetConfigUsageSample"))
            {
                STATUS stat = STATUS.OK;

                IntPtr objPtr = IntPtr.Zero;
                try
                {
                    //Create the native class in whcih the functions will be implemented
                    string pass = getPassword();
                    objPtr = NativeCalls.WSL_Construct(_wslAddress, _thumbprint, _username, pass);
                    if (objPtr == IntPtr.Zero)
                    {
                        WSLTrace.TraceErr("Failed to construct the WSL client internal object");
                        stat = STATUS.ERROR;
                        return stat;
                    }

                    stat = NativeCalls.WSLSetConfigUsageSample(objPtr, enable, samplingPeriod, retentionPeriod);
                }
                catch (Exception ex)
                {
                    WSLTrace.TraceErr("Exception : " + ex.ToString());
                    stat = STATUS.ERROR;
                }
                finally
                {
                    if (objPtr != IntPtr.Zero)
                    {
                        NativeCalls.WSL_Destruct(objPtr);
                    }
                }

                return stat;
            }
        }

        /// <summary>
        /// Sets the CEIP option; the enum value is passed straight to the native call.
        /// </summary>
        public STATUS SetCEIPOption(CEIPOptionLevel option)
        {
            using (var trace = new Obrotro.Diagnostics.WSLFunctionTrace(GetType() + ".WSLSetCEIPOption"))
            {
                STATUS stat = STATUS.OK;

                IntPtr objPtr = IntPtr.Zero;
                try
                {
                    //Create the native class in whcih the functions will be implemented
                    string pass = getPassword();
                    objPtr = NativeCalls.WSL_Construct(_wslAddress, _thumbprint, _username, pass);
                    if (objPtr == IntPtr.Zero)
                    {
                        WSLTrace.TraceErr("Failed to construct the WSL client internal object");
                        stat = STATUS.ERROR;
                        return stat;
                    }

                    stat = NativeCalls.WSLSetCEIPOption(objPtr, option);
                }
                catch (Exception ex)
                {
                    WSLTrace.TraceErr("Exception : " + ex.ToString());
                    stat = STATUS.ERROR;
                }
                finally
                {
                    if (objPtr != IntPtr.Zero)
                    {
                        NativeCalls.WSL_Destruct(objPtr);
                    }
                }

                return stat;
            }
        }

        /// <summary>
        /// Lists license usage details for one product edition model. Unlike the other listings, an
        /// empty result is not turned into a special status: OK with no data leaves usagesList
        /// null, and OK with data always gives a non-empty array.
        /// </summary>
        public STATUS GetLicenseUsageDetailsList(out UsageDetails[] usagesList, string pem)
        {
            using (var trace = new Obrotro.Diagnostics.WSLFunctionTrace(GetType() + " GetLicenseUsageDetailsList"))
            {
                usagesList = null;
                STATUS stat = STATUS.OK;

                IntPtr objPtr = IntPtr.Zero;
                IntPtr pData = IntPtr.Zero;
                try
                {
                    //Create the native class in whcih the functions will be implemented
                    string pass = getPassword();
                    objPtr = NativeCalls.WSL_Construct(_wslAddress, _thumbprint, _username, pass);
                    if (objPtr == IntPtr.Zero)
                    {
                        WSLTrace.TraceErr("Failed to construct the WSL client internal object");
                        stat = STATUS.ERROR;
                        return stat;
                    }

                    stat = NativeCalls.WSLGetLicenseUsageDetails(objPtr, pem, out pData);
                    if (stat == STATUS.OK && pData != IntPtr.Zero)
                    {
                        List<UsageDetails> list = new List<UsageDetails>();
                        IntPtr currPtr = pData;
                        // Usage entries are a singly linked list ending in a null nextUsage
                        // pointer, copied field by field.
                        while (currPtr != IntPtr.Zero)
                        {
                            UsageDetails_pvt pvtUsage = (UsageDetails_pvt)System.Runtime.InteropServices.Marshal.PtrToStructure(currPtr, typeof(UsageDetails_pvt));
                            UsageDetails usage = new UsageDetails();

                            usage.PEM = pvtUsage.PEM;
                            usage.Modeltype = pvtUsage.Modeltype;
                            usage.SADate = pvtUsage.SADate;
                            usage.Name = pvtUsage.Name;

                            list.Add(usage);

                            currPtr = pvtUsage.nextUsage;
                        }

                        usagesList = list.ToArray();
                    }
                }
                catch (Exception ex)
                {
                    WSLTrace.TraceErr("Exception : " + ex.ToString());
                    stat = STATUS.ERROR;
                }
                finally
                {
                    if (pData != IntPtr.Zero)
                    {
                        // The usage details are freed through the client object before it is
                        // destroyed.
                        NativeCalls.WSLFreeLicenseUsageDetails(objPtr);
                    }

                    if (objPtr != IntPtr.Zero)
                    {
                        NativeCalls.WSL_Destruct(objPtr);
                    }
                }

                return stat;
            }
        }

        /// <summary>
        /// Fetches historical usage samples for a set of products between optional start and end
        /// times. It validates the SA date, marshals the product array into one unmanaged block,
        /// converts the dates to UTC strings, calls the native side, and then rebuilds nested lists
        /// of license pools and their usage samples.
        /// </summary>
        public STATUS GetHistoricalUsage(ref HistoricalUsage historicalUsage, HistoricalUsageRequest historicalUsageReq)
        {
            using (var trace = new Obrotro.Diagnostics.WSLFunctionTrace(GetType() + "::" + nameof(GetHistoricalUsage)))
            {
                // Starts as ERROR; each path sets it to the construct result,
                // INVALID_SADATE_FORMAT, the native status, or ERROR on an exception.
                STATUS stat = STATUS.ERROR;

                IntPtr objPtr = IntPtr.Zero;
                IntPtr historicalUsagePvtPtr = IntPtr.Zero;
                try
                {
                    //Create the native class in whcih the functions will be implemented
                    string pass = getPassword();
                    objPtr = NativeCalls.WSL_Construct(_wslAddress, _thumbprint, _username, pass);
                    if (objPtr == IntPtr.Zero)
                    {
                        WSLTrace.TraceErr("Failed to construct the WSL client internal object");
                        stat = STATUS.ERROR;
                        return stat;
                    }

                    DateTime tempSADate;
                    // The SA date must match "yyyy.MMdd" exactly; as in GetAlerts, the string is
                    // sent as given and the parsed value is only a check.
                    if (!DateTime.TryParseExact(historicalUsageReq.SubscriptionAdvantageDate, "yyyy.MMdd", CultureInfo.InvariantCulture, DateTimeStyles.None, out tempSADate))
                    {
                        WSLTrace.TraceErr("BAD SA Eligibility BurnInDate requested " + historicalUsageReq.SubscriptionAdvantageDate);
                        stat = STATUS.INVALID_SADATE_FORMAT;
                    }
                    else
                    {
                        // A null ProductArray throws here and is reported as STATUS.ERROR; an
                        // empty array is marshalled as a zero-size block with a count of zero.
                        var noOfProducts = historicalUsageReq.ProductArray.Length;
                        var productArrayPvt = new Product_pvt[noOfProducts];

                        int i = 0;
                        foreach (var product in historicalUsageReq.ProductArray)
                        {
                            productArrayPvt[i] = new Product_pvt();
                            productArrayPvt[i].Name = product.Name;
                            productArrayPvt[i].Edition = product.Edition;
                            productArrayPvt[i].Model = product.Model;
                            i++;
                        }

                        // 1 Marshall the poduct array
                        int size = Marshal.SizeOf(typeof(Product_pvt));
                        // One contiguous block holds every product structure side by side: for
                        // three products of size S the block is 3 × S bytes, and product i starts
                        // at base + i × S.
                        IntPtr pProductPvtArray = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(Product_pvt)) * noOfProducts);
                        IntPtr pProductPvtArrayItem = new IntPtr(pProductPvtArray.ToInt64());

                        for (i = 0; i < productArrayPvt.Length; i++)
                        {
                            // fDeleteOld is false because the block is fresh from AllocHGlobal and
                            // holds no earlier structures whose memory would need releasing.
                            Marshal.StructureToPtr(productArrayPvt[i], pProductPvtArrayItem, false);
                            pProductPvtArrayItem = new IntPtr(pProductPvtArrayItem.ToInt64() + size);
                        }

                        // A start time that is not already UTC is converted with ToUniversalTime,
                        // which treats Unspecified values as local time, and the converted value
                        // is written back onto the request.
                        if (historicalUsageReq.StartDate != null)
                        {
                            if (historicalUsageReq.StartDate.Value.Kind != DateTimeKind.Utc)
                            {
                                historicalUsageReq.StartDate = historicalUsageReq.StartDate.Value.ToUniversalTime();
                            }
                        }
                        if (historicalUsageReq.EndDate != null)
                        {
                            if (historicalUsageReq.EndDate.Value.Kind != DateTimeKind.Utc)
                            {
                                historicalUsageReq.EndDate = historicalUsageReq.EndDate.Value.ToUniversalTime();
                            }
                        }

                        // 2 Marshall the start & end date time
                        string starttime = (historicalUsageReq.StartDate != null) ? historicalUsageReq.StartDate.Value.ToString("yyyy-MM-ddTHH:mm:ssZ") : "";
                        string endtime = (historicalUsageReq.EndDate != null) ? historicalUsageReq.EndDate.Value.ToString("yyyy-MM-ddTHH:mm:ssZ") : "";

                        // The native call receives the product block and the product count as
                        // separate arguments, along with the SA date string exactly as the caller
                        // gave it.
                        stat = NativeCalls.WSLGetHistoricalUsage(objPtr, starttime, endtime, pProductPvtArray, noOfProducts,
                                                        historicalUsageReq.SubscriptionAdvantageDate, out historicalUsagePvtPtr);
                        // DestroyStructure releases any unmanaged memory StructureToPtr allocated
                        // for each product's fields, and then the block itself is freed. This
                        // happens right after the call returns, whatever status it reports.
                        for (i = 0; i < noOfProducts; i++)
                        {
                            Marshal.DestroyStructure(new IntPtr(pProductPvtArray.ToInt64() + i * size), typeof(Product_pvt));
                        }
                        Marshal.FreeHGlobal(pProductPvtArray);
                        if (stat == STATUS.OK && historicalUsagePvtPtr != IntPtr.Zero)
                        {
                            historicalUsage = new HistoricalUsage();
                            // The top-level result gives the LS version and MAC address, two
                            // sample time bounds, and the head of the license pool list.
                            HistoricalUsage_pvt pvtHistoricalUsage = (HistoricalUsage_pvt)System.Runtime.InteropServices.Marshal.PtrToStructure(historicalUsagePvtPtr, typeof(HistoricalUsage_pvt));
                            historicalUsage.LSVersion = pvtHistoricalUsage.LSVersion;
                            historicalUsage.MacAddress = pvtHistoricalUsage.Mac_Address;
                            WSLTrace.TraceMsg("EarliestDateOfSample historicalusage {0}", pvtHistoricalUsage.EarliestDateOfSample);

                            DateTime tempDate;
                            // The bounds must match "yyyy-MM-ddTHH:mm:ssZ"; a match is labeled as
                            // UTC and a mismatch leaves the field unset, with only the raw
                            // earliest value traced.
                            if (DateTime.TryParseExact(pvtHistoricalUsage.EarliestDateOfSample, "yyyy-MM-ddTHH:mm:ssZ", CultureInfo.InvariantCulture, DateTimeStyles.AssumeLocal, out tempDate))
                            {
                                historicalUsage.EarliestDateOfSample = tempDate;
                                historicalUsage.EarliestDateOfSample = DateTime.SpecifyKind(historicalUsage.EarliestDateOfSample.Value, DateTimeKind.Utc);
                            }

                            if (DateTime.TryParseExact(pvtHistoricalUsage.MostRecentDateOfSample, "yyyy-MM-ddTHH:mm:ssZ", CultureInfo.InvariantCulture, DateTimeStyles.AssumeLocal, out tempDate))
                            {
                                historicalUsage.MostRecentDateOfSample = tempDate;
                                historicalUsage.MostRecentDateOfSample = DateTime.SpecifyKind(historicalUsage.MostRecentDateOfSample.Value, DateTimeKind.Utc);
                            }

                            List<LicensePoolUsage> licLicenseUsagelst = new List<LicensePoolUsage>();

                            IntPtr licPoolUsagePtr = pvtHistoricalUsage.licensePoolUsageHead;
                            // Each pool usage node points to a separate LicensePool structure and
                            // to its own sample list; the outer walk follows nextLicPoolUsage.
                            while (licPoolUsagePtr != IntPtr.Zero)  // get license pool list
                            {
                                LicPoolUsage_pvt licpoolpvt = (LicPoolUsage_pvt)System.Runtime.InteropServices.Marshal.PtrToStructure(licPoolUsagePtr, typeof(LicPoolUsage_pvt));
                                LicensePoolUsage licUsage = new LicensePoolUsage();

                                // The pool details are marshalled from the pointer held in the
                                // usage node; a null pool pointer would throw here and fail the
                                // whole call.
                                LicensePool_pvt licpvt = (LicensePool_pvt)System.Runtime.InteropServices.Marshal.PtrToStructure(licpoolpvt.LicPool, typeof(LicensePool_pvt));
                                licUsage.LicPool = new LicensePool();
                                licUsage.LicPool.ProductEditionModel = licpvt.ProductEditionModel;
                                licUsage.LicPool.SubscriptionAdvantageDate = licpvt.SubscriptionAdvantageDate;
                                licUsage.LicPool.LicenseSerialNos = licpvt.LicenseSerialNos;
                                licUsage.LicPool.VendorString = licpvt.VendorString;
                                licUsage.LicPool.LicenseType = licpvt.LicenseType;
                                licUsage.LicPool.Notices = licpvt.Notices;
                                licUsage.LicPool.StartDates = licpvt.StartDates;
                                licUsage.LicPool.LicenseIssueDate = licpvt.LicenseIssueDate;

                                // One native string can hold several expiry dates separated by
                                // spaces; the array is first sized to the number of tokens.
                                string[] licExpiryList = (licpvt.ExpirationDate).Split(' ');       //split multiple dates of an license pool
                                licUsage.LicPool.ExpirationDates = new DateTime[licExpiryList.Length];      // create an array to store all the expiry dates of the licpool
                                DateTime tempExpDate;

                                int expIndex = 0;
                                string[] expFormats = { "dd-MMM-yyyy", "d-MMM-yyyy" };
                                foreach (var expDate in licExpiryList)
                                {
                                    // Each token may have a one-digit or two-digit day. Parsed
                                    // dates are labeled UTC and packed to the front; failures are
                                    // traced and skipped.
                                    if (DateTime.TryParseExact(expDate, expFormats, CultureInfo.InvariantCulture, DateTimeStyles.AssumeLocal, out tempExpDate))
                                    {
                                        tempExpDate = DateTime.SpecifyKind(tempExpDate, DateTimeKind.Utc);
                                        licUsage.LicPool.ExpirationDates[expIndex++] = tempExpDate;
                                    }
                                    else
                                    {
                                        WSLTrace.TraceErr("Parsing failed for {0}", expDate);
                                    }
                                }
                                // The array is cut down to the dates that parsed: with three
                                // tokens of which one fails, expIndex ends at 2 and only the first
                                // two slots are kept.
                                licUsage.LicPool.ExpirationDates = licUsage.LicPool.ExpirationDates[..expIndex];

                                // linked list UsageSample
                                List<UsageSample> licSampleUsagelst = new List<UsageSample>();

                                IntPtr licSampleUsagePtr = licpoolpvt.UsageSampleHead;
                                // Samples are a singly linked list through nextSample; each one
                                // becomes one UsageSample in order.
                                while (licSampleUsagePtr != IntPtr.Zero)  // get license usage sample list
                                {
                                    UsageSample_pvt usagePvt = (UsageSample_pvt)System.Runtime.InteropServices.Marshal.PtrToStructure(licSampleUsagePtr, typeof(UsageSample_pvt));
                                    UsageSample usage = new UsageSample();

                                    // A time ending in Z is parsed and adjusted to UTC; a time
                                    // without Z is taken as local time. If neither form matches,
                                    // Datetime stays unset while the counts are still copied.
                                    if (DateTime.TryParseExact(usagePvt.datetime, "yyyy-MM-ddTHH:mm:ssZ", CultureInfo.InvariantCulture,
                                        DateTimeStyles.AdjustToUniversal, out tempDate))
                                    {
                                        usage.Datetime = tempDate;
                                    }
                                    else if (DateTime.TryParseExact(usagePvt.datetime, "yyyy-MM-ddTHH:mm:ss", CultureInfo.InvariantCulture,
                                        DateTimeStyles.None, out tempDate))
                                    {
                                        usage.Datetime = tempDate;
                                        usage.Datetime = DateTime.SpecifyKind(usage.Datetime.Value, DateTimeKind.Local);
                                    }

                                    usage.AvailableLicensesIncludingDraft = usagePvt.AvailableLicensesIncludingDraft;
                                    usage.OverdraftLicenses = usagePvt.OverdraftLicenses;
                                    usage.Count = usagePvt.count;
                                    licSampleUsagelst.Add(usage);

                                    licSampleUsagePtr = usagePvt.nextSample;
                                }

                                licUsage.UsgSample = licSampleUsagelst;
                                licLicenseUsagelst.Add(licUsage);

                                licPoolUsagePtr = licpoolpvt.nextLicPoolUsage;
                            }

                            historicalUsage.LicPoolUsage = licLicenseUsagelst;
                        }
                    }
                }
                catch (Exception ex)
                {
                    WSLTrace.TraceErr("Exception : " + ex.ToString());
                    stat = STATUS.ERROR;
                }
                finally
                {
                    // The native historical usage result is freed through the client object only
                    // when a result pointer came back, and always before the object is destroyed.
                    if (historicalUsagePvtPtr != IntPtr.Zero)
                    {
                        WSLTrace.TraceMsg("Freeing native historicalusage");
                        NativeCalls.WSLFreeHistoricalUsage(objPtr);
                    }

                    if (objPtr != IntPtr.Zero)
                    {
                        WSLTrace.TraceMsg("Destructing obj ");
                        NativeCalls.WSL_Destruct(objPtr);
                    }
                }

                return stat;
            }
        }

        /// <summary>
        /// Lists license fulfillments. fulfillments stays null unless at least one is returned; an
        /// empty OK result becomes NO_FULFILLMENTS.
        /// </summary>
        public STATUS GetLicFulfillments(out Fulfillment[] fulfillments)
        {
            using (var trace = new Obrotro.Diagnostics.WSLFunctionTrace(GetType() + "::" + "ListFulfillments"))
            {
                fulfillments = null;
                STATUS stat = STATUS.OK;

                IntPtr objPtr = IntPtr.Zero;
                IntPtr pData = IntPtr.Zero;

                try
                {
                    //Create the native class in whcih the functions will be implemented
                    string pass = getPassword();
                    objPtr = NativeCalls.WSL_Construct(_wslAddress, _thumbprint, _username, pass);
                    if (objPtr == IntPtr.Zero)
                    {
                        WSLTrace.TraceErr("Failed to construct the WSL client internal object");
                        stat = STATUS.ERROR;
                        return stat;
                    }

                    // The native call also returns a second pointer, info, which this method does
                    // not read.
                    stat = NativeCalls.WSLGetLicFulfillments(objPtr, out pData, out IntPtr info);
                    if (stat == STATUS.OK)
                    {
                        List<Fulfillment> list = new List<Fulfillment>();

                        IntPtr currPtr = pData;

                        while (currPtr != IntPtr.Zero)
                        {
                            Fulfillment_pvt pvtFul = (Fulfillment_pvt)Marshal.PtrToStructure(currPtr, typeof(Fulfillment_pvt));
                            Fulfillment ful = new Fulfillment();
                            // FillFulfillmentDetails uses ParseExact on the SA date, so one
                            // malformed record throws and the whole call returns STATUS.ERROR with
                            // fulfillments null.
                            FillFulfillmentDetails(pvtFul, ref ful);

                            list.Add(ful);

                            // The walk follows nextWSLFulfilment until it reaches a null pointer.
                            currPtr = pvtFul.nextWSLFulfilment;
                        }
                        if (list.Count == 0)
                        {
                            stat = STATUS.NO_FULFILLMENTS;
                        }
                        else
                        {
                            fulfillments = list.ToArray();
                        }
                    }
                }
                catch (Exception ex)
                {
                    WSLTrace.TraceErr("Exception : " + ex.ToString());
                    stat = STATUS.ERROR;
                }
                finally
                {
                    if (pData != IntPtr.Zero)
                    {
                        // Fulfillments are freed through the client object before it is destroyed.
                        NativeCalls.WSLFreeLicFulfillments(objPtr);
                    }

                    if (objPtr != IntPtr.Zero)
                    {
                        NativeCalls.WSL_Destruct(objPtr);
                    }
                }
                return stat;
            }
        }

        /// <summary>
        /// Installs the fulfillment with the given ID by calling the native renewal install
        /// function, and returns its status unchanged.
        /// </summary>
        public STATUS InstallFulfillments(string fulfillmentID)
        {
            using (var trace = new Obrotro.Diagnostics.WSLFunctionTrace(GetType() + "" + "InstallFulfillment"))
            {
                STATUS stat = STATUS.OK;

                IntPtr objPtr = IntPtr.Zero;
                try
                {
                    //Create the native class in whcih the functions will be implemented
                    string pass = getPassword();
                    objPtr = NativeCalls.WSL_Construct(_wslAddress, _thumbprint, _username, pass);
                    if (objPtr == IntPtr.Zero)
                    {
                        WSLTrace.TraceErr("Failed to construct the WSL client internal object");
                        stat = STATUS.ERROR;
                        return stat;
                    }

                    stat = NativeCalls.WSLInstallLicRenewals(objPtr, fulfillmentID);
                }
                catch (Exception ex)
                {
                    WSLTrace.TraceErr("Exception : " + ex.ToString());
                    stat = STATUS.ERROR;
                }
                finally
                {
                    if (objPtr != IntPtr.Zero)
                    {
                        NativeCalls.WSL_Destruct(objPtr);
                    }
                }

                return stat;
            }
        }

        /// <summary>
        /// Sets the SA renewal option; the enum is sent to the native side as its underlying Int32
        /// value.
        /// </summary>
        public STATUS setSARenewalOption(SARenewalOptionLevel option)
        {
            using (var trace = new Obrotro.Diagnostics.WSLFunctionTrace(GetType() + ".WSLSetSARenewalConfigOptions"))
            {
                STATUS stat = STATUS.OK;

                IntPtr objPtr = IntPtr.Zero; Int32 enable_option = (Int32)option;
                try
                {
                    //Create the native class in whcih the functions will be implemented
                    string pass = getPassword();
                    objPtr = NativeCalls.WSL_Construct(_wslAddress, _thumbprint, _username, pass);
                    if (objPtr == IntPtr.Zero)
                    {
                        WSLTrace.TraceErr("Failed to construct the WSL client internal object");
                        stat = STATUS.ERROR;
                        return stat;
                    }

                    stat = NativeCalls.WSLSetSARenewalConfigOptions(objPtr, enable_option);
                }
                catch (Exception ex)
                {
                    WSLTrace.TraceErr("Exception : " + ex.ToString());
                    stat = STATUS.ERROR;
                }
                finally
                {
                    if (objPtr != IntPtr.Zero)
                    {
                        NativeCalls.WSL_Destruct(objPtr);
                    }
                }

                return stat;
            }
        }

        /// <summary>
        /// Reads the SA renewal option into the caller's SARenewalOption through a buffer allocated
        /// and freed here, following the same pattern as GetCEIPOption.
        /// </summary>
        public STATUS GetSARenewalOption(ref SARenewalOption renewaloption)
        {
            using (var trace = new Obrotro.Diagnostics.WSLFunctionTrace(GetType() + "WSLGetSARenewalOption"))
            {
                STATUS stat = STATUS.OK;

                IntPtr objPtr = IntPtr.Zero;
                IntPtr pData = IntPtr.Zero;
                try
                {
                    //Create the native class in whcih the functions will be implemented
                    string pass = getPassword();
                    objPtr = NativeCalls.WSL_Construct(_wslAddress, _thumbprint, _username, pass);
                    if (objPtr == IntPtr.Zero)
                    {
                        WSLTrace.TraceErr("Failed to construct the WSL client internal object");
                        stat = STATUS.ERROR;
                        return stat;
                    }

                    // Sized to one SARenewalOption_pvt, which the native call fills in place.
                    pData = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(SARenewalOption_pvt)));

                    stat = NativeCalls.WSLGetSARenewalConfigOptions(objPtr, pData);
                    if (stat == STATUS.OK && pData != IntPtr.Zero)
                    {
                        SARenewalOption_pvt pvtSARenewalOption = (SARenewalOption_pvt)Marshal.PtrToStructure(pData, typeof(SARenewalOption_pvt));
                        // Only RenewalOption is written to the ref object, and only on success.
                        renewaloption.RenewalOption = pvtSARenewalOption.SARenewal_Option;

                        WSLTrace.TraceMsg("CEIP Option : {0}", renewaloption.RenewalOption);
                    }
                }
                catch (Exception ex)
                {
                    WSLTrace.TraceErr("Exception : " + ex.ToString());
                    stat = STATUS.ERROR;
                }
                finally
                {
                    if (objPtr != IntPtr.Zero)
                    {
                        NativeCalls.WSL_Destruct(objPtr);
                    }

                    if (pData != IntPtr.Zero)
                    {
                        // The AllocHGlobal buffer is released here with FreeHGlobal; the native
                        // object was already destroyed just above.
                        Marshal.FreeHGlobal(pData);
                    }
                }

                return stat;
            }
        }

        /// <summary>
        /// Removes a LAS activation identified by a unique ID and a product edition model,
        /// returning the native status directly.
        /// </summary>
        public STATUS RemoveLicLasActivation(string uniqueId, string pem)
        {
            using (var trace = new Obrotro.Diagnostics.WSLFunctionTrace(GetType() + " RemoveLicLasActivation"))
            {
                IntPtr objPtr = IntPtr.Zero;

                try
                {
                    //Create the native class in whcih the functions will be implemented
                    objPtr = NativeCalls.WSL_Construct(
                        _wslAddress,
                        _thumbprint,
                        _username,
                        getPassword());

                    if (objPtr == IntPtr.Zero)
                    {
                        WSLTrace.TraceErr("Failed to construct the WSL client internal object");
                        return STATUS.ERROR;
                    }

                    // Returning from inside the try still runs the finally block, so the native
                    // object is destroyed after the status has been obtained.
                    return NativeCalls.WSLRemoveLasActivation(objPtr, uniqueId, pem);
                }
                catch (Exception ex)
                {
                    WSLTrace.TraceErr($"Exception : {ex}");
                    return STATUS.ERROR;
                }
                finally
                {
                    if (objPtr != IntPtr.Zero)
                    {
                        NativeCalls.WSL_Destruct(objPtr);
                    }
                }
            }
        }
    }
}
