/*
 * Declares an internal attribute that can be applied once per module and is not inherited; it
 * stores the integer passed to its constructor as Version.
 */
#pragma warning disable
namespace System.Runtime.CompilerServices {
    [AttributeUsage(
        AttributeTargets.Module,
        AllowMultiple = false,
        Inherited = false)
    ]
    internal sealed class RefSafetyRulesAttribute : Attribute
    {
        public RefSafetyRulesAttribute(int a) => Version = a;
        public int Version { get; }
    }
}
