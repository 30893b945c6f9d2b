/*
 * Gives the assembly one shared Trace, created for the nested marker type whose TracingModule
 * attribute supplies a module name and id. TraceError and TraceInformation pass plain strings on
 * to TraceErr and TraceMsg.
 */
using Obrotro.Diagnostics;

namespace Obrotro.Licensing.Admin.Base
{
    internal static class LocalTrace
    {
        private static readonly Trace TraceInstance = new Trace(typeof(LocalTraceModule));

        public static Trace Instance
        {
            get
            {
                return TraceInstance;
            }
        }

        public static void TraceError(string s)
        {
            TraceInstance.TraceErr(s);
        }

        public static void TraceInformation(string s)
        {
            TraceInstance.TraceMsg(s);
        }

        [TracingModule("Licensing_Admin", "D25DDCB0-4C16-4571-951C-4EEBAC0F4F54")]
        private sealed class LocalTraceModule : TraceModule { }
    }
}
