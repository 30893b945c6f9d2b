/*
 * Sends licensing-administration requests through the static WSL.WSLClient methods and turns their
 * results into this module's own types and LicensingAdminStatus codes. Most public methods share
 * one shape: open a ProfileTracer scope, choose a client overload from which of certHash, userName
 * and password are null, make one call, wrap the returned data on OK or trace the failing status
 * otherwise, and pass the status through GetReturnFromWSLStatus. Some methods turn any exception
 * into CommunicationError, while the rest let exceptions reach the caller. Locale strings are
 * reduced to WSL.LOCALE codes, either inline or through GetLocale. No state is kept between calls.
 */
using System;
using System.Collections.Generic;
using System.Security;
using System.Security.Cryptography;
using System.Management.Automation;
using System.Security.Cryptography.X509Certificates;
using Obrotro.Licensing.Admin.Base;

namespace Obrotro.Licensing.Admin.SDK
{
    using WSL = global::WSL.SDK.Client;

    /// <summary>
    /// The class declares no fields, so separate instances behave the same and calls on one
    /// instance do not affect each other; each method does its own round trip to the address it is
    /// given.
    /// </summary>
    public class SdkLogic
    {
        /// <summary>
        /// Turns a type name into a WSL.AddressType and asks the client at lsAddress:lsPort for the
        /// address of that kind. Only the exact upper-case strings LS, VD, LAC and WSL are
        /// accepted; "ls" or null falls to the default branch and returns InvalidType without any
        /// network call.
        /// </summary>
        public LicensingAdminStatus GetLocation(string lsAddress, int lsPort, string type, out string wslAddress)
        {
            // The using block disposes the tracer on every way out of the method, including the
            // early InvalidType return and any exception from the client call.
            using ( new ProfileTracer(GetType() + ".GetLocation") )
            {
                // The out parameter has to be assigned before the early return, so it starts as
                // null and stays null when the type is rejected.
                wslAddress = null;

                // This starting value is never what gets used, because each accepted case
                // overwrites it and the default case returns; it exists only so the variable is
                // definitely assigned for the compiler.
                WSL.AddressType addressType = WSL.AddressType.LS;
                switch (type)
                {
                    case "LS":
                        addressType = WSL.AddressType.LS;
                        break;
                    case "VD":
                        addressType = WSL.AddressType.VD;
                        break;
                    case "LAC":
                        addressType = WSL.AddressType.LAC;
                        break;
                    case "WSL":
                        addressType = WSL.AddressType.WSL;
                        break;
                    default:
                        LocalTrace.Instance.TraceMsg("  Error: {0}", LicensingAdminStatus.InvalidType);
                        return LicensingAdminStatus.InvalidType;
                }

                // Unlike the methods below it, this call has no try/catch, so a thrown exception
                // reaches the caller instead of becoming CommunicationError.
                WSL.STATUS wslStatus = WSL.WSLClient.getAddress(lsAddress, lsPort, addressType, out wslAddress);
                if( wslStatus != WSL.STATUS.OK)
                {
                    LocalTrace.Instance.TraceMsg("  Error: {0}", wslStatus);
                }

                // A non-OK status is traced first and then mapped; for example CONNECTION_FAILED
                // comes back as CommunicationError, and wslAddress then holds whatever the client
                // wrote to it.
                return GetReturnFromWSLStatus(wslStatus);
            }
        }

        /// <summary>
        /// Fetches the server certificate and pairs it with a Base64 SHA-512 digest of its raw
        /// bytes. The result is only built on OK; on any other status or on an exception, cert
        /// stays null.
        /// </summary>
        public LicensingAdminStatus GetCertificate(string wslAddress, out WSLCertificate cert)
        {
            using ( new ProfileTracer(GetType() + ".GetCertificate") )
            {
                // Kept outside the try so that it is in scope for the hash step; the client's out
                // parameter overwrites it.
                X509Certificate2 x509Cert = null;
                cert = null;
                try
                {
                    WSL.STATUS wslStatus = WSL.WSLClient.getCertificate(wslAddress, out x509Cert);
                    if (wslStatus == WSL.STATUS.OK)
                    {
                        var sha512 = new SHA512CryptoServiceProvider();
                        // RawData is the certificate's full DER encoding, so the digest covers the
                        // exact bytes the server sent. SHA-512 yields 64 bytes, which Base64
                        // encodes as 88 characters: 21 full groups of three bytes give 84
                        // characters, and the leftover byte adds 4 more ending in "==".
                        byte[] hash = sha512.ComputeHash(x509Cert.RawData);
                        cert = new WSLCertificate();
                        cert.Certificate = x509Cert;
                        // Any change of algorithm or encoding here changes the CertHash string
                        // that is handed back to callers.
                        cert.CertHash = Convert.ToBase64String(hash);
                    }
                    else
                    {
                        LocalTrace.Instance.TraceMsg("  Error: {0}", wslStatus);
                    }
                    return GetReturnFromWSLStatus(wslStatus);
                }
                catch (Exception e)
                {
                    // Every exception, whether from the network call or from hashing, collapses
                    // into CommunicationError, and only its message is traced.
                    LocalTrace.Instance.TraceMsg("  Exception: {0}", e.Message);
                    return LicensingAdminStatus.CommunicationError;
                }
            }
        }

        /// <summary>
        /// Asks the server what privilege the given identity has and reduces it to a three-level
        /// PermissionLevel. The tracer label here reads GetServerInfo, so trace output for this
        /// method appears under that name.
        /// </summary>
        public LicensingAdminStatus GetEffectivePermission(string wslAddress, string certHash, string userName, SecureString password, out WSLPermission permission)
        {
            using ( new ProfileTracer(GetType() + ".GetServerInfo") )
            {
                permission = null;
                // Filled by whichever of the four getEffectivePermission overloads runs, and read
                // only on OK.
                WSL.ServerInfo serverInfo = null;
                try
                {
                    WSL.STATUS wslStatus = WSL.STATUS.OK;

                    // Get the effective permission
                    if (null == certHash)
                    {
                        // The anonymous overload is used only when userName and password are both
                        // null. If just one of them is null, the credential overload still runs
                        // and receives the null value.
                        if (null == userName && null == password)
                        {
                            wslStatus = WSL.WSLClient.getEffectivePermission(wslAddress, out serverInfo);
                        }
                        else
                        {
                            wslStatus = WSL.WSLClient.getEffectivePermission(wslAddress, out serverInfo, userName, password);
                        }
                    }
                    else
                    {
                        // Any non-null certHash picks the certificate overloads, including an
                        // empty string.
                        if (null == userName && null == password)
                        {
                            wslStatus = WSL.WSLClient.getEffectivePermission(wslAddress, certHash, out serverInfo);
                        }
                        else
                        {
                            wslStatus = WSL.WSLClient.getEffectivePermission(wslAddress, certHash, out serverInfo, userName, password);
                        }
                    }
                    if (wslStatus == WSL.STATUS.OK)
                    {
                        permission = new WSLPermission();
                        // The two read-only privileges map to ReadOnly and None maps to None.
                        // Every other value, including any privilege not listed here, maps to
                        // Full. For example Admin gives Full and AdminGroupReadonly gives
                        // ReadOnly. GetServerInfo instead sends unlisted values to None.
                        permission.Permissions = (serverInfo.UserPrivilege == WSL.PRIVILEGE.AdminReadonly ||
                                                  serverInfo.UserPrivilege == WSL.PRIVILEGE.AdminGroupReadonly) ?
                                                  PermissionLevel.ReadOnly : serverInfo.UserPrivilege == WSL.PRIVILEGE.None ? PermissionLevel.None : PermissionLevel.Full;
                    }
                    else
                    {
                        LocalTrace.Instance.TraceMsg("  Error: {0}", wslStatus);
                    }
                    return GetReturnFromWSLStatus(wslStatus);
                }
                catch (Exception e)
                {
                    // A failure such as an unreachable address is reported as CommunicationError,
                    // and permission remains null.
                    LocalTrace.Instance.TraceMsg("  Exception: {0}", e.Message);
                    return LicensingAdminStatus.CommunicationError;
                }
            }
        }


