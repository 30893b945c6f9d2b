using System;
using System.Collections.Generic;
using System.Security.Authentication;
using System.Security.Cryptography.X509Certificates;
using System.Security;

namespace WSL.SDK.Client
{
	/// <summary>
	/// Wrapper class for WSL SDK client
	/// </summary>
	public static class WSLClient
	{
        #region Utils
        /// <summary>
        /// This function gets the resolved address of the WSL server.
        /// </summary>
        /// <param name="lsAddress">The LS address. This is user's input.</param>
        /// <param name="port">The port. This is user's input.</param>
        /// <param name="type">The address type. This is user's input.</param>
        /// <param name="addressOut">The address for WSL server.</param>
        /// <returns></returns>
        static public STATUS getAddress(
            string lsAddress, 
            int port, 
            AddressType type, 
            out string addressOut)
        {
            addressOut = "";
            // A static call: no WSLSDKClientLogic instance, thumbprint or credentials are
            // involved. lsAddress, port and type reach GetAddress unchanged, and the result comes
            // back only through addressOut and the STATUS.
            return WSLSDKClientLogic.GetAddress(lsAddress, port, type, out addressOut);
        }

        /// <summary>
		/// This function gets X509 Certificate from WSL server
		/// </summary>
		/// <param name="wslAddress">The address of WSL server</param>
		/// <param name="cert">Returned certificate</param>
		/// <returns>A WSL SDK STATUS enum value</returns>
		static public STATUS getCertificate(string wslAddress, out X509Certificate2 cert)
		{
            // Uses the static path and takes no expected thumbprint, unlike the instance-based
            // calls in the rest of the class.
            return WSLSDKClientLogic.GetCertificate(wslAddress, out cert);
		}

        /// <summary>
        /// This function gets the server info.
        /// </summary>
        /// <param name="wslAddress">The WSL Address.</param>
        /// <param name="serverInfo">The server information</param>
        /// <returns></returns>
        static public STATUS getServerInfo(
			string wslAddress,
			out ServerInfo serverInfo)
        {
			// Like getCertificate, this goes through a static call with no thumbprint or
			// credentials. getEffectivePermission also fills a ServerInfo, but through a client
			// built with them.
			return WSLSDKClientLogic.GetServerInfo(wslAddress, out serverInfo);
        }

        /// <summary>
        /// This function gets the service added capability for WSL server.
        /// </summary>
        /// <param name="wslAddress"></param>
        /// <param name="capabilitylist"></param>
        /// <returns></returns>
        static public STATUS getServiceAddedCapability(
            string wslAddress, 
            out List<String> capabilitylist)
        {
            // Static as well. capabilitylist is produced entirely by GetServiceAddedCapability,
            // and this wrapper neither creates nor changes it.
            return WSLSDKClientLogic.GetServiceAddedCapability(wslAddress, out capabilitylist);
        }
        #endregion

        #region Role
        /// <summary>
		/// This function gets effective permission
		/// </summary>
		/// <param name="wslAddress">The address of WSL server</param>
		/// <param name="serverInfo">Returned server information.</param>
		/// <returns>A WSL SDK STATUS Enum value</returns>
		static public STATUS getEffectivePermission(
            string wslAddress,
            out ServerInfo serverInfo)
        {
            byte[] thumbprint = null;
            // The typed local is what selects the byte[] overload. A bare null literal would fit
            // both the byte[] and the string thumbprint overloads, which have the same shape, and
            // would fail to compile as ambiguous. Per the thumbprint docs, null means no
            // certificate is pinned.
            return getEffectivePermission(wslAddress, thumbprint, out serverInfo);
        }

        /// <summary>
        /// This function gets effective permission
        /// </summary>
        /// <param name="wslAddress">The address of WSL server</param>
        /// <param name="serverInfo">Returned server information.</param>
        /// ///<param name="userName">User name for WSL server</param>
        /// <param name="password">Password for WSL server. It is base64 encoded string.</param>
        /// <returns>A WSL SDK STATUS Enum value</returns>
        static public STATUS getEffectivePermission(
            string wslAddress,
            out ServerInfo serverInfo,
            string userName,
            SecureString password)
        {
            byte[] thumbprint = null;
            // The typed null again keeps this call off the string-thumbprint overload with the
            // same shape. In these two overloads the out argument comes before the credentials; in
            // the thumbprint overloads it follows the thumbprint.
            return getEffectivePermission(wslAddress, thumbprint, out serverInfo, userName, password);
        }


        /// <summary>
        /// This function gets effective permission
        /// </summary>
        /// <param name="wslAddress">The address of WSL server</param>
        /// <param name="thumbprint">The expected certificate thumbprint of WSL server. It can be null if not pinning cert.</param>\
		/// <param name="serverInfo">Returned server information.</param>
        /// <returns>A WSL SDK STATUS Enum value</returns>
        static public STATUS getEffectivePermission(
            string wslAddress, 
            byte[] thumbprint, 
            out ServerInfo serverInfo)
        {
            // Every byte[] overload in this class funnels through this conversion, including the
            // null locals set by the shorter overloads. How a null or odd-length byte thumbprint
            // ends up as a string is decided by Utility.byteArrayToString.
            String thumbprintStr = Utility.byteArrayToString(thumbprint);
            // thumbprintStr is typed string, so this resolves to the three-argument string
            // overload instead of recursing into this one.
            return getEffectivePermission(wslAddress, thumbprintStr, out serverInfo);
        }

		/// <summary>
        /// This function gets effective permission
        /// </summary>
        /// <param name="wslAddress">The address of WSL server</param>
        /// <param name="thumbprint">The expected certificate thumbprint of WSL server. It can be null if not pinning cert.</param>
        /// <param name="serverInfo">Returned server information.</param>
        /// ///<param name="userName">User name for WSL server</param>
        /// <param name="password">Password for WSL server. It is base64 encoded string.</param>
        /// <returns>A WSL SDK STATUS Enum value</returns>
        static public STATUS getEffectivePermission(
            string wslAddress,
            byte[] thumbprint, 
            out ServerInfo serverInfo,
            string userName, 
            SecureString password)
        {
            String thumbprintStr = Utility.byteArrayToString(thumbprint);
            // This joins the string overload that builds the client. userName and password are
            // forwarded untouched.
            return getEffectivePermission(wslAddress, thumbprintStr, out serverInfo, userName, password);
        }

        /// <summary>
        /// This function gets effective permission
        /// </summary>
        /// <param name="wslAddress">The address of WSL server</param>
        /// <param name="thumbprint">The expected certificate thumbprint of WSL server. It can be null if not pinning cert.</param>
		/// <param name="serverInfo">Returned server information.</param>
        /// <returns>A WSL SDK STATUS Enum value</returns>
        static public STATUS getEffectivePermission(
            string wslAddress, 
            string thumbprint,
            out ServerInfo serverInfo)
        {
            // An empty user name with a null password is what every credential-free overload in
            // this class sends, except the alerts path. What that pair means is settled inside
            // WSLSDKClientLogic.
            return getEffectivePermission(wslAddress, thumbprint, out serverInfo, String.Empty, null);
        }


        /// <summary>
        /// This function gets effective permission
        /// </summary>
        /// <param name="wslAddress">The address of WSL server</param>
        /// <param name="thumbprint">The expected certificate thumbprint of WSL server. It can be null if not pinning cert.</param>
        /// <param name="serverInfo">Returned server information.</param>
        /// ///<param name="userName">User name for WSL server</param>
        /// <param name="password">Password for WSL server. It is base64 encoded string.</param>
        /// <returns>A WSL SDK STATUS Enum value</returns>
        static public STATUS getEffectivePermission(
            string wslAddress, 
            string thumbprint, 
            out ServerInfo serverInfo, 
            string userName, 
            SecureString password)
        {
            // A new WSLSDKClientLogic is built on every call, and this static class keeps no
            // fields. Nothing carries over between calls, so address, thumbprint and credentials
            // must be supplied each time.
            WSLSDKClientLogic client = new WSLSDKClientLogic(wslAddress, thumbprint, userName, password);
            // serverInfo is assigned only by GetAuthUserPrivilege. This wrapper neither
            // initializes nor inspects it.
            return client.GetAuthUserPrivilege(out serverInfo);
		}

		#endregion

		#region User management
        /// <summary>
        /// This function gets all users from WSL server
        /// </summary>
        /// <param name="wslAddress">The address of WSL server</param>
        /// <param name="users">Returned an array of users. WARNING: According to the SDK's design, the SDK will not allocate the memory of users. Instead, the SDK user shall free the memory of users. If there is any memory allocated in User's fileds, the SDK user shall also free the memory allocated in User's pointer fields</param>
        /// ///<param name="userName">User name for WSL server</param>
        /// <param name="password">Password for WSL server. It is base64 encoded string.</param>
        /// <returns>A WSL SDK STATUS Enum value</returns>
        static public STATUS getUsers(string wslAddress, out User[] users)
		{
            users = null;
            byte[] thumbprint = null;
            // getUsers also has byte[] and string thumbprint overloads of identical shape, so a
            // literal null in this slot would not compile.
            return getUsers(wslAddress, thumbprint, out users);
		}

        /// <summary>
        /// This function gets all users from WSL server
        /// </summary>
        /// <param name="wslAddress">The address of WSL server</param>
        /// <param name="users">Returned an array of users. WARNING: According to the SDK's design, the SDK will not allocate the memory of users. Instead, the SDK user shall free the memory of users. If there is any memory allocated in User's fileds, the SDK user shall also free the memory allocated in User's pointer fields</param>
        /// ///<param name="userName">User name for WSL server</param>
        /// <param name="password">Password for WSL server. It is base64 encoded string.</param>
        /// <returns>A WSL SDK STATUS Enum value</returns>
        static public STATUS getUsers(string wslAddress, out User[] users, string userName, SecureString password)
        {
            users = null;
            byte[] thumbprint = null;
            // Resolves to the five-argument byte[] overload, which converts the thumbprint and
            // forwards to the string overload at the end of the chain.
            return getUsers(wslAddress, thumbprint, out users, userName, password);
        }

		/// <summary>
        /// This function gets all users from WSL server
        /// </summary>
        /// <param name="wslAddress">The address of WSL server</param>
		/// <param name="thumbprint">The expected certificate thumbprint of WSL server. It can be null if not pinning cert.</param>
        /// <param name="users">Returned an array of users. WARNING: According to the SDK's design, the SDK will not allocate the memory of users. Instead, the SDK user shall free the memory of users. If there is any memory allocated in User's fileds, the SDK user shall also free the memory allocated in User's pointer fields</param>
        /// <returns>A WSL SDK STATUS Enum value</returns>
        static public STATUS getUsers(string wslAddress, byte[] thumbprint, out User[] users)
		{
            String thumbprintStr = Utility.byteArrayToString(thumbprint);
            // The string overload reached here adds the credential-free pair before building the
            // client.
            return getUsers(wslAddress, thumbprintStr, out users);
		}

        /// <summary>
        /// This function gets all users from WSL server
        /// </summary>
        /// <param name="wslAddress">The address of WSL server</param>
        /// <param name="thumbprint">The expected certificate thumbprint of WSL server. It can be null if not pinning cert.</param>
        /// <param name="users">Returned an array of users. WARNING: According to the SDK's design, the SDK will not allocate the memory of users. Instead, the SDK user shall free the memory of users. If there is any memory allocated in User's fileds, the SDK user shall also free the memory allocated in User's pointer fields</param>
        /// ///<param name="userName">User name for WSL server</param>
        /// <param name="password">Password for WSL server. It is base64 encoded string.</param>
        /// <returns>A WSL SDK STATUS Enum value</returns>
        static public STATUS getUsers(
            string wslAddress,
            byte[] thumbprint, 
            out User[] users,
			string userName,
            SecureString password)
        {
            String thumbprintStr = Utility.byteArrayToString(thumbprint);
            // The converted string keeps the caller's userName and password, so this resolves to
            // the five-argument string overload.
            return getUsers(wslAddress, thumbprintStr, out users, userName, password);
		}

        /// <summary>
        /// This function gets all users from WSL server
        /// </summary>
        /// <param name="wslAddress">The address of WSL server</param>
        /// <param name="thumbprint">The expected certificate thumbprint of WSL server. It can be null if not pinning cert.</param>
        /// <param name="users">Returned an array of users. WARNING: According to the SDK's design, the SDK will not allocate the memory of users. Instead, the SDK user shall free the memory of users. If there is any memory allocated in User's fileds, the SDK user shall also free the memory allocated in User's pointer fields</param>
        /// <returns>A WSL SDK STATUS Enum value</returns>
        static public STATUS getUsers(
			string wslAddress,
			string thumbprint, 
			out User[] users)
        {
            // String.Empty and null select the five-argument string overload, the only getUsers
            // overload that constructs a client.
            return getUsers(wslAddress, thumbprint, out users, String.Empty, null);
        }

        /// <summary>
        /// This function gets all users from WSL server
        /// </summary>
        /// <param name="wslAddress">The address of WSL server</param>
        /// <param name="thumbprint">The expected certificate thumbprint of WSL server. It can be null if not pinning cert.</param>
        /// <param name="users">Returned an array of users. WARNING: According to the SDK's design, the SDK will not allocate the memory of users. Instead, the SDK user shall free the memory of users. If there is any memory allocated in User's fileds, the SDK user shall also free the memory allocated in User's pointer fields</param>
        /// ///<param name="userName">User name for WSL server</param>
        /// <param name="password">Password for WSL server. It is base64 encoded string.</param>
        /// <returns>A WSL SDK STATUS Enum value</returns>
        static public STATUS getUsers(
			string wslAddress,
			string thumbprint, 
			out User[] users,
			string userName,
            SecureString password)
        {
            WSLSDKClientLogic client = new WSLSDKClientLogic(wslAddress, thumbprint, userName, password);
            // users is assigned only by GetUsers. This wrapper does not allocate, copy or release
            // the array.
            return client.GetUsers(out users);
		}

