using System;

namespace Obrotro.Diagnostics
{
    /// <summary>
    /// Traces the entry into a function and, when disposed, the exit from it
    /// </summary>
    public sealed class WSLFunctionTrace : IDisposable
    {
        /// <summary>
        /// A single Trace is shared by all instances, and its prefix comes from this class.
        /// </summary>
        private static readonly Trace FunctionTrace = new Trace(typeof(WSLFunctionTrace));
        private readonly string functionName;

        public WSLFunctionTrace(string functionName)
        {
            this.functionName = functionName;
            FunctionTrace.TraceMsg("Enter {0}", functionName);
        }

        /// <summary>
        /// Use this in a using block so the exit line is written even when the function throws.
        /// </summary>
        public void Dispose()
        {
            FunctionTrace.TraceMsg("Exit {0}", functionName);
        }
    }
}