        /// <summary>
        /// Copies version, locale, host and user details from the client's ServerInfo into a
        /// WSLServerInfo. This call has no certificate or credential overloads.
        /// </summary>
        public LicensingAdminStatus GetServerInfo(string wslAddress, out WSLServerInfo serverInfo)
        {
            using ( new ProfileTracer(GetType() + ".GetServerInfo") )
            {
                serverInfo = null;
                WSL.ServerInfo wslServerInfo = null;
                try
                {
                    // The client call on the next step overwrites this initial OK, so a failure
                    // there is never hidden by it.
                    WSL.STATUS wslStatus = WSL.STATUS.OK;

                    // Get the server info
                    wslStatus = WSL.WSLClient.getServerInfo(wslAddress, out wslServerInfo);
                    if (wslStatus == WSL.STATUS.OK)
                    {
                        serverInfo = new WSLServerInfo();
                        serverInfo.WSLVersion = wslServerInfo.VersionWSL;
                        serverInfo.LSVersion = wslServerInfo.VersionLS;
                        // This switch has no default, so a locale code not listed leaves
                        // serverInfo.Locale unassigned by this method. The two Chinese codes keep
                        // their region suffix, for example LOCALE_ZHTW becomes "zh-TW".
                        switch (wslServerInfo.Locale)
                        {
                            case WSL.LOCALE.LOCALE_EN:
                                serverInfo.Locale = "en";
                                break;
                            case WSL.LOCALE.LOCALE_ES:
                                serverInfo.Locale = "es";
                                break;
                            case WSL.LOCALE.LOCALE_DE:
                                serverInfo.Locale = "de";
                                break;
                            case WSL.LOCALE.LOCALE_FR:
                                serverInfo.Locale = "fr";
                                break;
                            case WSL.LOCALE.LOCALE_JA:
                                serverInfo.Locale = "ja";
                                break;
                            case WSL.LOCALE.LOCALE_ZHCN:
                                serverInfo.Locale = "zh-CN";
                                break;
                            case WSL.LOCALE.LOCALE_ZHTW:
                                serverInfo.Locale = "zh-TW";
                                break;
                        }
                        serverInfo.HostName = wslServerInfo.HostName;
                        serverInfo.HostIP = wslServerInfo.HostIP;
                        serverInfo.UserName = wslServerInfo.UserName;
                        serverInfo.UserDomain = wslServerInfo.UserDomain;
                        // Unlike GetEffectivePermission, the default branch here gives None, so a
                        // privilege value this switch does not list never counts as an
                        // administrator in the returned info.
                        switch (wslServerInfo.UserPrivilege)
                        {
                            case WSL.PRIVILEGE.None:
                                serverInfo.Permissions = PermissionLevel.None;
                                break;
                            case WSL.PRIVILEGE.AdminReadonly:
                            case WSL.PRIVILEGE.AdminGroupReadonly:
                                serverInfo.Permissions = PermissionLevel.ReadOnly;
                                break;
                            case WSL.PRIVILEGE.Admin:
                            case WSL.PRIVILEGE.AdminGroup:
                                serverInfo.Permissions = PermissionLevel.Full;
                                break;
                            default:
                                serverInfo.Permissions = PermissionLevel.None;
                                break;
                        }
                    }
                    else
                    {
                        LocalTrace.Instance.TraceMsg("  Error: {0}", wslStatus);
                    }
                    return GetReturnFromWSLStatus(wslStatus);
                }
                catch (Exception e)
                {
                    LocalTrace.Instance.TraceMsg("  Exception: {0}", e.Message);
                    return LicensingAdminStatus.CommunicationError;
                }
            }
        }

        /// <summary>
        /// Asks the server for capabilities that services have added and turns each into a cmdlet
        /// name through WSLServerCapabilitiesToCmdletMap. Capabilities the map does not know are
        /// dropped without a trace. If none map, capabilitylist stays null even though the result
        /// is Success, so callers must handle null as well as a filled list.
        /// </summary>
        public LicensingAdminStatus GetServiceAddedCapability(string wslAddress, out List<String> capabilitylist)
        {
            using ( new ProfileTracer(GetType() + ".GetServiceAddedCapability") )
            {
                capabilitylist = null;
                List<String> wslServerAddedCapabilityList = null;
                try
                {
                    WSL.STATUS wslStatus = WSL.STATUS.OK;

                    // Get the Capabilities added by the services
                    wslStatus = WSL.WSLClient.getServiceAddedCapability(wslAddress, out wslServerAddedCapabilityList);
                    if (wslStatus == WSL.STATUS.OK)
                    {
                        // The map is created once per call and queried for each capability;
                        // getCmdletName returns false for names it cannot translate.
                        WSLServerCapabilitiesToCmdletMap cmdletMap = new WSLServerCapabilitiesToCmdletMap();
                        foreach (var capability in wslServerAddedCapabilityList)
                        {
                            String cmdletName = "";
                            if (cmdletMap.getCmdletName(capability, out cmdletName))
                            {
                                // The list is created lazily, so null rather than an empty list
                                // means that nothing matched. For example, capabilities [A, B]
                                // where only B maps give a one-element list, and capabilities [A]
                                // alone give null.
                                if (capabilitylist == null)
                                {
                                    capabilitylist = new List<String>();
                                }

                                capabilitylist.Add(cmdletName);
                            }
                        }
                    }
                    else
                    {
                        LocalTrace.Instance.TraceMsg("  Error: {0}", wslStatus);
                    }
                    return GetReturnFromWSLStatus(wslStatus);
                }
                catch (Exception e)
                {
                    LocalTrace.Instance.TraceMsg("  Exception: {0}", e.Message);
                    return LicensingAdminStatus.CommunicationError;
                }
            }
        }

        /// <summary>
        /// Lists administrator entries and turns each into a WSLUser with a domain-qualified
        /// account, a group flag and a permission level. There is no try/catch here, so client
        /// exceptions reach the caller.
        /// </summary>
        public LicensingAdminStatus GetAdministrator(string wslAddress, string certHash, string userName, SecureString password, out WSLUser[] userArray)
        {
            using ( new ProfileTracer(GetType() + ".GetAdministrator") )
            {
                WSL.User[] array = null;
                WSL.STATUS wslStatus = WSL.STATUS.OK;

                // The same overload choice as elsewhere: certHash decides between the plain and
                // certificate forms, and the anonymous form is used only when both credentials are
                // null.
                if (null == certHash)
                {
                    if (null == userName && null == password)
                    {
                        wslStatus = WSL.WSLClient.getUsers(wslAddress, out array);
                    }
                    else
                    {
                        wslStatus = WSL.WSLClient.getUsers(wslAddress, out array, userName, password);
                    }
                }
                else
                {
                    if (null == userName && null == password)
                    {
                        wslStatus = WSL.WSLClient.getUsers(wslAddress, certHash, out array);
                    }
                    else
                    {
                        wslStatus = WSL.WSLClient.getUsers(wslAddress, certHash, out array, userName, password);
                    }
                }
                if (wslStatus == WSL.STATUS.OK)
                {
                    // The output array has the full length of the returned array, but null entries
                    // are skipped without advancing i. The filled items are packed at the front
                    // and the remaining slots are left null. For example, [u1, null, u2] becomes
                    // [w1, w2, null].
                    userArray = new WSLUser[array.GetLength(0)];

                    int i = 0;
                    foreach (WSL.User user in array)
                    {
                        if (null != user)
                        {
                            userArray[i] = new WSLUser();
                            // The account is written as Domain\Name, for example Domain "CORP" and
                            // Name "ops" give "CORP\ops". An empty domain still leaves the leading
                            // backslash.
                            userArray[i].Account = user.Domain + "\\" + user.Name;
                            // Group is true only for the two AdminGroup privileges, read-only or
                            // not.
                            userArray[i].Group = (user.Privilege == WSL.PRIVILEGE.AdminGroup
                                || user.Privilege == WSL.PRIVILEGE.AdminGroupReadonly);
                            // Only the two read-only privileges give ReadOnly. Every other
                            // privilege, None included, is reported as Full here.
                            userArray[i].Permissions = (user.Privilege == WSL.PRIVILEGE.AdminReadonly
                                || user.Privilege == WSL.PRIVILEGE.AdminGroupReadonly ?
                                PermissionLevel.ReadOnly : PermissionLevel.Full);

                            i++;
                        }
                    }
                }
                else
                {
                    userArray = null;
                    LocalTrace.Instance.TraceMsg("  Error: {0}", wslStatus);
                }
                return GetReturnFromWSLStatus(wslStatus);
            }
        }