        /// <summary>
        /// This function adds a user to WSL server
        /// </summary>
        /// <param name="wslAddress">The address of WSL server</param>
		/// <param name="addUserName">The user</param>
        /// <param name="username">User name for WSL server</param>
        /// <param name="password">Password for WSL server. It is base64 encoded string.</param>
        /// <param name="priv">Privilege of the user to be added</param>
        /// <returns></returns>
        static public STATUS addUser(
            string wslAddress, 
            string addUserName, 
            string username, 
            SecureString password, 
            PRIVILEGE priv = PRIVILEGE.AdminReadonly)
        {
            byte[] thumbprint = null;
            // Both six-argument addUser overloads differ only in a byte[] versus string
            // thumbprint, so a null literal in that slot would be ambiguous. The typed local picks
            // the byte[] one.
            return addUser(wslAddress, addUserName, thumbprint, username, password, priv);
        }

        /// <summary>
        /// This function adds a user to WSL server
        /// </summary>
        /// <param name="wslAddress">The address of WSL server</param>
        /// <param name="addUserName">The user</param>
        /// <param name="priv">Privilege of the user to be added</param>
        /// <returns></returns>
        static public STATUS addUser(
            string wslAddress,
            string addUserName,
            PRIVILEGE priv = PRIVILEGE.AdminReadonly)
        {
            byte[] thumbprint = null;
            // The credential-free pair is added here. priv keeps the caller's value, or
            // AdminReadonly when omitted.
            return addUser(wslAddress, addUserName, thumbprint, string.Empty, null, priv);
        }

        /// <summary>
        /// This function adds a user to WSL server
        /// </summary>
        /// <param name="wslAddress">The address of WSL server</param>
        /// <param name="thumbprint">The expected certificate thumbprint of WSL server. It can be null if not pinning cert.</param>
		/// <param name="addUserName">The user</param>
        /// <param name="username">User name for WSL server</param>
        /// <param name="password">Password for WSL server. It is base64 encoded string.</param>
		/// <param name="priv">Privilege of the user to be added</param>
        /// <returns></returns>
        static public STATUS addUser(
            string wslAddress, 
            string addUserName,
            byte[] thumbprint, 
            string username,
            SecureString password, 
            PRIVILEGE priv = PRIVILEGE.AdminReadonly)
        {
            String thumbprintStr = Utility.byteArrayToString(thumbprint);
            // This forwards as a string thumbprint. priv carries through unchanged, so the default
            // chosen at the entry overload is the one that reaches the server.
            return addUser(wslAddress, addUserName, thumbprintStr, username, password, priv);
        }

        /// <summary>
        /// This function adds a user to WSL server
        /// </summary>
        /// <param name="wslAddress">The address of WSL server</param>
        /// <param name="thumbprint">The expected certificate thumbprint of WSL server. It can be null if not pinning cert.</param>
        /// <param name="addUserName">The user</param>
        /// <param name="priv">Privilege of the user to be added</param>
        /// <returns></returns>
        static public STATUS addUser(
            string wslAddress,
            string addUserName,
            byte[] thumbprint,
            PRIVILEGE priv = PRIVILEGE.AdminReadonly)
        {
            String thumbprintStr = Utility.byteArrayToString(thumbprint);
            // A byte[] thumbprint without credentials converts first and then takes the same
            // empty-user, null-password path as the other short overloads.
            return addUser(wslAddress, addUserName, thumbprintStr, string.Empty, null, priv);
        }

        /// <summary>
        /// This function adds a user to WSL server
        /// </summary>
        /// <param name="wslAddress">The address of WSL server</param>
        /// <param name="thumbprint">The expected certificate thumbprint of WSL server. It can be null if not pinning cert.</param>
		/// <param name="addUserName">The user</param>
        /// <param name="username">User name for WSL server</param>
        /// <param name="password">Password for WSL server. It is base64 encoded string.</param>
		/// <param name="priv">Privilege of the user to be added</param>
        /// <returns></returns>
        static public STATUS addUser(
            string wslAddress, 
            string addUserName,
            string thumbprint, 
            string username,
            SecureString password, 
            PRIVILEGE priv = PRIVILEGE.AdminReadonly)
        {
            // WSLSDKClientLogic takes address, thumbprint, user name and password in that order,
            // while this signature puts addUserName ahead of the thumbprint. addUserName,
            // thumbprint and username are all strings, so a mix-up between them still compiles.
            WSLSDKClientLogic client = new WSLSDKClientLogic(wslAddress, thumbprint, username, password);
            // Every addUser overload defaults priv to PRIVILEGE.AdminReadonly, so a caller that
            // omits it gets that level for the new user.
            return client.AddUser(addUserName, priv);
		}

        /// <summary>
        /// This function adds a user to WSL server
        /// </summary>
        /// <param name="wslAddress">The address of WSL server</param>
        /// <param name="thumbprint">The expected certificate thumbprint of WSL server. It can be null if not pinning cert.</param>
        /// <param name="addUserName">The user</param>
        /// <param name="priv">Privilege of the user to be added</param>
        /// <returns></returns>
        static public STATUS addUser(
            string wslAddress,
            string addUserName,
            string thumbprint,
            PRIVILEGE priv = PRIVILEGE.AdminReadonly)
        {
            // The static type of the thumbprint decides between this and the byte[] overload. A
            // string variable that holds null still lands here.
            return addUser(wslAddress, addUserName, thumbprint, string.Empty, null, priv);
        }

        /// <summary>
        /// This function modifies the username's privilege in WSL server
        /// </summary>
        /// <param name="wslAddress">The address of WSL server</param>
		/// <param name="modUserName">The user wich needs to be modified.</param>
        /// <param name="username">User name for WSL server</param>
        /// <param name="password">Password for WSL server. It is base64 encoded string.</param>
		/// <param name="priv">Privilege of the user to be added</param>
        /// <returns></returns>
        static public STATUS modifyUser(
            string wslAddress, 
            string modUserName, 
            string username, 
            SecureString password, 
            PRIVILEGE priv = PRIVILEGE.AdminReadonly)
        {
            byte[] thumbprint = null;
            // modifyUser has byte[] and string thumbprint overloads of the same shape, so the
            // typed null is needed to compile.
            return modifyUser(wslAddress, modUserName, thumbprint, username, password, priv);
        }

        /// <summary>
        /// This function modifies the username's privilege in WSL server
        /// </summary>
        /// <param name="wslAddress">The address of WSL server</param>
        /// <param name="modUserName">The user wich needs to be modified.</param>
        /// <param name="priv">Privilege of the user to be added</param>
        /// <returns></returns>
        static public STATUS modifyUser(
            string wslAddress,
            string modUserName,
            PRIVILEGE priv = PRIVILEGE.AdminReadonly)
        {
            byte[] thumbprint = null;
            // The credential-free modify path still forwards priv, whose default applies here as
            // in every other overload.
            return modifyUser(wslAddress, modUserName, thumbprint, string.Empty, null, priv);
        }

        /// <summary>
        /// This function modifies the username's privilege in WSL server
        /// </summary>
        /// <param name="wslAddress">The address of WSL server</param>
        /// <param name="thumbprint">The expected certificate thumbprint of WSL server. It can be null if not pinning cert.</param>\
		/// <param name="modUserName">The user wich needs to be modified.</param>
		/// <param name="priv">Privilege of the user to be added</param>
        /// <returns></returns>
        static public STATUS modifyUser(
            string wslAddress,
            string modUserName,
            byte[] thumbprint, 
            PRIVILEGE priv = PRIVILEGE.AdminReadonly)
        {
            String thumbprintStr = Utility.byteArrayToString(thumbprint);
            // This converts and then continues through the string overload without credentials.
            return modifyUser(wslAddress, modUserName, thumbprintStr, string.Empty, null, priv);
        }

		/// <summary>
        /// This function modifies the username's privilege in WSL server
        /// </summary>
        /// <param name="wslAddress">The address of WSL server</param>
        /// <param name="thumbprint">The expected certificate thumbprint of WSL server. It can be null if not pinning cert.</param>
		/// <param name="modUserName">The user wich needs to be modified.</param>
        /// <param name="username">User name for WSL server</param>
        /// <param name="password">Password for WSL server. It is base64 encoded string.</param>
		/// <param name="priv">Privilege of the user to be added</param>
        /// <returns></returns>
        static public STATUS modifyUser(
            string wslAddress,
            string modUserName, 
            byte[] thumbprint,
            string username, 
            SecureString password, 
            PRIVILEGE priv = PRIVILEGE.AdminReadonly)
        {
            String thumbprintStr = Utility.byteArrayToString(thumbprint);
            // This forwards to the six-argument string overload, keeping the caller's credentials
            // and priv.
            return modifyUser(wslAddress, modUserName, thumbprintStr, username, password, priv);
        }

        /// <summary>
        /// This function modifies the username's privilege in WSL server
        /// </summary>
        /// <param name="wslAddress">The address of WSL server</param>
        /// <param name="thumbprint">The expected certificate thumbprint of WSL server. It can be null if not pinning cert.</param>
		/// <param name="modUserName">The user wich needs to be modified.</param>
        /// <param name="username">User name for WSL server</param>
        /// <param name="password">Password for WSL server. It is base64 encoded string.</param>
		/// <param name="priv">Privilege of the user to be added</param>
        /// <returns></returns>
        static public STATUS modifyUser(
            string wslAddress, 
            string modUserName, 
            string thumbprint, 
            string username, 
            SecureString password, 
            PRIVILEGE priv = PRIVILEGE.AdminReadonly)
        {
            WSLSDKClientLogic client = new WSLSDKClientLogic(wslAddress, thumbprint, username, password);
            // When priv is omitted on any modifyUser overload, AdminReadonly is what reaches
            // ModifyUser. A call meant only to touch other settings still rewrites the target
            // user's privilege to that default.
            return client.ModifyUser(modUserName, priv);
		}

        /// <summary>
        /// This function modifies the username's privilege in WSL server
        /// </summary>
        /// <param name="wslAddress">The address of WSL server</param>
        /// <param name="thumbprint">The expected certificate thumbprint of WSL server. It can be null if not pinning cert.</param>
		/// <param name="modUserName">The user wich needs to be modified.</param>
		/// <param name="priv">Privilege of the user to be added</param>
        /// <returns></returns>
        static public STATUS modifyUser(
            string wslAddress,
            string modUserName,
            string thumbprint,
            PRIVILEGE priv = PRIVILEGE.AdminReadonly)
        {
            // A string thumbprint without credentials resolves to the six-argument string
            // overload, which builds the client.
            return modifyUser(wslAddress, modUserName, thumbprint, string.Empty, null, priv);
        }

        /// <summary>
        /// This function removes a user in WSL server
        /// </summary>
        /// <param name="wslAddress">The address of WSL server</param>
		/// <param name="remUserName">The user wich needs to be removed.</param>
        /// <param name="username">User name for WSL server</param>
        /// <param name="password">Password for WSL server. It is base64 encoded string.</param>
        /// <param name="isWorkgroupUser">Is Workgroup User</param>
        /// <returns></returns>
        static public STATUS removeUser(
            string wslAddress,
            string remUserName, 
            string username, 
            SecureString password,
			bool isWorkgroupUser = false)
        {
            byte[] thumbprint = null;
            // The typed null selects the byte[] removeUser overload. A literal would match the
            // string overload as well.
            return removeUser(wslAddress, remUserName, thumbprint, username, password, isWorkgroupUser);
        }

        /// <summary>
        /// This function removes a user in WSL server
        /// </summary>
        /// <param name="wslAddress">The address of WSL server</param>
        /// <param name="remUserName">The user wich needs to be removed.</param>
        /// <param name="isWorkgroupUser">Is Workgroup User</param>
        /// <returns></returns>
        static public STATUS removeUser(
            string wslAddress,
            string remUserName,
            bool isWorkgroupUser = false)
        {
            byte[] thumbprint = null;
            // A null thumbprint and the credential-free pair go in together; isWorkgroupUser is
            // forwarded as given.
            return removeUser(wslAddress, remUserName, thumbprint, string.Empty, null, isWorkgroupUser);
        }

        /// <summary>
        /// This function removes a user in WSL server
        /// </summary>
        /// <param name="wslAddress">The address of WSL server</param>
        /// <param name="thumbprint">The expected certificate thumbprint of WSL server. It can be null if not pinning cert.</param>
		/// <param name="remUserName">The user wich needs to be removed.</param>
        /// <param name="isWorkgroupUser">Is Workgroup User</param>
        /// <returns></returns>
        static public STATUS removeUser(
            string wslAddress,
            string remUserName,
            byte[] thumbprint, 
			bool isWorkgroupUser = false)
        {
            String thumbprintStr = Utility.byteArrayToString(thumbprint);
            // The converted thumbprint keeps isWorkgroupUser from the caller, which defaults to
            // false on every overload.
            return removeUser(wslAddress, remUserName, thumbprintStr, string.Empty, null, isWorkgroupUser);
        }

		/// <summary>
        /// This function removes a user in WSL server
        /// </summary>
        /// <param name="wslAddress">The address of WSL server</param>
        /// <param name="thumbprint">The expected certificate thumbprint of WSL server. It can be null if not pinning cert.</param>
        /// <param name="remUserName">The user wich needs to be removed.</param>
        /// <param name="username">User name for WSL server</param>
        /// <param name="password">Password for WSL server. It is base64 encoded string.</param>
        /// <param name="isWorkgroupUser">Is Workgroup User</param>
        /// <returns></returns>
        static public STATUS removeUser(
            string wslAddress,
            string remUserName,
            byte[] thumbprint, 
            string username,
            SecureString password, 
			bool isWorkgroupUser = false)
        {
            String thumbprintStr = Utility.byteArrayToString(thumbprint);
            // Resolves to the six-argument string overload, which constructs the client.
            return removeUser(wslAddress, remUserName, thumbprintStr, username, password, isWorkgroupUser);
        }

