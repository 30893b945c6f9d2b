using System;
using System.Diagnostics;

namespace Obrotro.Licensing.Admin.Base
{
    /// <summary>
    /// Traces the name of a piece of work and, when disposed, the time it took
    /// </summary>
    internal sealed class ProfileTracer : IDisposable
    {
        private readonly string name;
        /// <summary>
        /// The stopwatch starts when the tracer is constructed, so the time traced on Dispose
        /// covers everything from construction until then.
        /// </summary>
        private readonly Stopwatch stopwatch = Stopwatch.StartNew();

        public ProfileTracer(string name)
        {
            this.name = name;
            LocalTrace.Instance.TraceMsg("{0}: start", name);
        }

        public void Dispose()
        {
            LocalTrace.Instance.TraceMsg("{0}: {1} ms", name, stopwatch.ElapsedMilliseconds);
        }
    }
}
