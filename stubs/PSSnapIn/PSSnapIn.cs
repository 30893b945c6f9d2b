// Stand-in for Windows PowerShell's PSSnapIn base class, which PowerShell 7 does not have.
// It holds only the members that SnapIn.cs overrides; registering a snap-in needs Windows PowerShell.
namespace System.Management.Automation
{
    public abstract class PSSnapIn
    {
        public abstract string Name { get; }

        public abstract string Vendor { get; }

        public abstract string Description { get; }
    }
}