		/// <summary>
        /// This function removes a user in WSL server
        /// </summary>
        /// <param name="wslAddress">The address of WSL server</param>
        /// <param name="thumbprint">The expected certificate thumbprint of WSL server. It can be null if not pinning cert.</param>
        /// <param name="remUserName">The user wich needs to be removed.</param>
        /// <param name="username">User name for WSL server</param>
        /// <param name="password">Password for WSL server. It is base64 encoded string.</param>
        /// <param name="isWorkgroupUser">Is Workgroup User</param>
        /// <returns></returns>
        static public STATUS removeUser(
			string wslAddress, 
			string remUserName, 
			string thumbprint, 
			string username, 
            SecureString password, 
			bool isWorkgroupUser = false)
        {
            WSLSDKClientLogic client = new WSLSDKClientLogic(wslAddress, thumbprint, username, password);
            // isWorkgroupUser reaches RemoveUser unchanged. Every removeUser overload defaults it
            // to false, so a workgroup removal must be requested explicitly.
            return client.RemoveUser(remUserName, isWorkgroupUser);
		}

        /// <summary>
        /// This function removes a user in WSL server
        /// </summary>
        /// <param name="wslAddress">The address of WSL server</param>
        /// <param name="thumbprint">The expected certificate thumbprint of WSL server. It can be null if not pinning cert.</param>
        /// <param name="remUserName">The user wich needs to be removed.</param>
        /// <param name="isWorkgroupUser">Is Workgroup User</param>
        /// <returns></returns>
        static public STATUS removeUser(
			string wslAddress,
			string remUserName,
			string thumbprint,
			bool isWorkgroupUser = false)
        {
            // A string thumbprint without credentials resolves to the six-argument string
            // overload.
            return removeUser(wslAddress, remUserName, thumbprint, string.Empty, null, isWorkgroupUser);
        }
		#endregion

		#region Inventory management
        /// <summary>
        /// This function gets the inventories of WSL server
        /// </summary>
        /// <param name="wslAddress">The address of WSL server</param>
        /// <param name="inventories">the returned inventory list</param>
        /// <param name="thumbprint">The expected certificate thumbprint of WSL server. It can be null if not pinning cert.</param>
        /// <param name="userName">User name for WSL server</param>
        /// <param name="password">Password for WSL server. It is base64 encoded string.</param>
        /// <param name="checkSameSerialNumber">If true, includes inventories with same Serial Number. Else, returns all includeing duplciations.</param>
		/// <returns>A WSL SDK STATUS enum value</returns>
        static public STATUS getInventory(
            string wslAddress,
            out Inventory[] inventories,
            byte[] thumbprint,
            string userName, 
            SecureString password, 
            bool checkSameSerialNumber = false, 
            LOCALE locale = LOCALE.LOCALE_EN)
        {
            String thumbprintStr = Utility.byteArrayToString(thumbprint);
            // checkSameSerialNumber and locale pass through unchanged with the converted
            // thumbprint.
            return getInventory(wslAddress, out inventories, thumbprintStr, userName, password, checkSameSerialNumber, locale);
        }

        /// <summary>
        /// This function gets the inventories of WSL server
        /// </summary>
        /// <param name="wslAddress">The address of WSL server</param>
        /// <param name="inventories">the returned inventory list</param>
        /// <param name="thumbprint">The expected certificate thumbprint of WSL server. It can be null if not pinning cert.</param>
        /// <param name="checkSameSerialNumber">If true, includes inventories with same Serial Number. Else, returns all includeing duplciations.</param>
        /// <returns>A WSL SDK STATUS enum value</returns>
        static public STATUS getInventory(
            string wslAddress, 
            out Inventory[] inventories,
            byte[] thumbprint, 
            bool checkSameSerialNumber = false, 
            LOCALE locale = LOCALE.LOCALE_EN)
        {
            String thumbprintStr = Utility.byteArrayToString(thumbprint);
            // This converts and then takes the credential-free path. locale defaults to LOCALE_EN
            // on every getInventory overload.
            return getInventory(wslAddress, out inventories, thumbprintStr, string.Empty, null, checkSameSerialNumber, locale);
        }

        /// <summary>
        /// This function gets the inventories of WSL server
        /// </summary>
        /// <param name="wslAddress">The address of WSL server</param>
        /// <param name="inventories">the returned inventory list</param>
        /// <param name="thumbprint">The expected certificate thumbprint of WSL server. It can be null if not pinning cert.</param>
        /// <param name="userName">User name for WSL server</param>
        /// <param name="password">Password for WSL server. It is base64 encoded string.</param>
        /// <param name="checkSameSerialNumber">If true, includes inventories with same Serial Number. Else, returns all includeing duplciations.</param>
		/// <returns>A WSL SDK STATUS enum value</returns>
        static public STATUS getInventory(
            string wslAddress, 
            out Inventory[] inventories, 
            string thumbprint,
            string userName, 
            SecureString password, 
            bool checkSameSerialNumber = false, 
            LOCALE locale = LOCALE.LOCALE_EN)
        {
            WSLSDKClientLogic client = new WSLSDKClientLogic(wslAddress, thumbprint, userName, password);
			// GetInventoryDataList takes locale before checkSameSerialNumber, the reverse of this
			// method's parameter order. The types differ, so swapping them would not compile.
			return client.GetInventoryDataList(out inventories, locale, checkSameSerialNumber);
		}

		/// <summary>
        /// This function gets the inventories of WSL server
        /// </summary>
        /// <param name="wslAddress">The address of WSL server</param>
        /// <param name="inventories">the returned inventory list</param>
        /// <param name="thumbprint">The expected certificate thumbprint of WSL server. It can be null if not pinning cert.</param>
        /// <param name="checkSameSerialNumber">If true, includes inventories with same Serial Number. Else, returns all includeing duplciations.</param>
        /// <returns>A WSL SDK STATUS enum value</returns>
        static public STATUS getInventory(
			string wslAddress, 
			out Inventory[] inventories, 
			string thumbprint, 
			bool checkSameSerialNumber = false,
			LOCALE locale = LOCALE.LOCALE_EN)
		{
            // A call of the form getInventory(address, out list, someString, null) does not land
            // here. null cannot convert to bool, so it resolves to the user-name overload, and the
            // string is read as a user name. A string with a bool or locale after it lands here.
            return getInventory(wslAddress, out inventories, thumbprint, string.Empty, null, checkSameSerialNumber, locale);
		}

        /// <summary>
        /// This function gets the inventories of WSL server
        /// </summary>
        /// <param name="wslAddress">The address of WSL server</param>
        /// <param name="inventories">the returned inventory list</param>
        /// <param name="userName">User name for WSL server</param>
        /// <param name="password">Password for WSL server. It is base64 encoded string.</param>
        /// <param name="checkSameSerialNumber">If true, includes inventories with same Serial Number. Else, returns all includeing duplciations.</param>
        /// <returns>A WSL SDK STATUS enum value</returns>
        static public STATUS getInventory(
            string wslAddress, 
            out Inventory[] inventories, 
            string userName, 
            SecureString password, 
            bool checkSameSerialNumber = false, 
            LOCALE locale = LOCALE.LOCALE_EN)
        {
            byte[] thumbprint = null;
            // The string user-name overload has no thumbprint slot, so the typed null routes
            // through the byte[] overload, which converts it and rejoins the main chain.
            return getInventory(wslAddress, out inventories, thumbprint, userName, password, checkSameSerialNumber, locale);
        }

		/// <summary>
        /// This function gets the inventories of WSL server
        /// </summary>
        /// <param name="wslAddress">The address of WSL server</param>
        /// <param name="inventories">the returned inventory list</param>
        /// <param name="checkSameSerialNumber">If true, includes inventories with same Serial Number. Else, returns all includeing duplciations.</param>
		/// <returns>A WSL SDK STATUS enum value</returns>
        static public STATUS getInventory(
            string wslAddress, 
            out Inventory[] inventories,
            bool checkSameSerialNumber = false,
			LOCALE locale = LOCALE.LOCALE_EN)
        {
            byte[] thumbprint = null;
            // With no thumbprint and no credentials, this goes through the byte[] overload with an
            // empty user name and null password.
            return getInventory(wslAddress, out inventories, thumbprint, string.Empty, null, checkSameSerialNumber, locale);
        }

        #region LAS inventory management
        /// <summary>
		/// This function gets the inventories of WSL server via LAS connection.
		/// </summary>
		/// <param name="wslAddress">The address of WSL server</param>
		/// <param name="inventories">the returned inventory list</param>
		/// <param name="thumbprint">The expected certificate thumbprint of WSL server. It can be null if not pinning cert.</param>
		/// <param name="userName">User name for WSL server</param>
		/// <param name="password">Password for WSL server. It is base64 encoded string.</param>
		/// <returns>A WSL SDK STATUS enum value</returns>
		static public STATUS getLasInventory(
			string wslAddress,
            out List<LasInventory> inventories,
            string thumbprint,
			string userName,
			SecureString password,
			LOCALE locale)
		{
			// Only the two LAS methods turn a null thumbprint or user name into an empty string
			// before building the client. Every other path hands those values to WSLSDKClientLogic
			// exactly as received. The password is never normalized, so a null SecureString still
			// passes through.
			if (thumbprint == null)
			{
				thumbprint = string.Empty;
			}
			if (userName == null)
			{
				userName = string.Empty;
			}
            WSLSDKClientLogic client = new WSLSDKClientLogic(wslAddress, thumbprint, userName, password);
            // locale has no default on this method, unlike getInventory, and the result is a
            // List<LasInventory> rather than an array.
            return client.GetLasInventoryDataList(out inventories, locale);
		}

		/// <summary>
		/// This function releases licenses consumed by the LAS under the given cert thumbprint.
		/// </summary>
		/// <param name="wslAddress">The address of WSL server</param>
        /// <param name="uniqueId">The unique Id for the LAS server (IP or FQDN)</param>
        /// <param name="pem">(Optional) The unique Id for the LAS server in PEM format (Normally the IP address of LAS server)</param> 
		/// <param name="thumbprint">The expected certificate thumbprint of WSL server. It can be null if not pinning cert.</param>
		/// <param name="userName">User name for WSL server</param>
		/// <param name="password">Password for WSL server. It is base64 encoded string.</param>
		/// <returns>A WSL SDK STATUS enum value</returns>
		static public STATUS removeLicLasActivation(
			string wslAddress,
            string uniqueId,
            string pem,
			string thumbprint,
			string userName,
			SecureString password)
		{
			// pem is optional for the caller and is normalized to empty like the thumbprint and
			// user name below. uniqueId gets no such check and reaches RemoveLicLasActivation as
			// passed, null included.
			if (pem == null)
			{
				pem = string.Empty;
			}
			if (thumbprint == null)
			{
				thumbprint = string.Empty;
			}
			if (userName == null)
			{
				userName = string.Empty;
			}
			WSLSDKClientLogic client = new WSLSDKClientLogic(wslAddress, thumbprint, userName, password);
			// uniqueId comes first and pem second, matching this method's own order. Only pem has
			// been normalized.
			return client.RemoveLicLasActivation(uniqueId, pem);
		}
		#endregion
		#endregion

		#region Alerts
		/// <summary>
        /// This function gets alerts from WSL server
        /// </summary>
        /// <param name="wslAddress">The address of WSL server</param>
        /// <param name="request">The request parameter</param>
        /// <param name="alerts">The pointer of AlertMessages to be allocated</param>
        /// <param name="thumbprint">The expected certificate thumbprint of WSL server. It can be null if not pinning cert.</param>
        /// <returns>A WSL SDK STATUS enum value</returns>
        static public STATUS getAlerts(
            string wslAddress, 
            AlertRequest request, 
            out AlertMessages alerts, 
            string thumbprint)
        {
            // Alerts have no credential overloads. This call passes a literal null user name where
            // every other credential-free path passes String.Empty, so the client sees a different
            // no-credential pair here than anywhere else in the class.
            WSLSDKClientLogic client = new WSLSDKClientLogic(wslAddress, thumbprint, null, null);
            // alerts is produced by GetAlerts. request is forwarded without a null check.
            return client.GetAlerts(request, out alerts);
		}

		/// <summary>
        /// This function gets alerts from WSL server
        /// </summary>
        /// <param name="wslAddress">The address of WSL server</param>
        /// <param name="request">The request parameter</param>
        /// <param name="alerts">The pointer of AlertMessages to be allocated</param>
        /// <param name="bytehash">The expected certificate thumbprint of WSL server. It can be null if not pinning cert.</param>
        /// <returns>A WSL SDK STATUS enum value</returns>
        static public STATUS getAlerts(
            string wslAddress, 
            AlertRequest request, 
            out AlertMessages alerts, 
            byte[] bytehash)
        {
            // The parameter is named bytehash, but it fills the thumbprint role and is converted
            // like every other byte[] thumbprint.
            String thumbprint = Utility.byteArrayToString(bytehash);
            return getAlerts(wslAddress, request, out alerts, thumbprint);
		}

		/// <summary>
        /// This function gets alerts from WSL server
        /// </summary>
        /// <param name="wslAddress">The address of WSL server</param>
        /// <param name="request">The request parameter</param>
        /// <param name="alerts">The pointer of AlertMessages to be allocated</param>
        /// <returns>A WSL SDK STATUS enum value</returns>
        static public STATUS getAlerts(
			string wslAddress, 
			AlertRequest request, 
			out AlertMessages alerts)
        {
            byte[] thumbprint = null;
            // Without the typed local, getAlerts(address, request, out alerts, null) would match
            // both the string and byte[] overloads.
            return getAlerts(wslAddress, request, out alerts, thumbprint);
        }
        #endregion

        #region License activation
        /// <summary>
        /// This function imports a license to WSL server
        /// </summary>
        /// <param name="wslAddress">The address of WSL server</param>
        /// <param name="licenseFilePath">The license file path</param>
        /// <param name="thumbprint">The expected certificate thumbprint of WSL server. It can be null if not pinning cert.</param>
        /// <param name="userName">User name for WSL server</param>
        /// <param name="password">Password for WSL server. It is base64 encoded string.</param>
		/// <param name="overwrite">If ovewrite existing</param>
		/// <returns>A WSL SDK STATUS enum value</returns>
        static public STATUS importLicense(
            string wslAddress, 
            string licenseFilePath, 
            byte[] thumbprint, 
            string userName, 
            SecureString password, 
            bool overwrite = false)
        {
            String thumbprintStr = Utility.byteArrayToString(thumbprint);
            // This forwards to the string overload with the caller's credentials and overwrite
            // flag unchanged.
            return importLicense(wslAddress, licenseFilePath, thumbprintStr, userName, password, overwrite);
		}