        /// <summary>
        /// Adds an administrator entry whose privilege comes from the two flags. group=false with
        /// readOnly=false sends Admin, group=false with readOnly=true sends AdminReadonly,
        /// group=true with readOnly=false sends AdminGroup, and group=true with readOnly=true sends
        /// AdminGroupReadonly. None is only the starting value and is never sent.
        /// </summary>
        public LicensingAdminStatus NewAdministrator(string wslAddress, string account, bool group, bool readOnly, string certHash, string userName, SecureString password)
        {
            using ( new ProfileTracer(GetType() + ".NewAdministrator") )
            {
                WSL.PRIVILEGE prv = WSL.PRIVILEGE.None;
                if (group)
                {
                    prv = readOnly ? WSL.PRIVILEGE.AdminGroupReadonly : WSL.PRIVILEGE.AdminGroup;
                }
                else
                {
                    prv = readOnly ? WSL.PRIVILEGE.AdminReadonly : WSL.PRIVILEGE.Admin;
                }

                WSL.STATUS wslStatus = WSL.STATUS.OK;
                if (null == certHash)
                {
                    if (null == userName && null == password)
                    {
                        wslStatus = WSL.WSLClient.addUser(wslAddress, account, prv);
                    }
                    else
                    {
                        // The credential overloads take the account first and the caller's
                        // userName and password after it, with the privilege always last.
                        wslStatus = WSL.WSLClient.addUser(wslAddress, account, userName, password, prv);
                    }
                }
                else
                {
                    if (null == userName && null == password)
                    {
                        wslStatus = WSL.WSLClient.addUser(wslAddress, account, certHash, prv);
                    }
                    else
                    {
                        wslStatus = WSL.WSLClient.addUser(wslAddress, account, certHash, userName, password, prv);
                    }
                }
                // Failures such as USER_EXIST are traced here and come back as the matching
                // LicensingAdminStatus, for example UserExists.
                if (wslStatus != WSL.STATUS.OK)
                {
                    LocalTrace.Instance.TraceMsg("  Error: {0}", wslStatus);
                }
                return GetReturnFromWSLStatus(wslStatus);
            }
        }

        /// <summary>
        /// Changes the privilege of an existing entry. It derives the privilege from the group and
        /// readOnly flags exactly as NewAdministrator does, but calls modifyUser instead of
        /// addUser, so the two derivations have to be kept in step.
        /// </summary>
        public LicensingAdminStatus SetAdministrator(string wslAddress, string account, bool group, bool readOnly, string certHash, string userName, SecureString password)
        {
            using ( new ProfileTracer(GetType() + ".SetAdministrator") )
            {
                WSL.PRIVILEGE prv = WSL.PRIVILEGE.None;
                if (group)
                {
                    prv = readOnly ? WSL.PRIVILEGE.AdminGroupReadonly : WSL.PRIVILEGE.AdminGroup;
                }
                else
                {
                    prv = readOnly ? WSL.PRIVILEGE.AdminReadonly : WSL.PRIVILEGE.Admin;
                }

                WSL.STATUS wslStatus = WSL.STATUS.OK;
                if (null == certHash)
                {
                    if (null == userName && null == password)
                    {
                        wslStatus = WSL.WSLClient.modifyUser(wslAddress, account, prv);
                    }
                    else
                    {
                        wslStatus = WSL.WSLClient.modifyUser(wslAddress, account, userName, password, prv);
                    }
                }
                else
                {
                    if (null == userName && null == password)
                    {
                        wslStatus = WSL.WSLClient.modifyUser(wslAddress, account, certHash, prv);
                    }
                    else
                    {
                        wslStatus = WSL.WSLClient.modifyUser(wslAddress, account, certHash, userName, password, prv);
                    }
                }
                if (wslStatus != WSL.STATUS.OK)
                {
                    LocalTrace.Instance.TraceMsg("  Error: {0}", wslStatus);
                }
                return GetReturnFromWSLStatus(wslStatus);
            }
        }

        /// <summary>
        /// Removes an administrator entry. All four removeUser overloads receive a fixed false as
        /// their final argument; no caller input reaches that parameter.
        /// </summary>
        public LicensingAdminStatus RemoveAdministrator(string wslAddress, string account, string certHash, string userName, SecureString password)
        {
            using ( new ProfileTracer(GetType() + ".RemoveAdministrator") )
            {
                WSL.STATUS wslStatus = WSL.STATUS.OK;
                if (null == certHash)
                {
                    if (null == userName && null == password)
                    {
                        wslStatus = WSL.WSLClient.removeUser(wslAddress, account, false);
                    }
                    else
                    {
                        wslStatus = WSL.WSLClient.removeUser(wslAddress, account, userName, password, false);
                    }
                }
                else
                {
                    if (null == userName && null == password)
                    {
                        wslStatus = WSL.WSLClient.removeUser(wslAddress, account, certHash, false);
                    }
                    else
                    {
                        wslStatus = WSL.WSLClient.removeUser(wslAddress, account, certHash, userName, password, false);
                    }
                }
                if (wslStatus != WSL.STATUS.OK)
                {
                    LocalTrace.Instance.TraceMsg("  Error: {0}", wslStatus);
                }
                return GetReturnFromWSLStatus(wslStatus);
            }
        }
        /// <summary>
        /// Builds an AlertRequest from the caller's values and the derived locale, then fetches
        /// alert messages. Only certHash picks the overload, since this call takes no user
        /// credentials. alerts is cleared before the tracer is created, so it is null on every
        /// failing path.
        /// </summary>
        public LicensingAdminStatus GetAlerts(string wslAddress, string pem, string SADate, int filterThreshold, string metadata, string locale, string certHash, out WSLAlertMessages alerts)
        {
            alerts = null;
            using ( new ProfileTracer(GetType() + ".GetAlerts") )
            {
                WSL.LOCALE curlocale = WSL.LOCALE.LOCALE_EN;
                // PadRight(2) keeps Substring(0, 2) from throwing on short input. "" becomes two
                // spaces and "e" becomes "e "; both fall to the default, which keeps English. A
                // null locale throws here, and with no catch in this method the exception reaches
                // the caller.
                switch (locale.PadRight(2).Substring(0, 2).ToUpper())
                {
                    case "ES":
                        curlocale = WSL.LOCALE.LOCALE_ES;
                        break;
                    case "DE":
                        curlocale = WSL.LOCALE.LOCALE_DE;
                        break;
                    case "FR":
                        curlocale = WSL.LOCALE.LOCALE_FR;
                        break;
                    case "JA":
                        curlocale = WSL.LOCALE.LOCALE_JA;
                        break;
                    // A ZH prefix alone is not enough. Only the full strings zh-cn and zh-tw, in
                    // any case, select Chinese, so "zh" or "zh-hk" stay English. This inline
                    // switch gives the same mapping as GetLocale.
                    case "ZH":
                        if (locale.ToUpper() == "ZH-CN")
                        {
                            curlocale = WSL.LOCALE.LOCALE_ZHCN;
                        }
                        else if (locale.ToUpper() == "ZH-TW")
                        {
                            curlocale = WSL.LOCALE.LOCALE_ZHTW;
                        }
                        break;
                    default:
                        break;
                }
                LocalTrace.Instance.TraceMsg("Current Locale is {0}", curlocale);
                WSL.AlertMessages messages = null;
                WSL.STATUS wslStatus = WSL.STATUS.OK; 
                WSL.AlertRequest alertRequest = new WSL.AlertRequest();
                // The request fields are passed through as given; SADate is not checked here, and
                // a badly formatted date comes back from the server as INVALID_SADATE_FORMAT,
                // which maps to InvalidSADateFormat.
                alertRequest.pem = pem;
                alertRequest.burnindate = SADate;
                alertRequest.filterthreshold = filterThreshold;
                alertRequest.metadata = metadata;
                alertRequest.locale = curlocale;
                // Get the alerts.
                if (null == certHash)
                {
                    wslStatus = WSL.WSLClient.getAlerts(wslAddress, alertRequest, out messages);
                }
                else
                {
                    wslStatus = WSL.WSLClient.getAlerts(wslAddress, alertRequest, out messages, certHash);
                }
                if (wslStatus == WSL.STATUS.OK)
                {
                    // Each message's TypeCode is traced before wrapping. A null AlertList on an OK
                    // status would throw here, and that exception is not caught in this method.
                    foreach (WSL.AlertMessages.Message msg in messages.AlertList)
                    {
                        LocalTrace.Instance.TraceMsg(" msg in list " + msg.TypeCode);
                    }
                    alerts = new WSLAlertMessages(messages);
                }
                else
                {
                    LocalTrace.Instance.TraceMsg("  Error: {0}", wslStatus);
                }
                return GetReturnFromWSLStatus(wslStatus);
            }
        }

