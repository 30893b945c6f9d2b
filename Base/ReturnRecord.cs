namespace Obrotro.Licensing.Admin.Base
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.Serialization;
    using Obrotro.Licensing.Admin.SDK;

    /// <summary>
    /// All of the Licensing Administration utility returns data in a
    /// standard form.
    /// </summary>
    ///
    [Serializable]
    [DataContract]
    public class ReturnRecord : IExtensibleDataObject
    {
        /// <summary>
        /// Extension data for the serialized class.
        /// </summary>
        ///
        [NonSerialized]
        private ExtensionDataObject _extensionData;

        /// <summary>
        /// Initializes a new instance of the <see cref="ReturnRecord"/> class.
        /// </summary>
        /// <remarks>Default constructor</remarks>
        private ReturnRecord()
        {
            // Collections start empty so the exception overload can add to them without null
            // checks.
            this.FormatItems = new List<string>();
            this.OtherData = new Dictionary<string, string>();
            this.ReturnValue = string.Empty;
            // Yields the full type name of LicensingAdminStatus, so a bare record reads as that
            // type with an empty value.
            this.ReturnType = LicensingAdminStatus.Success.GetType().ToString();
        }

        /// <summary>
        /// Gets or sets the name of the ReturnType type.
        /// </summary>
        ///
        [DataMember]
        public string ReturnType { get; set; }

        /// <summary>
        /// Gets or sets the value of the Return being returned.
        /// </summary>
        ///
        [DataMember]
        public string ReturnValue { get; set; }

        /// <summary>
        /// Gets or sets the collection of strings of additional data
        /// to be included in the output.
        /// </summary>
        ///
        [SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly", Justification = "WCF serialized")]
        [SuppressMessage("Microsoft.Design", "CA1002:DoNotExposeGenericLists", Justification = "WCF serialized")]
        [DataMember]
        public List<string> FormatItems { get; set; }

        /// <summary>
        /// Gets or sets the dictionary of key/value pairs for additional
        /// data to be included in the output.
        /// </summary>
        ///
        [SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly", Justification = "WCF serialized")]
        [DataMember]
        public Dictionary<string, string> OtherData { get; set; }

        /// <summary>
        /// Gets or sets the serialization extension data.
        /// </summary>
        ///
        public ExtensionDataObject ExtensionData
        {
            // Keeps members the contract doesn't know so they survive a round trip; the field is
            // left out of binary serialization.
            get { return this._extensionData; }
            set { this._extensionData = value; }
        }

        /// <summary>
        /// Creates a new instance of the <see cref="ReturnRecord"/> class
        /// with a return code value.
        /// </summary>
        /// <param name="code">Enum return value</param>
        /// <returns>A ReturnRecord object</returns>
        public static ReturnRecord CreateRecord(Enum code)
        {
            // Stores names, not numbers, e.g. "Obrotro.Licensing.Admin.SDK.LicensingAdminStatus"
            // and "UserNotFound", so renaming an enum type or member changes what callers see.
            return new ReturnRecord()
            {
                ReturnType = code.GetType().ToString(),
                ReturnValue = code.ToString(),
            };
        }

        /// <summary>
        /// Creates a new instance of the <see cref="ReturnRecord"/> class
        /// with an exception and a return code value.
        /// </summary>
        /// <param name="fail">Exception that was raised</param>
        /// <param name="code">Enum value from any of the return types</param>
        /// <returns>A ReturnRecord object</returns>
        public static ReturnRecord CreateRecord(Exception fail, Enum code)
        {
            // The record is new here, so these three OtherData keys can't collide and Add won't
            // throw; fail must not be null.
            ReturnRecord rv = CreateRecord(code);
            // The message goes in both FormatItems and OtherData["Message"].
            rv.FormatItems.Add(fail.Message);
            rv.OtherData.Add("Exception", fail.ToString());
            rv.OtherData.Add("Reason", fail.GetType().Name);
            rv.OtherData.Add("Message", fail.Message);
            return rv;
        }

        /// <summary>
        /// Creates a new instance of the <see cref="ReturnRecord"/> class
        /// with an exception.
        /// </summary>
        /// <param name="fail">Exception that was raised</param>
        /// <returns>A ReturnRecord object</returns>
        public static ReturnRecord CreateRecord(Exception fail)
        {
            // Exception-only records always carry LicensingAdminStatus.ExceptionThrown.
            return CreateRecord(fail, LicensingAdminStatus.ExceptionThrown);
        }

        /// <summary>
        /// Determines if the record return type and value correctly match
        /// the desired test value.
        /// </summary>
        /// <remarks>
        /// Public rather than internal so PowerShell will be able to
        /// invoke it.
        /// </remarks>
        /// <param name="code">enum value being tested for</param>
        /// <returns>true if the value was found.</returns>
        public bool Matches(Enum code)
        {
            // The member name must always match, but a value named "Success" matches whatever enum
            // type the record holds, so a Success record matches LicensingAdminStatus.Success.
            return this.ReturnValue == code.ToString() &&
                (this.ReturnType == code.GetType().ToString() || this.ReturnValue == LicensingAdminStatus.Success.ToString());
        }

        /// <summary>
        /// true if the class is equal to another object
        /// </summary>
        /// <remarks>Override from Object</remarks>
        /// <param name="obj">Other object to compare</param>
        /// <returns>true if the objects are equal</returns>
        public override bool Equals(object obj)
        {
            ReturnRecord rhs = obj as ReturnRecord;
            if (null == rhs)
            {
                return false;
            }

            // Only type and value count; FormatItems and OtherData are ignored, and unlike Matches
            // there is no Success exception.
            return (rhs.ReturnValue == this.ReturnValue) &&
                (rhs.ReturnType == this.ReturnType);
        }

        /// <summary>
        /// Computes a hash code for this object.
        /// </summary>
        /// <remarks>Override from Object</remarks>
        /// <returns>An integer code</returns>
        public override int GetHashCode()
        {
            // Hashes the same two fields Equals compares, so equal records share a hash.
            return this.ReturnType.GetHashCode() ^ this.ReturnValue.GetHashCode();
        }
    }
}