		/// <summary>
        /// This function imports a license to WSL server
        /// </summary>
        /// <param name="wslAddress">The address of WSL server</param>
        /// <param name="licenseFilePath">The license file path</param>
        /// <param name="thumbprint">The expected certificate thumbprint of WSL server. It can be null if not pinning cert.</param>
        /// <param name="overwrite">If ovewrite existing</param>
        /// <returns>A WSL SDK STATUS enum value</returns>
        static public STATUS importLicense(
            string wslAddress, 
            string licenseFilePath, 
            byte[] thumbprint, 
			bool overwrite = false)
        {
            String thumbprintStr = Utility.byteArrayToString(thumbprint);
            // The converted thumbprint goes with the credential-free pair.
            return importLicense(wslAddress, licenseFilePath, thumbprintStr, string.Empty, null, overwrite);
        }

		/// <summary>
        /// This function imports a license to WSL server
        /// </summary>
        /// <param name="wslAddress">The address of WSL server</param>
        /// <param name="licenseFilePath">The license file path</param>
        /// <param name="thumbprint">The expected certificate thumbprint of WSL server. It can be null if not pinning cert.</param>
        /// <param name="userName">User name for WSL server</param>
        /// <param name="password">Password for WSL server. It is base64 encoded string.</param>
        /// <param name="overwrite">If ovewrite existing</param>
        /// <returns>A WSL SDK STATUS enum value</returns>
        static public STATUS importLicense(
			string wslAddress, 
			string licenseFilePath, 
			string thumbprint, 
			string userName, 
			SecureString password, 
			bool overwrite = false)
        {
            WSLSDKClientLogic client = new WSLSDKClientLogic(wslAddress, thumbprint, userName, password);
            // overwrite stays false unless the caller passes true on some overload.
            // licenseFilePath is forwarded as a string, and the file is not opened or checked
            // here.
            return client.ImportLicense(licenseFilePath, overwrite);
		}

		/// <summary>
        /// This function imports a license to WSL server
        /// </summary>
        /// <param name="wslAddress">The address of WSL server</param>
        /// <param name="licenseFilePath">The license file path</param>
        /// <param name="thumbprint">The expected certificate thumbprint of WSL server. It can be null if not pinning cert.</param>
        /// <param name="overwrite">If ovewrite existing</param>
        /// <returns>A WSL SDK STATUS enum value</returns>
        static public STATUS importLicense(
			string wslAddress, 
			string licenseFilePath,
			string thumbprint,
			bool overwrite = false)
        {
            // A call of the form importLicense(address, path, someString, null) lands on the
            // user-name overload, not here, because null cannot convert to bool.
            return importLicense(wslAddress, licenseFilePath, thumbprint, string.Empty, null, overwrite);
		}

		/// <summary>
        /// This function imports a license to WSL server
        /// </summary>
        /// <param name="wslAddress">The address of WSL server</param>
        /// <param name="licenseFilePath">The license file path</param>
        /// <param name="userName">User name for WSL server</param>
        /// <param name="password">Password for WSL server. It is base64 encoded string.</param>
        /// <param name="overwrite">If ovewrite existing</param>
        /// <returns>A WSL SDK STATUS enum value</returns>
        static public STATUS importLicense(
			string wslAddress, 
			string licenseFilePath, 
			string userName, 
			SecureString password, 
			bool overwrite = false)
        {
            byte[] thumbprint = null;
            // The typed null routes through the byte[] overload so the thumbprint is converted
            // like any other.
            return importLicense(wslAddress, licenseFilePath, thumbprint, userName, password, overwrite);
        }

		/// <summary>
        /// This function imports a license to WSL server
        /// </summary>
        /// <param name="wslAddress">The address of WSL server</param>
        /// <param name="licenseFilePath">The license file path</param>
        /// <param name="overwrite">If ovewrite existing</param>
        /// <returns>A WSL SDK STATUS enum value</returns>
        static public STATUS importLicense(
			string wslAddress, 
			string licenseFilePath, 
			bool overwrite = false)
        {
            byte[] thumbprint = null;
            // No thumbprint and no credentials: this goes through the byte[] overload with an
            // empty user name and null password.
            return importLicense(wslAddress, licenseFilePath, thumbprint, string.Empty, null, overwrite);
        }
        #endregion
        #region Entitlement

        /// <summary>
        /// This function lists all the licensing session information present on the WSL server.
        /// </summary>
        /// <param name="wslAddress">The address of WSL server</param>
        /// <param name="lacCode">lac code of the session entitlement</param>
        /// <param name="sessionEntitlements">The SessionEntitlemntList data structure</param>
        /// <param name="thumbPrint">The expected certificate thumbprint of WSL server. It can be null if not pinning cert.</param>
        /// <param name="userName">User name for WSL server</param>
        /// <param name="password">Password for WSL server. It is base64 encoded string.</param>
        /// <returns>A WSL SDK STATUS enum value</returns>
        static public STATUS listEntitlements(
            string wslAddress,
            string lacCode,
            out SessionEntitlementList sessionEntitlements,
            byte[] thumbPrint,
            string userName,
            SecureString password)
        {
            String thumbPrintStr = Utility.byteArrayToString(thumbPrint);
            // This forwards to the six-argument string overload. lacCode passes through unchanged.
            return listEntitlements(wslAddress, lacCode, out sessionEntitlements, thumbPrintStr, userName, password);
        }

        /// <summary>
        /// This function lists all the licensing session information present on the WSL server.
        /// </summary>
        /// <param name="wslAddress">The address of WSL server</param>
        /// <param name="lacCode">lac code of the session entitlement</param>
        /// <param name="sessionEntitlements">The SessionEntitlemntList data structure</param>
        /// <param name="thumbPrint">The expected certificate thumbprint of WSL server. It can be null if not pinning cert.</param>
        /// <returns>A WSL SDK STATUS enum value</returns>
        static public STATUS listEntitlements(
            string wslAddress,
            string lacCode,
            out SessionEntitlementList sessionEntitlements,
            byte[] thumbPrint)
        {
            String thumbPrintStr = Utility.byteArrayToString(thumbPrint);
            // The converted thumbprint goes with the credential-free pair.
            return listEntitlements(wslAddress, lacCode, out sessionEntitlements, thumbPrintStr, string.Empty, null);
        }

        /// <summary>
        /// This function lists all the licensing session information present on the WSL server.
        /// </summary>
        /// <param name="wslAddress">The address of WSL server</param>
        /// <param name="lacCode">lac code of the session entitlement</param>
        /// <param name="sessionEntitlements">The SessionEntitlemntList data structure</param>
        /// <param name="userName">User name for WSL server</param>
        /// <param name="password">Password for WSL server. It is base64 encoded string.</param>
        /// <param name="thumbPrint">The expected certificate thumbprint of WSL server. It can be null if not pinning cert.</param>
        /// <returns>A WSL SDK STATUS enum value</returns>
        static public STATUS listEntitlements(
            string wslAddress,
            string lacCode,
            out SessionEntitlementList sessionEntitlements,
            string thumbPrint,
            string userName,
            SecureString password)
        {
            WSLSDKClientLogic client = new WSLSDKClientLogic(wslAddress, thumbPrint, userName, password);
            // lacCode reaches ListEntitlements as given, null included. sessionEntitlements is
            // assigned only there.
            return client.ListEntitlements(lacCode, out sessionEntitlements);
        }

        /// <summary>
        /// This function lists all the licensing session information present on the WSL server.
        /// </summary>
        /// <param name="wslAddress">The address of WSL server</param>
        /// <param name="lacCode">lac code of the session entitlement</param>
        /// <param name="sessionEntitlements">The SessionEntitlemntList data structure</param>
        /// <param name="thumbPrint">The expected certificate thumbprint of WSL server. It can be null if not pinning cert.</param>
        /// <returns>A WSL SDK STATUS enum value</returns>
        static public STATUS listEntitlements(
            string wslAddress,
            string lacCode,
            out SessionEntitlementList sessionEntitlements,
            string thumbPrint)
        {
            // A string thumbprint without credentials resolves to the six-argument string
            // overload.
            return listEntitlements(wslAddress, lacCode, out sessionEntitlements, thumbPrint, string.Empty, null);
        }

        /// <summary>
        /// This function lists all the licensing session information present on the WSL server.
        /// </summary>
        /// <param name="wslAddress">The address of WSL server</param>
        /// <param name="lacCode">lac code of the session entitlement</param>
        /// <param name="sessionEntitlements">The SessionEntitlemntList data structure</param>
        /// <param name="userName">User name for WSL server</param>
        /// <param name="password">Password for WSL server. It is base64 encoded string.</param>
        /// <returns>A WSL SDK STATUS enum value</returns>
        static public STATUS listEntitlements(
            string wslAddress,
            string lacCode,
            out SessionEntitlementList sessionEntitlements,
            string userName,
            SecureString password)
        {
            byte[] thumbprint = null;
            // The typed null selects the byte[] overload, since a string-thumbprint overload of
            // the same shape exists.
            return listEntitlements(wslAddress, lacCode, out sessionEntitlements, thumbprint, userName, password);
        }

        /// <summary>
		/// This function lists all the licensing session information present on the WSL server.
		/// </summary>
        /// <param name="wslAddress">The address of WSL server</param>
        /// <param name="lacCode">lac code of the session entitlement</param>
        /// <param name="sessionEntitlements">The SessionEntitlemntList data structure</param>
		/// <returns>A WSL SDK STATUS enum value</returns>
		static public STATUS listEntitlements(
            string wslAddress,
            string lacCode,
            out SessionEntitlementList sessionEntitlements)
        {
            byte[] thumbprint = null;
            // Neither a thumbprint nor credentials: this goes through the byte[] overload.
            return listEntitlements(wslAddress, lacCode, out sessionEntitlements, thumbprint, String.Empty, null);
        }

        /// <summary>
        /// This function allocates the desired number of licenses to the session of the concurrent entitlement.
        /// </summary>
        /// <param name="wslAddress">The address of WSL server</param>
        /// <param name="entitlement_id">The unique id for the entitlement from the list of SessionEntitlement.</param>
        /// <param name="count">The number of the licenses to be allocated to the session.</param>
        /// <param name="session_id">The end user session id.</param>
        /// <param name="thumbPrint">The expected certificate thumbprint of WSL server. It can be null if not pinning cert.</param>
        /// <param name="username">User name for WSL server</param>
        /// <param name="password">Password for WSL server. It is base64 encoded string.</param>
        /// <returns></returns>
        static public STATUS allocateLicense(
            string wslAddress,
            string entitlement_id,
            int count,
            string session_id,
            byte[] thumbPrint,
            string username,
            SecureString password)
        {
            String thumbprintStr = Utility.byteArrayToString(thumbPrint);
            // This converts and then forwards to the seven-argument string overload, which builds
            // the client.
            return allocateLicense(wslAddress, entitlement_id, count, session_id, thumbprintStr, username, password);
        }

        /// <summary>
        /// This function allocates the desired number of licenses to the session of the concurrent entitlement.
        /// </summary>
        /// <param name="wslAddress">The address of WSL server</param>
        /// <param name="entitlement_id">The unique id for the entitlement from the list of SessionEntitlement.</param>
        /// <param name="count">The number of the licenses to be allocated to the session.</param>
        /// <param name="session_id">The end user session id.</param>
        /// <param name="thumbPrint">The expected certificate thumbprint of WSL server. It can be null if not pinning cert.</param>
        /// <returns></returns>
        static public STATUS allocateLicense(
            string wslAddress,
            string entitlement_id,
            int count,
            string session_id,
            byte[] thumbPrint)
        {
            // thumbPrint is still a byte[] here, so this resolves to the seven-argument byte[]
            // overload, which performs the conversion. count and session_id are forwarded as
            // given.
            return allocateLicense(wslAddress, entitlement_id, count, session_id, thumbPrint, string.Empty, null);
        }

        /// <summary>
        /// This function allocates the desired number of licenses to the session of the concurrent entitlement.
        /// </summary>
        /// <param name="wslAddress">The address of WSL server</param>
        /// <param name="entitlement_id">The unique id for the entitlement from the list of SessionEntitlement.</param>
        /// <param name="count">The number of the licenses to be allocated to the session.</param>
        /// <param name="session_id">The end user session id.</param>
        /// <param name="thumbPrint">The expected certificate thumbprint of WSL server. It can be null if not pinning cert.</param>
        /// <param name="username">User name for WSL server</param>
        /// <param name="password">Password for WSL server. It is base64 encoded string.</param>
        /// <returns></returns>
        static public STATUS allocateLicense(
            string wslAddress,
            string entitlement_id,
            int count,
            string session_id,
            string thumbPrint,
            string username,
            SecureString password)
        {
            WSLSDKClientLogic client = new WSLSDKClientLogic(wslAddress, thumbPrint, username, password);
            // count is not validated in this wrapper. Zero, negative or very large values go to
            // AllocateEntitlement exactly as the caller passed them.
            return client.AllocateEntitlement(entitlement_id, count, session_id);
        }

        /// <summary>
        /// This function allocates the desired number of licenses to the session of the concurrent entitlement.
        /// </summary>
        /// <param name="wslAddress">The address of WSL server</param>
        /// <param name="entitlement_id">The unique id for the entitlement from the list of SessionEntitlement.</param>
        /// <param name="count">The number of the licenses to be allocated to the session.</param>
        /// <param name="session_id">The end user session id.</param>
        /// <param name="thumbPrint">The expected certificate thumbprint of WSL server. It can be null if not pinning cert.</param>
        /// <returns></returns>
        static public STATUS allocateLicense(
            string wslAddress,
            string entitlement_id,
            int count,
            string session_id,
            string thumbPrint)
        {
            // A string thumbprint without credentials resolves to the seven-argument string
            // overload.
            return allocateLicense(wslAddress, entitlement_id, count, session_id, thumbPrint, string.Empty, null);
        }

