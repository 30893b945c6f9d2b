using System;
using System.Globalization;
using System.Reflection;

namespace Obrotro.Diagnostics
{
    /// <summary>
    /// Base of the types that name a tracing module
    /// </summary>
    public abstract class TraceModule
    {
    }

    /// <summary>
    /// Names a tracing module; the guid identifies it to the maker's trace tools
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class TracingModuleAttribute : Attribute
    {
        public string Name { get; private set; }

        public TracingModuleAttribute(string name, string guid)
        {
            Name = name;
        }
    }

    /// <summary>
    /// Writes messages of one module to System.Diagnostics.Trace, prefixed with the module name
    /// </summary>
    public class Trace
    {
        private readonly string moduleName;

        public Trace(Type moduleType)
        {
            var attribute = moduleType.GetCustomAttribute<TracingModuleAttribute>();
            // Without the attribute, the type's own name becomes the message prefix.
            moduleName = attribute != null ? attribute.Name : moduleType.Name;
        }

        public void TraceMsg(string format, params object[] args)
        {
            System.Diagnostics.Trace.WriteLine(moduleName + ": " + Format(format, args));
        }

        public void TraceErr(string format, params object[] args)
        {
            System.Diagnostics.Trace.WriteLine(moduleName + ": ERROR: " + Format(format, args));
        }

        private static string Format(string format, object[] args)
        {
            // With no arguments the format is written as is, so braces in a plain message do not
            // make string.Format throw.
            return args.Length == 0 ? format : string.Format(CultureInfo.InvariantCulture, format, args);
        }
    }
}