        /// <summary>
        /// Fetches license inventory entries using the same inline locale reduction as GetAlerts
        /// and one of four overloads chosen by certHash and the credentials. checkSameSerialNumber
        /// is passed through unchanged. Each returned entry is wrapped one-to-one in a
        /// WSLInventory.
        /// </summary>
        public LicensingAdminStatus GetInventory(string wslAddress, bool checkSameSerialNumber, string locale, string certHash, string userName, SecureString password, out WSLInventory[] licenseInventoryData)
        {
            using ( new ProfileTracer(GetType() + ".GetInventory") )
            {
                WSL.Inventory[] wslInventoryData = null;
                licenseInventoryData = null;
                WSL.LOCALE curlocale = WSL.LOCALE.LOCALE_EN;
                // Same reduction as in GetAlerts: "fr-CA" gives LOCALE_FR, "ZH-cn" gives
                // LOCALE_ZHCN, and anything unmatched stays LOCALE_EN.
                switch (locale.PadRight(2).Substring(0, 2).ToUpper())
                {
                    case "ES":
                        curlocale = WSL.LOCALE.LOCALE_ES;
                        break;
                    case "DE":
                        curlocale = WSL.LOCALE.LOCALE_DE;
                        break;
                    case "FR":
                        curlocale = WSL.LOCALE.LOCALE_FR;
                        break;
                    case "JA":
                        curlocale = WSL.LOCALE.LOCALE_JA;
                        break;
                    case "ZH":
                        if (locale.ToUpper() == "ZH-CN")
                        {
                            curlocale = WSL.LOCALE.LOCALE_ZHCN;
                        }
                        else if (locale.ToUpper() == "ZH-TW")
                        {
                            curlocale = WSL.LOCALE.LOCALE_ZHTW;
                        }
                        break;
                    default:
                        break;
                }
                LocalTrace.Instance.TraceMsg("Current Locale is {0}", curlocale);
                WSL.STATUS wslStatus = WSL.STATUS.OK; 
                // Get the inventory
                if( null == certHash )
                {
                    if (null == userName && null == password)
                        {
                            wslStatus = WSL.WSLClient.getInventory(wslAddress, out wslInventoryData, checkSameSerialNumber, curlocale);
                        }
                    else
                        {
                            wslStatus = WSL.WSLClient.getInventory(wslAddress, out wslInventoryData, userName, password, checkSameSerialNumber, curlocale);
                        }
                }
                else
                {
                    if (null == userName && null == password)
                        {
                            wslStatus = WSL.WSLClient.getInventory(wslAddress, out wslInventoryData, certHash, checkSameSerialNumber, curlocale);                        
                        }
                    else
                        {
                            wslStatus = WSL.WSLClient.getInventory(wslAddress, out wslInventoryData, certHash, userName, password, checkSameSerialNumber, curlocale);
                        }
                }
                if( wslStatus == WSL.STATUS.OK )
                {
                    int i = 0;
                    // The output array matches the input length exactly and every position is
                    // filled, so a null entry from the client is handed to the WSLInventory
                    // constructor as it is.
                    licenseInventoryData = new WSLInventory[wslInventoryData.GetLength(0)];
                    foreach (WSL.Inventory inventory in wslInventoryData)
                    {
                        licenseInventoryData[i++] = new WSLInventory(inventory);
                    }
                }
                else
                {
                    LocalTrace.Instance.TraceMsg("  Error: {0}", wslStatus);
                }
                return GetReturnFromWSLStatus(wslStatus);
            }
        }

        /// <summary>
        /// Fetches the other inventory kind through a single client overload that takes certHash
        /// and the credential parts directly. Whether they are null is left to the client rather
        /// than used here to choose an overload.
        /// </summary>
        public LicensingAdminStatus GetLasInventory(string address, string locale, string certHash, PSCredential credential, out WSLLasInventory[] lasInventories)
        {
            using (new ProfileTracer(GetType() + ".GetLasInventory"))
            {
                lasInventories = null;
                // This uses the shared GetLocale, so the mapping stays the same as the inline
                // switches in the older methods.
                var curlocale = GetLocale(locale);
                LocalTrace.Instance.TraceMsg($"Current Locale is {curlocale}");
                // When credential is null, the null-conditional operators pass null for both
                // userName and password instead of throwing.
                var wslStatus = WSL.WSLClient.getLasInventory(address, out var wslInventoryData, certHash, credential?.UserName, credential?.Password, curlocale);
                if (wslStatus == WSL.STATUS.OK)
                {
                    var i = 0;
                    // The client returns a collection with Count, and the output array is sized
                    // from it and filled in enumeration order.
                    lasInventories = new WSLLasInventory[wslInventoryData.Count];
                    foreach (var inventory in wslInventoryData)
                    {
                        lasInventories[i++] = new WSLLasInventory(inventory);
                    }
                }
                else
                {
                    LocalTrace.Instance.TraceMsg($"  Error: {wslStatus}");
                }
                return GetReturnFromWSLStatus(wslStatus);
            }
        }

        /// <summary>
        /// Removes one activation identified by uniqueId and pem through a single client overload.
        /// Credential handling is the same as in GetLasInventory. The tracer label here reads
        /// GetLasInventory, so trace output for this method appears under that name.
        /// </summary>
        public LicensingAdminStatus RemoveLicLasActivation(string address, string uniqueId, string pem, string certHash, PSCredential credential)
        {
            using (new ProfileTracer(GetType() + ".GetLasInventory"))
            {
                var wslStatus = WSL.WSLClient.removeLicLasActivation(address, uniqueId, pem, certHash, credential?.UserName, credential?.Password);
                if (wslStatus != WSL.STATUS.OK)
                {
                    LocalTrace.Instance.TraceMsg("  Error: {0}", wslStatus);
                }
                return GetReturnFromWSLStatus(wslStatus);
            }
        }