        /// <summary>
        /// This function allocates the desired number of licenses to the session of the concurrent entitlement.
        /// </summary>
        /// <param name="wslAddress">The address of WSL server</param>
        /// <param name="entitlement_id">The unique id for the entitlement from the list of SessionEntitlement.</param>
        /// <param name="count">The number of the licenses to be allocated to the session.</param>
        /// <param name="session_id">The end user session id.</param>
        /// <param name="username">User name for WSL server</param>
        /// <param name="password">Password for WSL server. It is base64 encoded string.</param>
        /// <returns></returns>
        static public STATUS allocateLicense(
            string wslAddress,
            string entitlement_id,
            int count,
            string session_id,
            string username,
            SecureString password)
        {
            byte[] thumbprint = null;
            // The typed null is needed because both seven-argument overloads accept null in the
            // thumbprint slot.
            return allocateLicense(wslAddress, entitlement_id, count, session_id, thumbprint, username, password);
        }

        /// <summary>
        /// This function allocates the desired number of licenses to the session of the concurrent entitlement.
        /// </summary>
        /// <param name="wslAddress">The address of WSL server</param>
        /// <param name="entitlement_id">The unique id for the entitlement from the list of SessionEntitlement.</param>
        /// <param name="count">The number of the licenses to be allocated to the session.</param>
        /// <param name="session_id">The end user session id.</param>
        /// <returns></returns>
        static public STATUS allocateLicense(
            string wslAddress,
            string entitlement_id, 
            int count, 
            string session_id)
        {
            byte[] thumbprint = null;
            // No thumbprint and no credentials: this routes through the byte[] overload like the
            // other short forms.
            return allocateLicense(wslAddress, entitlement_id, count, session_id, thumbprint, string.Empty, null);
        }
        #endregion

        #region LicensePropsLocalizedNames
        /// <summary>
        /// This function fetches License Props Localized Names on WSL server.
        /// </summary>
        /// <param name="wslAddress">The address of WSL server</param>
        /// <param name="localizedNames">The LicensePropsLocalizedNames data structure</param>
        /// <param name="thumbPrint">The expected certificate thumbprint of WSL server. It can be null if not pinning cert.</param>
        /// <param name="username">User name for WSL server</param>
        /// <param name="password">Password for WSL server. It is base64 encoded string.</param>
        /// <param name="locale">Locale string</param>
        /// <returns>A WSL SDK STATUS enum value</returns>
        static public STATUS getLicLocalizedNames(
            string wslAddress,
            out LocalizedNames localizedNames,
            string thumbPrint,
            string username,
            SecureString password,
            LOCALE locale = LOCALE.LOCALE_EN)
        {
            WSLSDKClientLogic client = new WSLSDKClientLogic(wslAddress, thumbPrint, username, password);
            // An out parameter is unassigned on entry, and C# will not pass it by ref until it is
            // definitely assigned. This instance therefore has to exist before
            // GetLicLocalizedNames runs. The caller gets it back, or whatever the callee stores
            // through the ref, whatever STATUS is returned.
            localizedNames = new LocalizedNames();
            // GetLicLocalizedNames takes locale first and the result by ref second.
            return client.GetLicLocalizedNames(locale, ref localizedNames);
        }

        /// <summary>
        /// This function fetches License Props Localized Names on WSL server.
        /// </summary>
        /// <param name="wslAddress">The address of WSL server</param>
        /// <param name="localizedNames">The LicensePropsLocalizedNames data structure</param>
        /// <param name="thumbPrint">The expected certificate thumbprint of WSL server. It can be null if not pinning cert.</param>
        /// <param name="username">User name for WSL server</param>
        /// <param name="password">Password for WSL server. It is base64 encoded string.</param>
        /// <param name="locale">Locale string</param>
        /// <returns>A WSL SDK STATUS enum value</returns>
        static public STATUS getLicLocalizedNames(
            string wslAddress,
            out LocalizedNames localizedNames,
            byte[] thumbPrint,
            string username,
            SecureString password,
            LOCALE locale = LOCALE.LOCALE_EN)
        {
            String thumbprintStr = Utility.byteArrayToString(thumbPrint);
            // This forwards to the string overload, keeping credentials and locale.
            return getLicLocalizedNames(wslAddress, out localizedNames, thumbprintStr, username, password, locale);
        }

        /// <summary>
        /// This function fetches License Props Localized Names on WSL server.
        /// </summary>
        /// <param name="wslAddress">The address of WSL server</param>
        /// <param name="localizedNames">The LicensePropsLocalizedNames data structure</param>
        /// <param name="thumbPrint">The expected certificate thumbprint of WSL server. It can be null if not pinning cert.</param>
        /// <param name="locale">Locale string</param>
        /// <returns>A WSL SDK STATUS enum value</returns>
        static public STATUS getLicLocalizedNames(
            string wslAddress,
            out LocalizedNames localizedNames,
            byte[] thumbPrint,
            LOCALE locale = LOCALE.LOCALE_EN)
        {
            String thumbprintStr = Utility.byteArrayToString(thumbPrint);
            // The converted thumbprint goes with the credential-free pair; locale defaults to
            // LOCALE_EN.
            return getLicLocalizedNames(wslAddress, out localizedNames, thumbprintStr, string.Empty, null, locale);
        }

        /// <summary>
        /// This function fetches License Props Localized Names on WSL server.
        /// </summary>
        /// <param name="wslAddress">The address of WSL server</param>
        /// <param name="localizedNames">The LicensePropsLocalizedNames data structure</param>
        /// <param name="thumbPrint">The expected certificate thumbprint of WSL server. It can be null if not pinning cert.</param>
        /// <param name="locale">Locale string</param>
        /// <returns>A WSL SDK STATUS enum value</returns>
        static public STATUS getLicLocalizedNames(
            string wslAddress,
            out LocalizedNames localizedNames,
            string thumbPrint,
            LOCALE locale = LOCALE.LOCALE_EN)
        {
            // A lone string after the out argument is read as a thumbprint. The user-name overload
            // needs a SecureString as well.
            return getLicLocalizedNames(wslAddress, out localizedNames, thumbPrint, string.Empty, null, locale);
        }

        /// <summary>
        /// This function fetches License Props Localized Names on WSL server.
        /// </summary>
        /// <param name="wslAddress">The address of WSL server</param>
        /// <param name="localizedNames">The LicensePropsLocalizedNames data structure</param>
        /// <param name="username">User name for WSL server</param>
        /// <param name="password">Password for WSL server. It is base64 encoded string.</param>
        /// <param name="locale">Locale string</param>
        /// <returns>A WSL SDK STATUS enum value</returns>
        static public STATUS getLicLocalizedNames(
            string wslAddress,
            out LocalizedNames localizedNames,
            string username,
            SecureString password,
            LOCALE locale = LOCALE.LOCALE_EN)
        {
            byte[] thumbprint = null;
            // The typed null picks the byte[] overload, which converts and rejoins the string
            // chain.
            return getLicLocalizedNames(wslAddress, out localizedNames, thumbprint, username, password, locale);
        }

        /// <summary>
        /// This function fetches License Props Localized Names on WSL server.
        /// </summary>
        /// <param name="wslAddress">The address of WSL server</param>
        /// <param name="localizedNames">The LicensePropsLocalizedNames data structure</param>
        /// <param name="locale">Locale string</param>
        /// <returns>A WSL SDK STATUS enum value</returns>
        static public STATUS getLicLocalizedNames(
            string wslAddress,
            out LocalizedNames localizedNames,
            LOCALE locale = LOCALE.LOCALE_EN)
        {
            byte[] thumbprint = null;
            // No thumbprint and no credentials: this routes through the byte[] overload.
            return getLicLocalizedNames(wslAddress, out localizedNames, thumbprint, string.Empty, null, locale);
        }
        #endregion

        #region Config Usage Sample
        /// <summary>
        /// This function gets ConfigUsageSample from WSL server
        /// </summary>
        /// <param name="wslAddress">The address of WSL server</param>
        /// <param name="config">Returned config</param>
        /// <param name="thumbPrint">The expected certificate thumbprint of WSL server. It can be null if not pinning cert.</param>
        /// <param name="username">User name for WSL server</param>
        /// <param name="password">Password for WSL server. It is base64 encoded string.</param>
        /// <returns>A WSL SDK STATUS Enum value</returns>
        static public STATUS getConfigUsageSample(
            string wslAddress, 
            out ConfigUsageSample config, 
			byte[] thumbPrint,
            string username, 
            SecureString password)
        {
            String thumbprintStr = Utility.byteArrayToString(thumbPrint);
            // This forwards to the five-argument string overload with the caller's credentials.
            return getConfigUsageSample(wslAddress, out config, thumbprintStr, username, password);
        }

        /// <summary>
        /// This function gets ConfigUsageSample from WSL server
        /// </summary>
        /// <param name="wslAddress">The address of WSL server</param>
        /// <param name="config">Returned config</param>
        /// <param name="thumbPrint">The expected certificate thumbprint of WSL server. It can be null if not pinning cert.</param>
        /// <returns>A WSL SDK STATUS Enum value</returns>
        static public STATUS getConfigUsageSample(
            string wslAddress, 
            out ConfigUsageSample config, 
			byte[] thumbPrint)
        {
            // thumbPrint is still a byte[], so this resolves to the five-argument byte[] overload,
            // which performs the conversion.
            return getConfigUsageSample(wslAddress, out config, thumbPrint, string.Empty, null);
        }
        
        /// <summary>
        /// This function gets ConfigUsageSample from WSL server
        /// </summary>
        /// <param name="wslAddress">The address of WSL server</param>
		/// /// <param name="config">Returned config</param>
		/// <param name="thumbPrint">The expected certificate thumbprint of WSL server. It can be null if not pinning cert.</param>
		/// <param name="username">User name for WSL server</param>
		/// <param name="password">Password for WSL server. It is base64 encoded string.</param>
		/// <returns>A WSL SDK STATUS Enum value</returns>
		static public STATUS getConfigUsageSample(
            string wslAddress,
            out ConfigUsageSample config, 
			string thumbPrint, 
			string username, 
			SecureString password)
        {
            WSLSDKClientLogic client = new WSLSDKClientLogic(wslAddress, thumbPrint, username, password);
            // As with the other ref-filled results, the out parameter must be assigned before it
            // can be passed by ref. The caller gets this instance, or whatever
            // GetConfigUsageSample stores, on any STATUS.
            config = new ConfigUsageSample();
            // The client writes into config through the ref; the STATUS is the only success
            // signal.
            return client.GetConfigUsageSample(ref config);
		}

        /// <summary>
		/// This function gets ConfigUsageSample from WSL server
		/// </summary>
		/// <param name="wslAddress">The address of WSL server</param>
        /// <param name="config">Returned config</param>
        /// <param name="thumbPrint">The expected certificate thumbprint of WSL server. It can be null if not pinning cert.</param>
        /// <returns>A WSL SDK STATUS Enum value</returns>
        static public STATUS getConfigUsageSample(
            string wslAddress, 
            out ConfigUsageSample config, 
			string thumbPrint)
        {
            // A string thumbprint without credentials resolves to the five-argument string
            // overload.
            return getConfigUsageSample(wslAddress, out config, thumbPrint, string.Empty, null);
		}

		/// <summary>
        /// This function gets ConfigUsageSample from WSL server
        /// </summary>
        /// <param name="wslAddress">The address of WSL server</param>
        /// <param name="config">Returned config</param>
        /// <param name="username">User name for WSL server</param>
        /// <param name="password">Password for WSL server. It is base64 encoded string.</param>
        /// <returns>A WSL SDK STATUS Enum value</returns>
        static public STATUS getConfigUsageSample(
            string wslAddress, 
            out ConfigUsageSample config, 
			string username, 
			SecureString password)
        {
            byte[] thumbprint = null;
            // The typed null keeps this call off the string-thumbprint overload, which has the
            // same shape.
            return getConfigUsageSample(wslAddress, out config, thumbprint, username, password);
		}

		/// <summary>
        /// This function gets ConfigUsageSample from WSL server
        /// </summary>
        /// <param name="wslAddress">The address of WSL server</param>
        /// <param name="config">Returned config</param>
        /// <returns>A WSL SDK STATUS Enum value</returns>
        static public STATUS getConfigUsageSample(
            string wslAddress, 
            out ConfigUsageSample config)
        {
            byte[] thumbprint = null;
            // No thumbprint and no credentials: this routes through the byte[] overload.
            return getConfigUsageSample(wslAddress, out config, thumbprint, string.Empty, null);
        }

        /// <summary>
        /// This function sets ConfigUsageSample to WSL server
        /// </summary>
        /// <param name="wslAddress">The address of WSL server</param>
        /// <param name="thumbPrint">The expected certificate thumbprint of WSL server. It can be null if not pinning cert.</param>
        /// <param name="username">User name for WSL server</param>
        /// <param name="password">Password for WSL server. It is base64 encoded string.</param>
        /// <param name="enable">To enable or disable Usage Sampling.</param>
        /// <param name="samplingPeriod">Sampling period (=15,30,60,90,120).</param>
        /// <param name="retentionPeriod">Retention period (=1,2,3,6,12,24).</param>
        /// <returns>A WSL SDK STATUS Enum value</returns>
        static public STATUS setConfigUsageSample(
            string wslAddress, 
            string thumbPrint, 
            string username, 
            SecureString password,
            int enable,
            int samplingPeriod,
            int retentionPeriod)
        {
            WSLSDKClientLogic client = new WSLSDKClientLogic(wslAddress, thumbPrint, username, password);
            // Nothing here checks enable, samplingPeriod or retentionPeriod against the values
            // listed in the summary. All three reach SetConfigUsageSample unchanged, including
            // zero or negative numbers.
            return client.SetConfigUsageSample(enable, samplingPeriod, retentionPeriod);
        }

