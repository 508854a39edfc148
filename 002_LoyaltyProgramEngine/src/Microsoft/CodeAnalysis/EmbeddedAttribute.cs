/*
 * Declares an empty, sealed, internal attribute class, with warnings suppressed for the file.
 */
#pragma warning disable
namespace Microsoft.CodeAnalysis
{
    internal sealed class EmbeddedAttribute : global::System.Attribute
    {
    }
}