        /// <summary>
        /// Asks the server to import the license file named by fileName, with overwrite passed last
        /// on every overload. The name is sent unchanged. Problems with the file come back as
        /// statuses such as FILE_NOT_FOUND, EMPTY_LICENSE_FILE or FILE_ALREADY_EXISTS and are
        /// mapped below.
        /// </summary>
        public LicensingAdminStatus ImportLicenseFile(string wslAddress, string fileName, bool overwrite, string certHash, string userName, SecureString password)
        {
            using ( new ProfileTracer(GetType() + ".ImportLicenseFile") )
            {
                WSL.STATUS wslStatus = WSL.STATUS.OK; 
                if( null == certHash )
                {
                    if (null == userName && null == password)
                    {
                        wslStatus = WSL.WSLClient.importLicense(wslAddress, fileName, overwrite);
                    }
                    else
                    {
                        wslStatus = WSL.WSLClient.importLicense(wslAddress, fileName, userName, password, overwrite);
                    }
                }
                else
                {
                    if (null == userName && null == password)
                    {
                        wslStatus = WSL.WSLClient.importLicense(wslAddress, fileName, certHash, overwrite);
                    }
                    else
                    {
                        wslStatus = WSL.WSLClient.importLicense(wslAddress, fileName, certHash, userName, password, overwrite);
                    }
                }
                if( wslStatus != WSL.STATUS.OK)
                {
                    LocalTrace.Instance.TraceMsg("  Error: {0}", wslStatus);
                }
                return GetReturnFromWSLStatus(wslStatus);
            }
        }

        /// <summary>
        /// Lists entitlements for the given access code and wraps them in a
        /// WSLSessionEntitlementList on OK. The local list needs no initial value because every
        /// branch assigns it through its out argument before it is read.
        /// </summary>
        public LicensingAdminStatus GetEntitlements(string wslAddress, string accessCode, string certHash, string userName, SecureString password, out WSLSessionEntitlementList entitlements)
        {
            using ( new ProfileTracer(GetType() + ".GetEntitlements") )
            {
                WSL.SessionEntitlementList wslSessionEntitlementList;
                WSL.STATUS wslStatus = WSL.STATUS.OK; 
                if (null == certHash)
                {
                    if (null == userName && null == password)
                    {
                        wslStatus = WSL.WSLClient.listEntitlements(wslAddress, accessCode, out wslSessionEntitlementList);
                    }
                    else
                    {
                        wslStatus = WSL.WSLClient.listEntitlements(wslAddress, accessCode, out wslSessionEntitlementList, userName, password);
                    }
                }
                else
                {
                    if (null == userName && null == password)
                    {
                        wslStatus = WSL.WSLClient.listEntitlements(wslAddress, accessCode, out wslSessionEntitlementList, certHash);
                    }
                    else
                    {
                        wslStatus = WSL.WSLClient.listEntitlements(wslAddress, accessCode, out wslSessionEntitlementList, certHash, userName, password);
                    }
                }
                if (wslStatus == WSL.STATUS.OK)
                {
                    entitlements = new WSLSessionEntitlementList(wslSessionEntitlementList);
                }
                else
                {
                    // Assigned only here and in the OK branch, so entitlements is set on every
                    // path.
                    entitlements = null;
                    LocalTrace.Instance.TraceMsg("  Error: {0}", wslStatus);
                }
                return GetReturnFromWSLStatus(wslStatus);
            }

        }

        /// <summary>
        /// Asks the server to allocate count units of one entitlement to a session. count is not
        /// checked here; an out-of-range value comes back as INVALID_COUNT and maps to
        /// InvalidCount. A LAC_FULLY_ALLOCATED reply is reported as NoEntitlements.
        /// </summary>
        public LicensingAdminStatus NewAllocation(string wslAddress, string entitlementId, int count, string sessionId, string certHash, string userName, SecureString password)
        {
            using ( new ProfileTracer(GetType() + ".NewAllocation") )
            {
                WSL.STATUS wslStatus = WSL.STATUS.OK; 
                if (null == certHash)
                {
                    if (null == userName && null == password)
                    {
                        wslStatus = WSL.WSLClient.allocateLicense(wslAddress, entitlementId, count, sessionId);
                    }
                    else
                    {
                        wslStatus = WSL.WSLClient.allocateLicense(wslAddress, entitlementId, count, sessionId, userName, password);
                    }
                }
                else
                {
                    if (null == userName && null == password)
                    {
                        wslStatus = WSL.WSLClient.allocateLicense(wslAddress, entitlementId, count, sessionId, certHash);
                    }
                    else
                    {
                        wslStatus = WSL.WSLClient.allocateLicense(wslAddress, entitlementId, count, sessionId, certHash, userName, password);
                    }
                }
                if (wslStatus != WSL.STATUS.OK)
                {
                    LocalTrace.Instance.TraceMsg("  Error: {0}", wslStatus);
                }
                return GetReturnFromWSLStatus(wslStatus);
            }
        }


        /// <summary>
        /// Fetches historical usage for an optional date range and product set, wrapping the result
        /// on OK. Null dates are passed through in the request, so any default range is decided by
        /// the server. The tracer label here reads GetHistoricalUsageDetails.
        /// </summary>
        public LicensingAdminStatus GetHistoricalUsage(string wslAddress, DateTime? startDate, DateTime? endDate, WSL.Product[] product, string subscriptionAdvantageDate, string certHash, out WSLHistoricalUsage historicalusg)
        {
            historicalusg = null;
            using (new ProfileTracer(GetType() + ".GetHistoricalUsageDetails"))
            {
                WSL.HistoricalUsage historicalUsgData = null;
                WSL.STATUS wslStatus = WSL.STATUS.OK;

                WSL.HistoricalUsageRequest historicalReq = new WSL.HistoricalUsageRequest();
                historicalReq.StartDate = startDate;
                historicalReq.EndDate = endDate;
                historicalReq.ProductArray = product;
                historicalReq.SubscriptionAdvantageDate = subscriptionAdvantageDate;

                // This call takes no user credentials; only certHash picks the overload.
                if (certHash == null)
                {
                    wslStatus = WSL.WSLClient.getHistoricalUsage(wslAddress, historicalReq, out historicalUsgData);
                }
                else
                {
                    wslStatus = WSL.WSLClient.getHistoricalUsage(wslAddress, historicalReq, out historicalUsgData, certHash);
                }
                if (wslStatus == WSL.STATUS.OK)
                {
                    historicalusg = new WSLHistoricalUsage(historicalUsgData);
                }
                else
                {
                    LocalTrace.Instance.TraceMsg("  Error: {0}", wslStatus);
                }
                return GetReturnFromWSLStatus(wslStatus);
            }
            
        }

        /// <summary>
        /// Fetches usage details for one productEditionModel and wraps each entry in a
        /// WSLUsageDetails.
        /// </summary>
        public LicensingAdminStatus GetUsageDetails(string wslAddress, string productEditionModel, string certHash, out WSLUsageDetails[] licenseUsageDetailData)
        {
            using ( new ProfileTracer(GetType() + ".GetUsageDetails") )
            {
                WSL.UsageDetails[] wslUsageDetailData = null;
                licenseUsageDetailData = null;
                WSL.STATUS wslStatus = WSL.STATUS.OK; 
                // Get the usage details
                if( null == certHash )
                {
                    wslStatus = WSL.WSLClient.getLicenseUsageDetails(wslAddress, productEditionModel, out wslUsageDetailData);
                }
                else
                {
                    wslStatus = WSL.WSLClient.getLicenseUsageDetails(wslAddress, productEditionModel, out wslUsageDetailData, certHash);
                }
                if( wslStatus == WSL.STATUS.OK )
                {
                    int i = 0;
                    // An OK status with null data is accepted: the output stays null while the
                    // result is still Success, so callers cannot treat Success as a guarantee of a
                    // non-null array.
                    if (wslUsageDetailData != null)
                    {
                        licenseUsageDetailData = new WSLUsageDetails[wslUsageDetailData.GetLength(0)];
                        foreach (WSL.UsageDetails usageDetails in wslUsageDetailData)
                        {
                            licenseUsageDetailData[i++] = new WSLUsageDetails(usageDetails);
                        }
                    }
                }
                else
                {
                    LocalTrace.Instance.TraceMsg("  Error: {0}", wslStatus);
                }
                return GetReturnFromWSLStatus(wslStatus);
            }
        }