		/// <summary>
        /// This function sets ConfigUsageSample to WSL server
        /// </summary>
        /// <param name="wslAddress">The address of WSL server</param>
        /// <param name="thumbPrint">The expected certificate thumbprint of WSL server. It can be null if not pinning cert.</param>
        /// <param name="username">User name for WSL server</param>
        /// <param name="password">Password for WSL server. It is base64 encoded string.</param>
        /// <param name="enable">To enable or disable Usage Sampling.</param>
        /// <param name="samplingPeriod">Sampling period (=15,30,60,90,120).</param>
        /// <param name="retentionPeriod">Retention period (=30,60,3,6,12,24).</param>
        /// <returns>A WSL SDK STATUS Enum value</returns>
        static public STATUS setConfigUsageSample(
            string wslAddress,
            byte[] thumbPrint,
            string username,
            SecureString password,
            int enable,
            int samplingPeriod,
            int retentionPeriod)
        {
            String thumbprintStr = Utility.byteArrayToString(thumbPrint);
            // The converted thumbprint joins the string overload with all three settings
            // unchanged.
            return setConfigUsageSample(wslAddress, thumbprintStr, username, password, enable, samplingPeriod, retentionPeriod);
        }

        /// <summary>
        /// This function sets ConfigUsageSample to WSL server
        /// </summary>
        /// <param name="wslAddress">The address of WSL server</param>
        /// <param name="thumbPrint">The expected certificate thumbprint of WSL server. It can be null if not pinning cert.</param>
        /// <param name="enable">To enable or disable Usage Sampling.</param>
        /// <param name="samplingPeriod">Sampling period (=15,30,60,90,120).</param>
        /// <param name="retentionPeriod">Retention period (=30,60,3,6,12,24).</param>
        /// <returns>A WSL SDK STATUS Enum value</returns>
        static public STATUS setConfigUsageSample(
            string wslAddress,
            byte[] thumbPrint,
            int enable,
            int samplingPeriod,
            int retentionPeriod)
        {
            // thumbPrint stays a byte[], so this resolves to the seven-argument byte[] overload.
            return setConfigUsageSample(wslAddress, thumbPrint, string.Empty, null, enable, samplingPeriod, retentionPeriod);
        }

        /// <summary>
        /// This function sets ConfigUsageSample to WSL server
        /// </summary>
        /// <param name="wslAddress">The address of WSL server</param>
        /// <param name="thumbPrint">The expected certificate thumbprint of WSL server. It can be null if not pinning cert.</param>
        /// <param name="enable">To enable or disable Usage Sampling.</param>
        /// <param name="samplingPeriod">Sampling period (=15,30,60,90,120).</param>
        /// <param name="retentionPeriod">Retention period (=30,60,3,6,12,24).</param>
        /// <returns>A WSL SDK STATUS Enum value</returns>
        static public STATUS setConfigUsageSample(
            string wslAddress,
            string thumbPrint,
            int enable,
            int samplingPeriod,
            int retentionPeriod)
        {
            // A string thumbprint without credentials resolves to the seven-argument string
            // overload.
            return setConfigUsageSample(wslAddress, thumbPrint, string.Empty, null, enable, samplingPeriod, retentionPeriod);
        }

        /// <summary>
        /// This function sets ConfigUsageSample to WSL server
        /// </summary>
        /// <param name="wslAddress">The address of WSL server</param>
        /// <param name="username">User name for WSL server</param>
        /// <param name="password">Password for WSL server. It is base64 encoded string.</param>
        /// <param name="enable">To enable or disable Usage Sampling.</param>
        /// <param name="samplingPeriod">Sampling period (=15,30,60,90,120).</param>
        /// <param name="retentionPeriod">Retention period (=30,60,3,6,12,24).</param>
        /// <returns>A WSL SDK STATUS Enum value</returns>
        static public STATUS setConfigUsageSample(
            string wslAddress,
            string username,
            SecureString password,
            int enable,
            int samplingPeriod,
            int retentionPeriod)
        {
            byte[] thumbprint = null;
            // The typed null selects the byte[] overload; a literal would match the string one as
            // well.
            return setConfigUsageSample(wslAddress, thumbprint, username, password, enable, samplingPeriod, retentionPeriod);
        }

        /// <summary>
        /// This function sets ConfigUsageSample to WSL server
        /// </summary>
        /// <param name="wslAddress">The address of WSL server</param>
        /// <param name="enable">To enable or disable Usage Sampling.</param>
        /// <param name="samplingPeriod">Sampling period (=15,30,60,90,120).</param>
        /// <param name="retentionPeriod">Retention period (=30,60,3,6,12,24).</param>
        /// <returns>A WSL SDK STATUS Enum value</returns>
        static public STATUS setConfigUsageSample(
            string wslAddress,
            int enable,
            int samplingPeriod,
            int retentionPeriod)
        {
            byte[] thumbprint = null;
            // No thumbprint and no credentials: this routes through the byte[] overload.
            return setConfigUsageSample(wslAddress, thumbprint, string.Empty, null, enable, samplingPeriod, retentionPeriod);
        }
        #endregion

        #region Usage Details
        /// <summary>
        /// This function gets detailed license usage on WSL server.
        /// </summary>
        /// <param name="wslAddress">The address of WSL server</param>
        /// <param name="pem">pem indicating the UEL uniq identifier of the feature.</param>
        /// <param name="usages">An array of UsageDetails</param>
        /// <param name="thumbPrint">The expected certificate thumbprint of WSL server. It can be null if not pinning cert.</param>
        /// <param name="username">User name for WSL server</param>
        /// <param name="password">Password for WSL server. It is base64 encoded string.</param>
        /// <returns>A WSL SDK STATUS enum value</returns>
        static public STATUS getLicenseUsageDetails(
            string wslAddress, 
            string pem,
            out UsageDetails[] usages, 
			byte[] thumbPrint, 
			string username,
            SecureString password)
        {
            String thumbprintStr = Utility.byteArrayToString(thumbPrint);
            // This converts and then forwards with pem and the caller's credentials.
            return getLicenseUsageDetails(wslAddress, pem, out usages, thumbprintStr, username, password);
        }

		/// <summary>
		/// This function gets detailed license usage on WSL server.
		/// </summary>
		/// <param name="wslAddress">The address of WSL server</param>
        /// <param name="pem">pem indicating the UEL uniq identifier of the feature.</param>
        /// <param name="usages">An array of UsageDetails</param>
		/// <param name="thumbPrint">The expected certificate thumbprint of WSL server. It can be null if not pinning cert.</param>
		/// <returns>A WSL SDK STATUS enum value</returns>
		static public STATUS getLicenseUsageDetails(
            string wslAddress, 
            string pem,
			out UsageDetails[] usages,
			byte[] thumbPrint)
        {
            String thumbprintStr = Utility.byteArrayToString(thumbPrint);
            // The converted thumbprint goes with the credential-free pair.
            return getLicenseUsageDetails(wslAddress, pem, out usages, thumbprintStr, string.Empty, null);
		}

        /// <summary>
        /// This function gets detailed license usage on WSL server.
        /// </summary>
        /// <param name="wslAddress">The address of WSL server</param>
        /// <param name="pem">pem indicating the UEL uniq identifier of the feature.</param>
        /// <param name="usages">An array of UsageDetails</param>
        /// <param name="thumbprint">The expected certificate thumbprint of WSL server. It can be null if not pinning cert.</param>
        /// <param name="userName">User name for WSL server</param>
        /// <param name="password">Password for WSL server. It is base64 encoded string.</param>
        /// <returns>A WSL SDK STATUS enum value</returns>
        static public STATUS getLicenseUsageDetails(
            string wslAddress, 
            string pem,
			out UsageDetails[] usages,
			string thumbprint,
			string userName,
            SecureString password)
        {
            WSLSDKClientLogic client = new WSLSDKClientLogic(wslAddress, thumbprint, userName, password);
			// GetLicenseUsageDetailsList takes the out array first and pem second, the reverse of
			// this method's order. pem is not checked or normalized on this path.
			return client.GetLicenseUsageDetailsList(out usages, pem);
		}

		/// <summary>
        /// This function gets detailed license usage on WSL server.
        /// </summary>
        /// <param name="wslAddress">The address of WSL server</param>
        /// <param name="pem">pem indicating the UEL uniq identifier of the feature.</param>
        /// <param name="usages">An array of UsageDetails</param>
        /// <param name="thumbPrint">The expected certificate thumbprint of WSL server. It can be null if not pinning cert.</param>
        /// <returns>A WSL SDK STATUS enum value</returns>
        static public STATUS getLicenseUsageDetails(
			string wslAddress, 
			string pem,
			out UsageDetails[] usages, 
			string thumbPrint)
        {
            // A string thumbprint without credentials resolves to the six-argument string
            // overload.
            return getLicenseUsageDetails(wslAddress, pem, out usages, thumbPrint, string.Empty, null);
        }

        /// <summary>
        /// This function gets detailed license usage on WSL server.
        /// </summary>
        /// <param name="wslAddress">The address of WSL server</param>
        /// <param name="pem">pem indicating the UEL uniq identifier of the feature.</param>
        /// <param name="usages">An array of UsageDetails</param>
        /// <param name="username">User name for WSL server</param>
        /// <param name="password">Password for WSL server. It is base64 encoded string.</param>
        /// <returns>A WSL SDK STATUS enum value</returns>
        static public STATUS getLicenseUsageDetails(
            string wslAddress, 
            string pem,
			out UsageDetails[] usages, 
			string username,
            SecureString password)
        {
            byte[] thumbprint = null;
            // The typed null picks the byte[] overload, since a string overload of the same shape
            // exists.
            return getLicenseUsageDetails(wslAddress, pem, out usages, thumbprint, username, password);
        }

        /// <summary>
        /// This function gets detailed license usage on WSL server.
        /// </summary>
        /// <param name="wslAddress">The address of WSL server</param>
        /// <param name="pem">pem indicating the UEL uniq identifier of the feature.</param>
        /// <param name="usages">An array of UsageDetails</param>
        /// <returns>A WSL SDK STATUS enum value</returns>
        static public STATUS getLicenseUsageDetails(
            string wslAddress, 
            string pem,
            out UsageDetails[] usages)
        {
            byte[] thumbprint = null;
            // No thumbprint and no credentials: this routes through the byte[] overload.
            return getLicenseUsageDetails(wslAddress, pem, out usages, thumbprint, string.Empty, null);
        }
        #endregion

        #region Historical Usage
        /// <summary>
        /// This function gets HistoricalUsage from WSL server
        /// </summary>
        /// <param name="wslAddress">The address of WSL server</param>
        /// <param name="request">Request paramilters.</param>
        /// <param name="historicalUsageResult">Returned result.</param>
        /// <param name="thumbPrint">The expected certificate thumbprint of WSL server. It can be null if not pinning cert.</param>
        /// <param name="username">User name for WSL server</param>
        /// <param name="password">Password for WSL server. It is base64 encoded string.</param>
        /// <returns>A WSL SDK STATUS Enum value</returns>
        static public STATUS getHistoricalUsage(
            string wslAddress, 
            HistoricalUsageRequest request,
            out HistoricalUsage historicalUsageResult, 
			byte[] thumbPrint,
            string username, 
            SecureString password)
        {
            String thumbprintStr = Utility.byteArrayToString(thumbPrint);
            // This forwards to the six-argument string overload, keeping request and credentials.
            return getHistoricalUsage(wslAddress, request, out historicalUsageResult, thumbprintStr, username, password);
		}

        /// <summary>
        /// This function gets HistoricalUsage from WSL server
        /// </summary>
        /// <param name="wslAddress">The address of WSL server</param>
        /// <param name="request">Request paramilters.</param>
        /// <param name="historicalUsageResult">Returned result.</param>
        /// <param name="thumbPrint">The expected certificate thumbprint of WSL server. It can be null if not pinning cert.</param>
        /// <returns>A WSL SDK STATUS Enum value</returns>
        static public STATUS getHistoricalUsage(
            string wslAddress, 
            HistoricalUsageRequest request, 
			out HistoricalUsage historicalUsageResult, 
			byte[] thumbPrint)
        {
            String thumbprintStr = Utility.byteArrayToString(thumbPrint);
            // The converted thumbprint goes with the credential-free pair.
            return getHistoricalUsage(wslAddress, request, out historicalUsageResult, thumbprintStr, string.Empty, null);
        }

        /// <summary>
        /// This function gets HistoricalUsage from WSL server
        /// </summary>
        /// <param name="wslAddress">The address of WSL server</param>
		/// <param name="request">Request paramilters.</param>
		/// <param name="historicalUsageResult">Returned result.</param>
		/// <param name="thumbprint">The expected certificate thumbprint of WSL server. It can be null if not pinning cert.</param>
		/// <param name="userName">User name for WSL server</param>
		/// <param name="password">Password for WSL server. It is base64 encoded string.</param>
		/// <returns>A WSL SDK STATUS Enum value</returns>
		static public STATUS getHistoricalUsage(
            string wslAddress,
            HistoricalUsageRequest request,
            out HistoricalUsage historicalUsageResult, 
			string thumbprint, 
			string userName, 
			SecureString password)
        {
            WSLSDKClientLogic client = new WSLSDKClientLogic(wslAddress, thumbprint, userName, password);
            // historicalUsageResult must be assigned before it can be passed by ref. The caller
            // receives it, or what GetHistoricalUsage stores through the ref, on any STATUS.
            historicalUsageResult = new HistoricalUsage();
            // GetHistoricalUsage takes the result by ref ahead of the request, the reverse of the
            // public order. request is forwarded without a null check.
            return client.GetHistoricalUsage(ref historicalUsageResult, request);
		}

        /// <summary>
        /// This function gets HistoricalUsage from WSL server
        /// </summary>
        /// <param name="wslAddress">The address of WSL server</param>
		/// <param name="request">Request paramilters.</param>
		/// <param name="historicalUsageResult">Returned result.</param>
		/// <param name="thumbPrint">The expected certificate thumbprint of WSL server. It can be null if not pinning cert.</param>
		/// <returns>A WSL SDK STATUS Enum value</returns>
		static public STATUS getHistoricalUsage(
            string wslAddress,
            HistoricalUsageRequest request, 
			out HistoricalUsage historicalUsageResult, 
			string thumbPrint)
        {
            // A string thumbprint without credentials resolves to the six-argument string
            // overload.
            return getHistoricalUsage(wslAddress, request, out historicalUsageResult, thumbPrint, string.Empty, null);
		}

