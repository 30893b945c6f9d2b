using System;
using System.Collections.Generic;
using System.Management.Automation;
using Obrotro.Licensing.Admin.Base;
using Obrotro.Licensing.Admin.SDK;

namespace Obrotro.Licensing.Admin.Cmdlets.Base
{
    /// <summary>
    /// Base cmdlet class for Licensing
    /// </summary>
    public abstract class BaseCmdlet : PSCmdlet
    {
        protected List<ErrorRecord> ErrorList = new List<ErrorRecord>();
        /// <summary>
        /// Static, so every cmdlet instance and every invocation in the process shares one
        /// SdkLogic.
        /// </summary>
        internal static SdkLogic Sdklogic = new SdkLogic();
        protected internal bool StopWriteVerbose { get; set; }

        #region Methods

        protected abstract ReturnRecord ProcessRecordInternal();

        /// <summary>
        /// Boiler plate code. Please put all logic in BeginProcessingInternal
        /// </summary>
        protected virtual void BeginProcessingInternal() { }

        /// <summary>
        /// Sealed so derived cmdlets keep the invocation trace and profiling; they override
        /// BeginProcessingInternal instead.
        /// </summary>
        protected sealed override void BeginProcessing()
        {
            LocalTrace.Instance.TraceMsg("Invocation.Line: " + MyInvocation.Line);
            using (new ProfileTracer("Begin processing: " + MyInvocation.MyCommand.Name))
            {
                BeginProcessingInternal();
            }
        }

        /// <summary>
        /// Boiler plate code to process the records given in the cmdlet.
        /// Please put all logic in ProcessRecordInternal
        /// </summary>
        protected sealed override void ProcessRecord()
        {
            using (new ProfileTracer("Process record: " + MyInvocation.MyCommand.Name))
            {
                // This writes directly rather than through VerboseWriter, so StopWriteVerbose does
                // not suppress it.
                WriteVerbose(ParameterSetName);

                var returnRecord = ProcessRecordInternal();

                // Any status other than Success ends the pipeline with a terminating error. The
                // error id is the status appended to the fixed prefix.
                if (!returnRecord.Matches(LicensingAdminStatus.Success))
                {
                    ThrowTerminatingError(
                        new ErrorRecord(
                            new InvalidOperationException(returnRecord.ReturnValue),
                            "Obrotro.PowerShell.LicensingAdminStatus." + returnRecord.ReturnValue,
                                ErrorCategory.InvalidOperation,
                                    MyInvocation.MyCommand.Name));
                }
            }
        }

        /// <summary>
        /// Boiler plate code to cleanup and close connections
        /// </summary>
        protected sealed override void EndProcessing()
        {
            using (new ProfileTracer("End processing: " + MyInvocation.MyCommand.Name))
            {
                EndProcessingInternal();
            }
        }

        /// <summary>
        /// Boiler plate code to close connection, close file stream etc.
        /// </summary>
        protected virtual void EndProcessingInternal() { }

        /// <summary>
        /// Write messages out to the host application as well as the trace
        /// </summary>
        /// <param name="message">The message to write out</param>
        internal void VerboseWriter(string message)
        {
            // StopWriteVerbose silences only host output; the message still always reaches the
            // trace.
            if (!StopWriteVerbose)
                WriteVerbose(message);
            LocalTrace.Instance.TraceMsg("{0}", message);
        }

        #endregion
    }
}