        // Get Localized Names

        public LicensingAdminStatus GetLicLocalizedNames(string wslAddress, string locale, string certHash, out WSLLocalizedNames wslLocalizedNames)
        {
            // Fetches localized product names for the derived locale and wraps them on OK. The
            // tracer label here reads GetLocalizedProductName.
            using (new ProfileTracer(GetType() + ".GetLocalizedProductName"))
            {
                WSL.STATUS wslStatus = WSL.STATUS.OK;
                WSL.LocalizedNames wslLocName = null;
                wslLocalizedNames = null;
                WSL.LOCALE curlocale = WSL.LOCALE.LOCALE_EN;

                // Same reduction as in GetAlerts. A null locale throws before any network call,
                // and the exception reaches the caller.
                switch (locale.PadRight(2).Substring(0, 2).ToUpper())
                {
                    case "ES":
                        curlocale = WSL.LOCALE.LOCALE_ES;
                        break;
                    case "DE":
                        curlocale = WSL.LOCALE.LOCALE_DE;
                        break;
                   case "FR":
                        curlocale = WSL.LOCALE.LOCALE_FR;
                        break;
                   case "JA":
                        curlocale = WSL.LOCALE.LOCALE_JA;
                        break;
                   case "ZH":
                        if (locale.ToUpper() == "ZH-CN")
                        {
                            curlocale = WSL.LOCALE.LOCALE_ZHCN;
                        }
                        else if (locale.ToUpper() == "ZH-TW")
                        {
                            curlocale = WSL.LOCALE.LOCALE_ZHTW;
                        }
                        break;
                    default:
                        break;
                }
                if( null == certHash )
                {
                    wslStatus = WSL.WSLClient.getLicLocalizedNames(wslAddress, out wslLocName, curlocale);
                }
                else
                {
                    wslStatus = WSL.WSLClient.getLicLocalizedNames(wslAddress, out wslLocName, certHash, curlocale);
                }
                if( wslStatus == WSL.STATUS.OK )
                {
                    wslLocalizedNames = new WSLLocalizedNames(wslLocName);
                }
                else
                {
                    LocalTrace.Instance.TraceMsg("  Error: {0}", wslStatus);
                }
                return GetReturnFromWSLStatus(wslStatus);
            }
        }

        /// <summary>
        /// Reads the current usage-sample settings and wraps them in a WSLConfigUsageSample on OK;
        /// only certHash picks the overload.
        /// </summary>
        public LicensingAdminStatus GetConfigUsageSamples(string wslAddress, string certHash, out WSLConfigUsageSample configUsage)
        {
            using (new ProfileTracer(GetType() + ".GetConfigUsageSample"))
            {
                WSL.ConfigUsageSample wslConfigUsageDetailData = null;
                configUsage = null;
                WSL.STATUS wslStatus = WSL.STATUS.OK;
                // Get the config usage
                if( null == certHash )
                {
                    wslStatus = WSL.WSLClient.getConfigUsageSample(wslAddress, out wslConfigUsageDetailData);
                }
                else
                {
                    wslStatus = WSL.WSLClient.getConfigUsageSample(wslAddress, out wslConfigUsageDetailData, certHash);
                }
                if( wslStatus == WSL.STATUS.OK )
                {
                    configUsage = new WSLConfigUsageSample(wslConfigUsageDetailData);
                }
                else
                {
                    LocalTrace.Instance.TraceMsg("  Error: {0}", wslStatus);
                }
                return GetReturnFromWSLStatus(wslStatus);
            }
        }


        /// <summary>
        /// Reads the current CEIP setting and wraps it in a WSLCEIPOption on OK. It mirrors
        /// GetConfigUsageSamples apart from the type wrapped.
        /// </summary>
        public LicensingAdminStatus GetCEIPOption(string wslAddress, string certHash, out WSLCEIPOption ceipOption)
        {
            using (new ProfileTracer(GetType() + ".GetCEIPOption"))
            {
                WSL.CEIPOption wslCeipOption = null;
                ceipOption = null;
                WSL.STATUS wslStatus = WSL.STATUS.OK;
                // Get the CEIP option
                if( null == certHash )
                {
                    wslStatus = WSL.WSLClient.getCEIPOption(wslAddress, out wslCeipOption);
                }
                else
                {
                    wslStatus = WSL.WSLClient.getCEIPOption(wslAddress, out wslCeipOption, certHash);
                }
                if( wslStatus == WSL.STATUS.OK )
                {
                    ceipOption = new WSLCEIPOption(wslCeipOption);
                }
                else
                {
                    LocalTrace.Instance.TraceMsg("  Error: {0}", wslStatus);
                }
                return GetReturnFromWSLStatus(wslStatus);
            }
        }


        /// <summary>
        /// Sends the usage-sample settings as raw integers without checking them here. Out-of-range
        /// values come back as statuses such as POLLING_INTERVAL_MORE_THAN_MAX or
        /// RETENTION_PERIOD_LESS_THAN_MIN and map to their LicensingAdminStatus counterparts.
        /// </summary>
        public LicensingAdminStatus SetConfigUsageSamples(string wslAddress, int enable, int timeInterval, int retentionPeriod, string certHash, string userName, SecureString password)
        {
            using (new ProfileTracer(GetType() + ".SetConfigUsageSamples"))
            {
                WSL.STATUS wslStatus = WSL.STATUS.OK;
                if (null == certHash)
                {
                    if (null == userName && null == password)
                    {
                        wslStatus = WSL.WSLClient.setConfigUsageSample(wslAddress, enable, timeInterval, retentionPeriod);
                    }
                    else
                    {
                        // The credential overloads put userName and password before the three
                        // settings, while the certificate overloads put certHash first.
                        wslStatus = WSL.WSLClient.setConfigUsageSample(wslAddress, userName, password, enable, timeInterval, retentionPeriod);
                    }
                }
                else
                {
                    if (null == userName && null == password)
                    {
                        wslStatus = WSL.WSLClient.setConfigUsageSample(wslAddress, certHash, enable, timeInterval, retentionPeriod);
                    }
                    else
                    {
                        wslStatus = WSL.WSLClient.setConfigUsageSample(wslAddress, certHash, userName, password, enable, timeInterval, retentionPeriod);
                    }
                }
                if (wslStatus != WSL.STATUS.OK)
                {
                    LocalTrace.Instance.TraceMsg("  Error: {0}", wslStatus);
                }
                return GetReturnFromWSLStatus(wslStatus);
            }
        }