		/// <summary>
		/// This function gets HistoricalUsage from WSL server
		/// </summary>
		/// <param name="wslAddress">The address of WSL server</param>
        /// <param name="request">Request paramilters.</param>
        /// <param name="historicalUsageResult">Returned result.</param>
		/// <param name="username">User name for WSL server</param>
		/// <param name="password">Password for WSL server. It is base64 encoded string.</param>
		/// <returns>A WSL SDK STATUS Enum value</returns>
		static public STATUS getHistoricalUsage(
            string wslAddress,
            HistoricalUsageRequest request, 
			out HistoricalUsage historicalUsageResult, 
			string username, 
			SecureString password)
        {
            byte[] thumbprint = null;
            // The typed null selects the byte[] overload.
            return getHistoricalUsage(wslAddress, request, out historicalUsageResult, thumbprint, username, password);
		}

		/// <summary>
		/// This function gets HistoricalUsage from WSL server
		/// </summary>
		/// <param name="wslAddress">The address of WSL server</param>
        /// <param name="request">Request paramilters.</param>
        /// <param name="historicalUsageResult">Returned result.</param>
		/// <returns>A WSL SDK STATUS Enum value</returns>
		static public STATUS getHistoricalUsage(
            string wslAddress,
            HistoricalUsageRequest request, 
			out HistoricalUsage historicalUsageResult)
        {
            byte[] thumbprint = null;
            // No thumbprint and no credentials: this routes through the byte[] overload.
            return getHistoricalUsage(wslAddress, request, out historicalUsageResult, thumbprint, string.Empty, null);
        }
        #endregion

        #region CEIP option
        /// <summary>
        /// This function gets CEIP option from WSL server.
        /// </summary>
        /// <param name="wslAddress">The address of WSL server</param>
        /// <param name="option">Returned option.</param>
        /// <param name="thumbPrint">The expected certificate thumbprint of WSL server. It can be null if not pinning cert.</param>
        /// <param name="username">User name for WSL server</param>
        /// <param name="password">Password for WSL server. It is base64 encoded string.</param>
        /// <returns>A WSL SDK STATUS enum value</returns>
        static public STATUS getCEIPOption(
            string wslAddress, 
            out CEIPOption option, 
			byte[] thumbPrint, 
			string username,
            SecureString password)
        {
            String thumbprintStr = Utility.byteArrayToString(thumbPrint);
            // This forwards to the five-argument string overload with the caller's credentials.
            return getCEIPOption(wslAddress, out option, thumbprintStr, username, password);
        }

		/// <summary>
		/// This function gets CEIP option from WSL server.
		/// </summary>
		/// <param name="wslAddress">The address of WSL server</param>
		/// <param name="option">Returned option.</param>
		/// <param name="thumbPrint">The expected certificate thumbprint of WSL server. It can be null if not pinning cert.</param>
		/// <returns>A WSL SDK STATUS enum value</returns>
		static public STATUS getCEIPOption(
			string wslAddress,
			out CEIPOption option,
			byte[] thumbPrint)
        {
            String thumbprintStr = Utility.byteArrayToString(thumbPrint);
            // The converted thumbprint goes with the credential-free pair.
            return getCEIPOption(wslAddress, out option, thumbprintStr, string.Empty, null);
		}

        /// <summary>
        /// This function gets CEIP option from WSL server.
        /// </summary>
        /// <param name="wslAddress">The address of WSL server</param>
        /// <param name="option">Returned option.</param>
        /// <param name="thumbPrint">The expected certificate thumbprint of WSL server. It can be null if not pinning cert.</param>
        /// <param name="username">User name for WSL server</param>
        /// <param name="password">Password for WSL server. It is base64 encoded string.</param>
        /// <returns>A WSL SDK STATUS enum value</returns>
        static public STATUS getCEIPOption(
            string wslAddress, 
            out CEIPOption option, 
			string thumbPrint,
			string username,
            SecureString password)
        {
            WSLSDKClientLogic client = new WSLSDKClientLogic(wslAddress, thumbPrint, username, password);
            // option must be assigned before it can be passed by ref. The caller gets a CEIPOption
            // back even when the STATUS reports failure, unless GetCEIPOption replaces it.
            option = new CEIPOption();
			return client.GetCEIPOption(ref option);
		}

		/// <summary>
		/// This function gets CEIP option from WSL server.
		/// </summary>
		/// <param name="wslAddress">The address of WSL server</param>
		/// <param name="option">Returned option.</param>
		/// <param name="thumbPrint">The expected certificate thumbprint of WSL server. It can be null if not pinning cert.</param>
		/// <returns>A WSL SDK STATUS enum value</returns>
		static public STATUS getCEIPOption(
			string wslAddress,
			out CEIPOption option,
			string thumbPrint)
        {
            // A string thumbprint without credentials resolves to the five-argument string
            // overload.
            return getCEIPOption(wslAddress, out option, thumbPrint, string.Empty, null);
        }

        /// <summary>
        /// This function gets CEIP option from WSL server.
        /// </summary>
        /// <param name="wslAddress">The address of WSL server</param>
        /// <param name="option">Returned option.</param>
        /// <param name="username">User name for WSL server</param>
        /// <param name="password">Password for WSL server. It is base64 encoded string.</param>
        /// <returns>A WSL SDK STATUS enum value</returns>
        static public STATUS getCEIPOption(
            string wslAddress, 
            out CEIPOption option, 
			string username,
            SecureString password)
        {
            byte[] thumbprint = null;
            // The typed null picks the byte[] overload.
            return getCEIPOption(wslAddress, out option, thumbprint, username, password);
		}

		/// <summary>
		/// This function gets CEIP option from WSL server.
		/// </summary>
		/// <param name="wslAddress">The address of WSL server</param>
		/// <param name="option">Returned option.</param>
		/// <returns>A WSL SDK STATUS enum value</returns>
		static public STATUS getCEIPOption(
			string wslAddress,
			out CEIPOption option)
        {
            byte[] thumbprint = null;
            // No thumbprint and no credentials: this routes through the byte[] overload.
            return getCEIPOption(wslAddress, out option, thumbprint, string.Empty, null);
        }
        #endregion

        #region Set CEIPOption
        /// <summary>
        /// This function sets CEIPOption to WSL server
        /// </summary>
        /// <param name="wslAddress">The address of WSL server</param>
        /// <param name="thumbPrint">The expected certificate thumbprint of WSL server. It can be null if not pinning cert.</param>
        /// <param name="username">User name for WSL server</param>
        /// <param name="password">Password for WSL server. It is base64 encoded string.</param>
        /// <param name="option">option to indicate CEIP option level.</param>
        /// <returns>A WSL SDK STATUS Enum value</returns>
        static public STATUS setCEIPOption(
            string wslAddress, 
            string thumbPrint, 
            string username, 
            SecureString password,
            CEIPOptionLevel option)
        {
            WSLSDKClientLogic client = new WSLSDKClientLogic(wslAddress, thumbPrint, username, password);
            // The level is forwarded as given; no check against the defined CEIPOptionLevel values
            // happens here.
            return client.SetCEIPOption(option);
		}

		/// <summary>
        /// This function sets CEIPOption to WSL server
        /// </summary>
        /// <param name="wslAddress">The address of WSL server</param>
        /// <param name="thumbPrint">The expected certificate thumbprint of WSL server. It can be null if not pinning cert.</param>
        /// <param name="username">User name for WSL server</param>
        /// <param name="password">Password for WSL server. It is base64 encoded string.</param>
        /// <param name="option">option to indicate CEIP option level.</param>
        /// <returns>A WSL SDK STATUS Enum value</returns>
        static public STATUS setCEIPOption(
            string wslAddress,
            byte[] thumbPrint,
            string username,
            SecureString password,
            CEIPOptionLevel option)
        {
            String thumbprintStr = Utility.byteArrayToString(thumbPrint);
            // The converted thumbprint joins the string overload with the level unchanged.
            return setCEIPOption(wslAddress, thumbprintStr, username, password, option);
		}

		/// <summary>
        /// This function sets CEIPOption to WSL server
        /// </summary>
        /// <param name="wslAddress">The address of WSL server</param>
        /// <param name="thumbPrint">The expected certificate thumbprint of WSL server. It can be null if not pinning cert.</param>
        /// <param name="option">option to indicate CEIP option level.</param>
        /// <returns>A WSL SDK STATUS Enum value</returns>
        static public STATUS setCEIPOption(
            string wslAddress, 
            byte[] thumbPrint, 
			CEIPOptionLevel option)
        {
            // thumbPrint stays a byte[], so this resolves to the five-argument byte[] overload.
            return setCEIPOption(wslAddress, thumbPrint, string.Empty, null, option);
		}

		/// <summary>
        /// This function sets CEIPOption to WSL server
        /// </summary>
        /// <param name="wslAddress">The address of WSL server</param>
        /// <param name="thumbPrint">The expected certificate thumbprint of WSL server. It can be null if not pinning cert.</param>
        /// <param name="option">option to indicate CEIP option level.</param>
        /// <returns>A WSL SDK STATUS Enum value</returns>
        static public STATUS setCEIPOption(
            string wslAddress, 
            string thumbPrint, 
            CEIPOptionLevel option)
        {
            // A string thumbprint without credentials resolves to the five-argument string
            // overload.
            return setCEIPOption(wslAddress, thumbPrint, string.Empty, null, option);
        }

        /// <summary>
        /// This function sets CEIPOption to WSL server
        /// </summary>
        /// <param name="wslAddress">The address of WSL server</param>
        /// <param name="username">User name for WSL server</param>
        /// <param name="password">Password for WSL server. It is base64 encoded string.</param>
        /// <param name="option">option to indicate CEIP option level.</param>
        /// <returns>A WSL SDK STATUS Enum value</returns>
        static public STATUS setCEIPOption(
            string wslAddress, 
            string username, 
            SecureString password,
            CEIPOptionLevel option)
        {
            byte[] thumbprint = null;
            // The typed null selects the byte[] overload; a literal would match the string one as
            // well.
            return setCEIPOption(wslAddress, thumbprint, username, password, option);
		}

		/// <summary>
        /// This function sets CEIPOption to WSL server
        /// </summary>
        /// <param name="wslAddress">The address of WSL server</param>
        /// <param name="option">option to indicate CEIP option level.</param>
        /// <returns>A WSL SDK STATUS Enum value</returns>
        static public STATUS setCEIPOption(
			string wslAddress,
			CEIPOptionLevel option)
        {
            byte[] thumbprint = null;
            // No thumbprint and no credentials: this routes through the byte[] overload.
            return setCEIPOption(wslAddress, thumbprint, string.Empty, null, option);
        }
        #endregion

        #region Fulfillments Lifecycle Management
        /// <summary>
        /// This function gets Fulfillments from WSL server.
        /// </summary>
        /// <param name="wslAddress">The address of WSL server</param>
        /// <param name="fulfillments">Returned Fulfillments.</param>
        /// <param name="thumbPrint">The expected certificate thumbprint of WSL server. It can be null if not pinning cert.</param>
        /// <param name="userName">User name for WSL server</param>
        /// <param name="password">Password for WSL server. It is base64 encoded string.</param>
        /// <returns>A WSL SDK STATUS enum value</returns>
        static public STATUS getLicFulfilments(
            string wslAddress, 
            out Fulfillment[] fulfillments, 
			byte[] thumbPrint, 
			string userName,
            SecureString password)
        {
            String thumbprintStr = Utility.byteArrayToString(thumbPrint);
            // This forwards to the five-argument string overload with the caller's credentials.
            return getLicFulfilments(wslAddress, out fulfillments, thumbprintStr, userName, password);
        }

		/// <summary>
		/// This function gets Fulfillments from WSL server.
		/// </summary>
		/// <param name="wslAddress">The address of WSL server</param>
		/// <param name="fulfillments">Returned Fulfillments.</param>
		/// <param name="thumbPrint">The expected certificate thumbprint of WSL server. It can be null if not pinning cert.</param>
		/// <returns>A WSL SDK STATUS enum value</returns>
		static public STATUS getLicFulfilments(
			string wslAddress,
			out Fulfillment[] fulfillments, 
			byte[] thumbPrint)
        {
            String thumbprintStr = Utility.byteArrayToString(thumbPrint);
            // The converted thumbprint goes with the credential-free pair.
            return getLicFulfilments(wslAddress, out fulfillments, thumbprintStr, string.Empty, null);
        }

        /// <summary>
        /// This function gets Fulfillments from WSL server.
        /// </summary>
        /// <param name="wslAddress">The address of WSL server</param>
        /// <param name="fulfillments">Returned Fulfillments.</param>
        /// <param name="thumbPrint">The expected certificate thumbprint of WSL server. It can be null if not pinning cert.</param>
        /// <param name="userName">User name for WSL server</param>
        /// <param name="password">Password for WSL server. It is base64 encoded string.</param>
        /// <returns>A WSL SDK STATUS enum value</returns>
        static public STATUS getLicFulfilments(
            string wslAddress, 
            out Fulfillment[] fulfillments, 
			string thumbPrint,
			string userName,
            SecureString password)
        {
            WSLSDKClientLogic client = new WSLSDKClientLogic(wslAddress, thumbPrint, userName, password);
			// fulfillments is assigned only by GetLicFulfillments.
			return client.GetLicFulfillments(out fulfillments);
		}

		/// <summary>
        /// This function gets Fulfillments from WSL server.
        /// </summary>
        /// <param name="wslAddress">The address of WSL server</param>
        /// <param name="fulfillments">Returned Fulfillments.</param>
        /// <param name="thumbPrint">The expected certificate thumbprint of WSL server. It can be null if not pinning cert.</param>
        /// <returns>A WSL SDK STATUS enum value</returns>
        static public STATUS getLicFulfilments(
			string wslAddress,
			out Fulfillment[] fulfillments,
			string thumbPrint)
        {
            // A string thumbprint without credentials resolves to the five-argument string
            // overload.
            return getLicFulfilments(wslAddress, out fulfillments, thumbPrint, string.Empty, null);
        }

        /// <summary>
        /// This function gets Fulfillments from WSL server.
        /// </summary>
        /// <param name="wslAddress">The address of WSL server</param>
        /// <param name="fulfillments">Returned Fulfillments.</param>
        /// <param name="userName">User name for WSL server</param>
        /// <param name="password">Password for WSL server. It is base64 encoded string.</param>
        /// <returns>A WSL SDK STATUS enum value</returns>
        static public STATUS getLicFulfilments(
            string wslAddress, 
            out Fulfillment[] fulfillments, 
			string userName,
            SecureString password)
        {
            byte[] thumbprint = null;
            // The typed null picks the byte[] overload.
            return getLicFulfilments(wslAddress, out fulfillments, thumbprint, userName, password);
        }

