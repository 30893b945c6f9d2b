/*
 * Holds one static Trace object built for a nested module type and forwards error and message
 * calls to it with the same arguments.
 */
using System;
using Obrotro.Diagnostics;

namespace WSL.SDK.Client
{
    internal static class WSLTrace
    {
        public static Trace Instance { get { return _instance; } }
        [TracingModule("WSL_CLIENT_DOTNET", "02FA4F22-3C63-47C1-923F-0F37F562D414")]
        private sealed class WSLTraceModule : TraceModule { }
        /// <summary>
        /// Created once when the type is initialized; Instance returns this same object.
        /// </summary>
        private static readonly Trace _instance = new Trace(typeof(WSLTraceModule));

        public static void TraceErr(string msg)
        {
            _instance.TraceErr(msg);
        }

        /// <summary>
        /// A call with exactly one argument binds here rather than to the params overload, so no
        /// object array is built for it.
        /// </summary>
        public static void TraceErr(string msg, Object arg0)
        {
            _instance.TraceErr(msg, arg0);
        }

        public static void TraceErr(string msg, params Object[] args)
        {
            _instance.TraceErr(msg, args);
        }

        public static void TraceMsg(string msg)
        {
            _instance.TraceMsg(msg);
        }

        public static void TraceMsg(string msg, Object arg0)
        {
            _instance.TraceMsg(msg, arg0);
        }

        /// <summary>
        /// A call with exactly two arguments binds here, which likewise avoids the params array.
        /// </summary>
        public static void TraceMsg(string msg, Object arg0, Object arg1)
        {
            _instance.TraceMsg(msg, arg0, arg1);
        }

        public static void TraceMsg(string msg, params Object[] args)
        {
            _instance.TraceMsg(msg, args);
        }
    }
}