        /// <summary>
        /// Maps an option name to a CEIP level and sends it to the server. The tracer label here
        /// reads SetConfigUsageSamples.
        /// </summary>
        public LicensingAdminStatus SetCEIPOption(string wslAddress, string ceipOption, string certHash, string userName, SecureString password)
        {
            using (new ProfileTracer(GetType() + ".SetConfigUsageSamples"))
            {
                WSL.STATUS wslStatus = WSL.STATUS.OK;
                WSL.CEIPOptionLevel ceipOptionLevel = WSL.CEIPOptionLevel.CEIP_OPTION_NONE;

                // Matching is exact and case-sensitive: NONE, UNIDENTIFIED and DIAGNOSTIC are the
                // only accepted names. "none", null or any other value returns InvalidCEIPOption
                // before any network call. SetSARenewalOption, by contrast, ignores case.
                switch (ceipOption)
                {
                    case "NONE":
                        ceipOptionLevel = WSL.CEIPOptionLevel.CEIP_OPTION_NONE;
                        break;
                    case "UNIDENTIFIED":
                        ceipOptionLevel = WSL.CEIPOptionLevel.CEIP_OPTION_ANON;
                        break;
                    case "DIAGNOSTIC":
                        ceipOptionLevel = WSL.CEIPOptionLevel.CEIP_OPTION_DIAG;
                        break;
                    default:
                        LocalTrace.Instance.TraceMsg("  Error: {0}", LicensingAdminStatus.InvalidCEIPOption);
                        return LicensingAdminStatus.InvalidCEIPOption;
                }


                if (null == certHash)
                {
                    if (null == userName && null == password)
                    {
                        wslStatus = WSL.WSLClient.setCEIPOption(wslAddress, ceipOptionLevel);
                    }
                    else
                    {
                        wslStatus = WSL.WSLClient.setCEIPOption(wslAddress, userName, password, ceipOptionLevel);
                    }
                }
                else
                {
                    if (null == userName && null == password)
                    {
                        wslStatus = WSL.WSLClient.setCEIPOption(wslAddress, certHash, ceipOptionLevel);
                    }
                    else
                    {
                        wslStatus = WSL.WSLClient.setCEIPOption(wslAddress, certHash, userName, password, ceipOptionLevel);
                    }
                }
                if (wslStatus != WSL.STATUS.OK)
                {
                    LocalTrace.Instance.TraceMsg("  Error: {0}", wslStatus);
                }
                return GetReturnFromWSLStatus(wslStatus);
            }
        }

        /// <summary>
        /// Lists available fulfillments and wraps each one-to-one in a WSLFulfillment. The tracer
        /// label here reads Get_LicFulfilments.
        /// </summary>
        public LicensingAdminStatus GetLicFulfillments(string wslAddress, string certHash, string userName, SecureString password, out WSLFulfillment[] wslFulfillments)

        {
            using ( new ProfileTracer(GetType() + ".Get_LicFulfilments") )
            {
                wslFulfillments = null;
                WSL.STATUS wslStatus = WSL.STATUS.OK;
                WSL.Fulfillment[] wslLicFulfillments;

                if (null == certHash)
                {
                    if (null == userName && null == password)
                    {
                        wslStatus = WSL.WSLClient.getLicFulfilments(wslAddress, out wslLicFulfillments);
                    }
                    else
                    {
                        wslStatus = WSL.WSLClient.getLicFulfilments(wslAddress, out wslLicFulfillments, userName, password);
                    }
                }
                else
                {
                    if (null == userName && null == password)
                    {
                        wslStatus = WSL.WSLClient.getLicFulfilments(wslAddress, out wslLicFulfillments, certHash);
                    }
                    else
                    {
                        wslStatus = WSL.WSLClient.getLicFulfilments(wslAddress, out wslLicFulfillments, certHash, userName, password);
                    }
                }
                if (wslStatus == WSL.STATUS.OK)
                {
                    int i = 0;
                    // The array matches the client array's length. A NO_FULFILLMENTS status skips
                    // this branch entirely and is reported as NoSARenewals.
                    wslFulfillments = new WSLFulfillment[wslLicFulfillments.GetLength(0)];
                    foreach (WSL.Fulfillment fulfillment in wslLicFulfillments)
                    {
                        wslFulfillments[i++] = new WSLFulfillment(fulfillment);
                    }
                }
                else
                {
                    wslFulfillments = null;
                    LocalTrace.Instance.TraceMsg("  Error: {0}", wslStatus);
                }
                return GetReturnFromWSLStatus(wslStatus);
            }
        }

        /// <summary>
        /// Asks the server to install the single fulfillment identified by fulfillmentId, using one
        /// of the usual four overloads. The tracer label here reads InstallLicRenewals.
        /// </summary>
        public LicensingAdminStatus InstallFulfillment(string wslAddress, string fulfillmentId, string certHash, string userName, SecureString password)
        {
            using ( new ProfileTracer(GetType() + ".InstallLicRenewals") )
            {
                WSL.STATUS wslStatus = WSL.STATUS.OK;
                if (null == certHash)
                {
                    if (null == userName && null == password)
                    {
                        wslStatus = WSL.WSLClient.installFulfillments(wslAddress, fulfillmentId);
                    }
                    else
                    {
                        wslStatus = WSL.WSLClient.installFulfillments(wslAddress, fulfillmentId, userName, password);
                    }
                }
                else
                {
                    if (null == userName && null == password)
                    {
                        wslStatus = WSL.WSLClient.installFulfillments(wslAddress, fulfillmentId, certHash);
                    }
                    else
                    {
                        wslStatus = WSL.WSLClient.installFulfillments(wslAddress, fulfillmentId, certHash, userName, password);
                    }
                }
                if (wslStatus != WSL.STATUS.OK)
                {
                    LocalTrace.Instance.TraceMsg("  Error: {0}", wslStatus);
                }
                return GetReturnFromWSLStatus(wslStatus);
            }
        }

        /// <summary>
        /// Turns a renewal option name into a WSL.SARenewalOptionLevel and sends it.
        /// </summary>
        public LicensingAdminStatus SetSARenewalOption(string wslAddress, string option, string certHash, string userName, SecureString password)
        {
            using (new ProfileTracer(GetType() + ".SetSARenewalOption"))
            {
                WSL.STATUS wslStatus = WSL.STATUS.OK;
                WSL.SARenewalOptionLevel saRenewalOption = WSL.SARenewalOptionLevel.SARENEWAL_OPTION_NOTIFY;

                // String.Compare with ignoreCase true makes "install", "INSTALL" and "Install"
                // equivalent. A null option compares as unequal to all three, falls through to the
                // else branch and returns InvalidSARenewalOption without a network call.
                if (String.Compare("Install", option, true) == 0)
                {
                    saRenewalOption = WSL.SARenewalOptionLevel.SARENEWAL_OPTION_INSTALL;
                }
                else if (String.Compare("Notify", option, true) == 0)
                {
                    saRenewalOption = WSL.SARenewalOptionLevel.SARENEWAL_OPTION_NOTIFY;
                }
                else if (String.Compare("Manual", option, true) == 0)
                {
                    saRenewalOption = WSL.SARenewalOptionLevel.SARENEWAL_OPTION_MANUAL;
                }
                else
                {
                    LocalTrace.Instance.TraceMsg("  Error: {0}", LicensingAdminStatus.InvalidSARenewalOption);
                    return LicensingAdminStatus.InvalidSARenewalOption;
                }

                if (null == certHash)
                {
                    if (null == userName && null == password)
                    {
                        wslStatus = WSL.WSLClient.setSARenewalOption(wslAddress, saRenewalOption);
                    }
                    else
                    {
                        wslStatus = WSL.WSLClient.setSARenewalOption(wslAddress, userName, password, saRenewalOption);
                    }
                }
                else
                {
                    if (null == userName && null == password)
                    {
                        wslStatus = WSL.WSLClient.setSARenewalOption(wslAddress, certHash, saRenewalOption);
                    }
                    else
                    {
                        wslStatus = WSL.WSLClient.setSARenewalOption(wslAddress, certHash, userName, password, saRenewalOption);
                    }
                }
                if (wslStatus != WSL.STATUS.OK)
                {
                    LocalTrace.Instance.TraceMsg("  Error: {0}", wslStatus);
                }
                return GetReturnFromWSLStatus(wslStatus);
            }
        }