		/// <summary>
		/// This function gets Fulfillments from WSL server.
		/// </summary>
		/// <param name="wslAddress">The address of WSL server</param>
		/// <param name="fulfillments">Returned Fulfillments.</param>
		/// <returns>A WSL SDK STATUS enum value</returns>
		static public STATUS getLicFulfilments(
			string wslAddress,
			out Fulfillment[] fulfillments)
        {
            byte[] thumbprint = null;
            // No thumbprint and no credentials: this routes through the byte[] overload.
            return getLicFulfilments(wslAddress, out fulfillments, thumbprint, string.Empty, null);
        }
        #endregion

        #region Install Fulfillments
        /// <summary>
        /// This function installs a fulfillment on WSL server.
        /// </summary>
        /// <param name="wslAddress">The address of WSL server</param>
        /// <param name="fulfillment_id">Entitle_pem of fulfillment</param>
        /// <param name="thumbPrint">The expected certificate thumbprint of WSL server. It can be null if not pinning cert.</param>
        /// <param name="username">User name for WSL server</param>
        /// <param name="password">Password for WSL server. It is base64 encoded string.</param>
        /// <returns>A WSL SDK STATUS enum value</returns>
        static public STATUS installFulfillments(
			string wslAddress,
			string fulfillment_id,
			byte[] thumbPrint,
			string username,
			SecureString password)
        {
            String thumbprintStr = Utility.byteArrayToString(thumbPrint);
            // This forwards to the five-argument string overload with fulfillment_id unchanged.
            return installFulfillments(wslAddress, fulfillment_id, thumbprintStr, username, password);
        }

		/// <summary>
		/// This function installs a fulfillment on WSL server.
		/// </summary>
		/// <param name="wslAddress">The address of WSL server</param>
		/// <param name="fulfillment_id">Entitle_pem of fulfillment</param>
		/// <param name="thumbPrint">The expected certificate thumbprint of WSL server. It can be null if not pinning cert.</param>
		/// <returns>A WSL SDK STATUS enum value</returns>
		static public STATUS installFulfillments(
            string wslAddress,
            string fulfillment_id,
			byte[] thumbPrint)
        {
            String thumbprintStr = Utility.byteArrayToString(thumbPrint);
            // The converted thumbprint goes with the credential-free pair.
            return installFulfillments(wslAddress, fulfillment_id, thumbprintStr, string.Empty, null);
        }

        /// <summary>
        /// This function installs a fulfillment on WSL server.
        /// </summary>
        /// <param name="wslAddress">The address of WSL server</param>
        /// <param name="fulfillment_id">Entitle_pem of fulfillment</param>
        /// <param name="thumbPrint">The expected certificate thumbprint of WSL server. It can be null if not pinning cert.</param>
        /// <param name="username">User name for WSL server</param>
        /// <param name="password">Password for WSL server. It is base64 encoded string.</param>
        /// <returns>A WSL SDK STATUS enum value</returns>
        static public STATUS installFulfillments(
			string wslAddress, 
			string fulfillment_id,
			string thumbPrint,
			string username,
            SecureString password)
        {
            WSLSDKClientLogic client = new WSLSDKClientLogic(wslAddress, thumbPrint, username, password);
            // fulfillment_id reaches InstallFulfillments as given, null or empty included.
            return client.InstallFulfillments(fulfillment_id);
		}

		/// <summary>
        /// This function installs a fulfillment on WSL server.
        /// </summary>
        /// <param name="wslAddress">The address of WSL server</param>
        /// <param name="fulfillment_id">Entitle_pem of fulfillment</param>
        /// <param name="thumbPrint">The expected certificate thumbprint of WSL server. It can be null if not pinning cert.</param>
        /// <returns>A WSL SDK STATUS enum value</returns>
        static public STATUS installFulfillments(
			string wslAddress,
			string fulfillment_id,
			string thumbPrint)
        {
            // A string thumbprint without credentials resolves to the five-argument string
            // overload.
            return installFulfillments(wslAddress, fulfillment_id, thumbPrint, string.Empty, null);
        }

        /// <summary>
        /// This function installs a fulfillment on WSL server.
        /// </summary>
        /// <param name="wslAddress">The address of WSL server</param>
        /// <param name="fulfillment_id">Entitle_pem of fulfillment</param>
        /// <param name="username">User name for WSL server</param>
        /// <param name="password">Password for WSL server. It is base64 encoded string.</param>
        /// <returns>A WSL SDK STATUS enum value</returns>
        static public STATUS installFulfillments(
            string wslAddress,
            string fulfillment_id,
            string username,
            SecureString password)
        {
            byte[] thumbprint = null;
            // The typed null selects the byte[] overload.
            return installFulfillments(wslAddress, fulfillment_id, thumbprint, username, password);
        }

		/// <summary>
		/// This function installs a fulfillment on WSL server.
		/// </summary>
		/// <param name="wslAddress">The address of WSL server</param>
		/// <param name="fulfillment_id">Entitle_pem of fulfillment</param>
		/// <returns>A WSL SDK STATUS enum value</returns>
		static public STATUS installFulfillments(
            string wslAddress,
            string fulfillment_id)
        {
            byte[] thumbprint = null;
            // No thumbprint and no credentials: this routes through the byte[] overload.
            return installFulfillments(wslAddress, fulfillment_id, thumbprint, string.Empty, null);
        }
        #endregion

        #region SA Renewal Management
        /// <summary>
        /// This function sets sa renewal option on WSL server.
        /// </summary>
        /// <param name="wslAddress">The address of WSL server</param>
        /// <param name="thumbPrint">The expected certificate thumbprint of WSL server. It can be null if not pinning cert.</param>
        /// <param name="username">User name for WSL server</param>
        /// <param name="password">Password for WSL server. It is base64 encoded string.</param>
        /// <param name="option">renewal option node to set sa renewal option</param>
        /// <returns></returns>
        static public STATUS setSARenewalOption(
            string wslAddress, 
            string thumbPrint, 
            string username, 
            SecureString password, 
            SARenewalOptionLevel option)
        {
            WSLSDKClientLogic client = new WSLSDKClientLogic(wslAddress, thumbPrint, username, password);
            // The level is forwarded unchanged; no range check against SARenewalOptionLevel is
            // made here.
            return client.setSARenewalOption(option);
        }

        /// <summary>
        /// This function sets sa renewal option on WSL server.
        /// </summary>
        /// <param name="wslAddress">The address of WSL server</param>
        /// <param name="thumbPrint">The expected certificate thumbprint of WSL server. It can be null if not pinning cert.</param>
        /// <param name="username">User name for WSL server</param>
        /// <param name="password">Password for WSL server. It is base64 encoded string.</param>
        /// <param name="option">renewal option node to set sa renewal option</param>
        /// <returns></returns>
        static public STATUS setSARenewalOption(
            string wslAddress, 
            byte[] thumbPrint, 
            string username, 
            SecureString password, 
            SARenewalOptionLevel option)
        {
            String thumbprintStr = Utility.byteArrayToString(thumbPrint);
            // The converted thumbprint joins the string overload with the level unchanged.
            return setSARenewalOption(wslAddress, thumbprintStr, username, password, option);
        }

        /// <summary>
        /// This function sets sa renewal option on WSL server.
        /// </summary>
        /// <param name="wslAddress">The address of WSL server</param>
        /// <param name="thumbPrint">The expected certificate thumbprint of WSL server. It can be null if not pinning cert.</param>
        /// <param name="option">renewal option node to set sa renewal option</param>
        /// <returns></returns>
        static public STATUS setSARenewalOption(
            string wslAddress,
            byte[] thumbPrint,
            SARenewalOptionLevel option)
        {
            // thumbPrint stays a byte[], so this resolves to the five-argument byte[] overload.
            return setSARenewalOption(wslAddress, thumbPrint, string.Empty, null, option);
        }

        /// <summary>
        /// This function sets sa renewal option on WSL server.
        /// </summary>
        /// <param name="wslAddress">The address of WSL server</param>
        /// <param name="thumbPrint">The expected certificate thumbprint of WSL server. It can be null if not pinning cert.</param>
        /// <param name="option">renewal option node to set sa renewal option</param>
        /// <returns></returns>
        static public STATUS setSARenewalOption(
            string wslAddress,
            string thumbPrint,
            SARenewalOptionLevel option)
        {
            // A string thumbprint without credentials resolves to the five-argument string
            // overload.
            return setSARenewalOption(wslAddress, thumbPrint, string.Empty, null, option);
        }

        /// <summary>
        /// This function sets sa renewal option on WSL server.
        /// </summary>
        /// <param name="wslAddress">The address of WSL server</param>
        /// <param name="username">User name for WSL server</param>
        /// <param name="password">Password for WSL server. It is base64 encoded string.</param>
        /// <param name="option">renewal option node to set sa renewal option</param>
        /// <returns></returns>
        static public STATUS setSARenewalOption(
            string wslAddress,
            string username, 
            SecureString password, 
            SARenewalOptionLevel option)
        {
            byte[] thumbprint = null;
            // The typed null picks the byte[] overload.
            return setSARenewalOption(wslAddress, thumbprint, username, password, option);
        }

        /// <summary>
        /// This function sets sa renewal option on WSL server.
        /// </summary>
        /// <param name="wslAddress">The address of WSL server</param>
        /// <param name="option">renewal option node to set sa renewal option</param>
        /// <returns></returns>
        static public STATUS setSARenewalOption(
            string wslAddress, 
            SARenewalOptionLevel option)
        {
            byte[] thumbprint = null;
            // No thumbprint and no credentials: this routes through the byte[] overload.
            return setSARenewalOption(wslAddress, thumbprint, string.Empty, null, option);
        }

        /// <summary>
        /// This function gets sa renewal option from WSL server.
        /// </summary>
        /// <param name="wslAddress">The address of WSL server</param>
        /// <param name="thumbPrint">The expected certificate thumbprint of WSL server. It can be null if not pinning cert.</param>
        /// <param name="username">User name for WSL server</param>
        /// <param name="password">Password for WSL server. It is base64 encoded string.</param>
        /// <returns>A WSL SDK STATUS Enum value</returns>
        static public STATUS getSARenewalOption(
            string wslAddress, out SARenewalOption option,
            string thumbPrint,
            string username,
            SecureString password)
        {
            WSLSDKClientLogic client = new WSLSDKClientLogic(wslAddress, thumbPrint, username, password);
            // option must be assigned before it can be passed by ref. The caller receives it, or
            // what GetSARenewalOption stores, on any STATUS.
            option = new SARenewalOption();
            return client.GetSARenewalOption(ref option);
        }

        /// <summary>
        /// This function gets sa renewal option from WSL server.
        /// </summary>
        /// <param name="wslAddress">The address of WSL server</param>
        /// <param name="thumbPrint">The expected certificate thumbprint of WSL server. It can be null if not pinning cert.</param>
        /// <param name="username">User name for WSL server</param>
        /// <param name="password">Password for WSL server. It is base64 encoded string.</param>
        /// <returns>A WSL SDK STATUS Enum value</returns>
        static public STATUS getSARenewalOption(
            string wslAddress, out SARenewalOption option,
            byte[] thumbPrint,
            string username,
            SecureString password)
        {
            String thumbprintStr = Utility.byteArrayToString(thumbPrint);
            // This forwards to the five-argument string overload with the caller's credentials.
            return getSARenewalOption(wslAddress, out option, thumbprintStr, username, password);
        }

        /// <summary>
        /// This function gets sa renewal option from WSL server.
        /// </summary>
        /// <param name="wslAddress">The address of WSL server</param>
        /// <param name="thumbPrint">The expected certificate thumbprint of WSL server. It can be null if not pinning cert.</param>
        /// <returns>A WSL SDK STATUS Enum value</returns>
        static public STATUS getSARenewalOption(
            string wslAddress, out SARenewalOption option,
            byte[] thumbPrint)
        {
            // thumbPrint stays a byte[], so this resolves to the five-argument byte[] overload.
            return getSARenewalOption(wslAddress, out option, thumbPrint, string.Empty, null);
        }

        /// <summary>
        /// This function gets sa renewal option from WSL server.
        /// </summary>
        /// <param name="wslAddress">The address of WSL server</param>
        /// <param name="thumbPrint">The expected certificate thumbprint of WSL server. It can be null if not pinning cert.</param>
        /// <returns>A WSL SDK STATUS Enum value</returns>
        static public STATUS getSARenewalOption(
            string wslAddress, out SARenewalOption option,
            string thumbPrint)
        {
            // A string thumbprint without credentials resolves to the five-argument string
            // overload.
            return getSARenewalOption(wslAddress, out option, thumbPrint, string.Empty, null);
        }

        /// <summary>
        /// This function gets sa renewal option from WSL server.
        /// </summary>
        /// <param name="wslAddress">The address of WSL server</param>
        /// <param name="username">User name for WSL server</param>
        /// <param name="password">Password for WSL server. It is base64 encoded string.</param>
        /// <returns>A WSL SDK STATUS Enum value</returns>
        static public STATUS getSARenewalOption(
            string wslAddress, out SARenewalOption option,
            string username,
            SecureString password)
        {
            byte[] thumbprint = null;
            // The typed null selects the byte[] overload; a literal would match the string one as
            // well.
            return getSARenewalOption(wslAddress, out option, thumbprint, username, password);
        }

        /// <summary>
        /// This function gets sa renewal option from WSL server.
        /// </summary>
        /// <param name="wslAddress">The address of WSL server</param>
        /// <returns>A WSL SDK STATUS Enum value</returns>
        static public STATUS getSARenewalOption(
            string wslAddress,
            out SARenewalOption option)
        {
            byte[] thumbprint = null;
            // No thumbprint and no credentials: this routes through the byte[] overload.
            return getSARenewalOption(wslAddress, out option, thumbprint, string.Empty, null);
        }
        #endregion
    }
}
