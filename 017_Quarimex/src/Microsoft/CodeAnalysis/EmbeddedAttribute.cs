#if !NET5_0_OR_GREATER
using System;

namespace Microsoft.CodeAnalysis
{
#pragma warning disable CS0436
    /// <summary>
    /// Declared internally so the attribute exists on .NET Framework 4.7.2, which does not ship it;
    /// CS0436 is silenced because another assembly may define the same type.
    /// </summary>
    internal sealed class EmbeddedAttribute : Attribute { public EmbeddedAttribute() { } }
#pragma warning restore CS0436
}

namespace System.Runtime.CompilerServices
{
#pragma warning disable CS0436
    [AttributeUsage(AttributeTargets.Module, AllowMultiple = false, Inherited = false)]
    internal sealed class RefSafetyRulesAttribute : Attribute
#pragma warning restore CS0436
    {
        /// <summary>
        /// Holds the number passed to the constructor.
        /// </summary>
        public readonly int Version;

        public RefSafetyRulesAttribute(Int32 l) => Version = l;
    }
}
#endif