        /// <summary>
        /// Reads the current renewal option and wraps it in a WSLSARenewalOption on OK; only
        /// certHash picks the overload.
        /// </summary>
        public LicensingAdminStatus GetSARenewalOption(string wslAddress, string certHash, out WSLSARenewalOption renewalOption)
        {
            using (new ProfileTracer(GetType() + ".GetSARenewalOption"))
            {
                WSL.SARenewalOption wslRenewalOption = null;
                renewalOption = null;
                WSL.STATUS wslStatus = WSL.STATUS.OK;

                if (null == certHash)
                {
                    wslStatus = WSL.WSLClient.getSARenewalOption(wslAddress, out wslRenewalOption);
                }
                else
                {
                    wslStatus = WSL.WSLClient.getSARenewalOption(wslAddress, out wslRenewalOption, certHash);
                }
                if (wslStatus == WSL.STATUS.OK)
                {
                    renewalOption = new WSLSARenewalOption(wslRenewalOption);
                }
                else
                {
                    LocalTrace.Instance.TraceMsg("  Error: {0}", wslStatus);
                }
                return GetReturnFromWSLStatus(wslStatus);
            }
        }

        /// <summary>
        /// Translates a client status into this module's status. Every method above ends through
        /// it, apart from the early validation returns and the exception catches. NO_ENTITLEMENTS
        /// and LAC_FULLY_ALLOCATED both become NoEntitlements, NO_FULFILLMENTS becomes
        /// NoSARenewals, and CONNECTION_FAILED gives the same CommunicationError as the exception
        /// paths. A status not listed, including one added to the client later, becomes
        /// UnknownError.
        /// </summary>
        public LicensingAdminStatus GetReturnFromWSLStatus(WSL.STATUS status)
        {
            switch (status)
            {
                case WSL.STATUS.OK: return LicensingAdminStatus.Success;
                case WSL.STATUS.LICENSE_SERVER_DOWN: return LicensingAdminStatus.ObrotroLicensingVendorOrServiceDown;
                case WSL.STATUS.LICENSE_SERVER_BUSY: return LicensingAdminStatus.ObrotroLicensingVendorIsBusy;
                case WSL.STATUS.CONNECTION_FAILED: return LicensingAdminStatus.CommunicationError;
                case WSL.STATUS.LS_VERSION_INCOMPATIBLE: return LicensingAdminStatus.LSVersionIncompatible;
                case WSL.STATUS.AUTHORIZATION_FAILED: return LicensingAdminStatus.AuthorizationFailed;
                case WSL.STATUS.LAC_NOT_FOUND: return LicensingAdminStatus.LACNotFound;
                case WSL.STATUS.LAC_NOT_SUPPORTED: return LicensingAdminStatus.LACNotSupported;
                case WSL.STATUS.WEBKEY_NOT_SUPPORTED: return LicensingAdminStatus.WebkeyNotSupported;
                case WSL.STATUS.USER_NOT_AUTHORIZED: return LicensingAdminStatus.UserNotAuthorized;
                case WSL.STATUS.USER_NOT_FOUND: return LicensingAdminStatus.UserNotFound;
                case WSL.STATUS.USER_EXIST: return LicensingAdminStatus.UserExists;
                case WSL.STATUS.FILE_ALREADY_EXISTS: return LicensingAdminStatus.FileAlreadyExists;
                case WSL.STATUS.NO_WRITE_ACCESS: return LicensingAdminStatus.NoWriteAccess;
                case WSL.STATUS.LICENSE_WRITE_FAILED: return LicensingAdminStatus.LicenseWriteFailed;
                
                case WSL.STATUS.FILE_NOT_FOUND: return LicensingAdminStatus.FileNotFound;
                case WSL.STATUS.INVALID_LICENSE_FILE: return LicensingAdminStatus.InvalidLicenseFile;
                case WSL.STATUS.SESSION_EXPIRED: return LicensingAdminStatus.SessionExpired;
                case WSL.STATUS.INVALID_SESSION: return LicensingAdminStatus.InvalidSession;
                case WSL.STATUS.OBROTRO_CONNECTION_FAILED: return LicensingAdminStatus.ObrotroConnectionFailed;
                case WSL.STATUS.INVALID_CERTIFICATE: return LicensingAdminStatus.InvalidCertificate;
                case WSL.STATUS.CERTIFICATE_VERIFICATION_FAILED: return LicensingAdminStatus.CertificateVerificationFailed;
                case WSL.STATUS.NO_ENTITLEMENTS: 
                case WSL.STATUS.LAC_FULLY_ALLOCATED: return LicensingAdminStatus.NoEntitlements ;
                case WSL.STATUS.NO_INVENTORY: return LicensingAdminStatus.NoInventory;
                case WSL.STATUS.INVALID_COUNT: return LicensingAdminStatus.InvalidCount;
                case WSL.STATUS.INVALID_SADATE_FORMAT: return LicensingAdminStatus.InvalidSADateFormat;

                case WSL.STATUS.EMPTY_LICENSE_FILE: return LicensingAdminStatus.EmptyLicenseFile;
                case WSL.STATUS.INVALID_LICENSE_FILE_EXTENSION: return LicensingAdminStatus.InvalidLicenseFileExtension;
                case WSL.STATUS.INVALID_LICENSE_FILE_HEADER: return LicensingAdminStatus.InvalidLicenseFileHeader;
                case WSL.STATUS.POLLING_INTERVAL_MORE_THAN_MAX: return LicensingAdminStatus.PollingIntervalMoreThanMaxValue;
                case WSL.STATUS.POLLING_INTERVAL_LESS_THAN_MIN: return LicensingAdminStatus.PollingIntervalLessThanMinValue;
                case WSL.STATUS.RETENTION_PERIOD_LESS_THAN_MIN: return LicensingAdminStatus.RetentionPeriodLessThanMinValue;
                case WSL.STATUS.CAN_NOT_IMPORT_START_UP_LIC: return LicensingAdminStatus.CanNotImportStartUpLic;
                case WSL.STATUS.INVALID_CEIP_OPTION: return LicensingAdminStatus.InvalidCEIPOption;
                case WSL.STATUS.NO_FULFILLMENTS: return LicensingAdminStatus.NoSARenewals;
                case WSL.STATUS.NO_RENEWAL_LICENSE_FOUND: return LicensingAdminStatus.NoRenewalLicenseFound;
                case WSL.STATUS.ACTIVE_DIRECTORY_ACCOUNT_RESOLUTION_FAILED: return LicensingAdminStatus.ActiveDirectoryAccountResolutionFailed;
                case WSL.STATUS.LAS_NOT_ONBOARDED: return LicensingAdminStatus.LasNotOnboarded;
                case WSL.STATUS.CLOUD_NOT_REGISTERED: return LicensingAdminStatus.CloudNotRegistered;
                case WSL.STATUS.ACTIVATION_NOT_FOUND: return LicensingAdminStatus.ActivationNotFound;
                case WSL.STATUS.INTERNET_NOT_CONNECTED: return LicensingAdminStatus.InternetNotConnected;
                
                default: return LicensingAdminStatus.UnknownError;
            }
        }

        /// <summary>
        /// Reduces a locale string to a WSL.LOCALE. Any string starting with ZH is matched in full,
        /// so only zh-cn and zh-tw in any case select Chinese. Other strings are matched on their
        /// first two characters after padding, for example "de-AT" gives DE and "x" gives English.
        /// A null locale throws NullReferenceException.
        /// </summary>
        private static WSL.LOCALE GetLocale(string locale)
        {
            switch (locale.ToUpper().StartsWith("ZH") ? locale.ToUpper() : locale.PadRight(2).Substring(0, 2).ToUpper())
            {
                case "ES":
                    return WSL.LOCALE.LOCALE_ES;
                case "DE":
                    return WSL.LOCALE.LOCALE_DE;
                case "FR":
                    return WSL.LOCALE.LOCALE_FR;
                case "JA":
                    return WSL.LOCALE.LOCALE_JA;
                case "ZH-CN":
                    return WSL.LOCALE.LOCALE_ZHCN;
                case "ZH-TW":
                    return WSL.LOCALE.LOCALE_ZHTW;
                default:
                    return WSL.LOCALE.LOCALE_EN;
            }
        }
    }
}
