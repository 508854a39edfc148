/*
 * Three sex values; NotSpecified is zero, so it is the default.
 */
namespace Quarimex.Pos.Domain.BO
{
    /// <summary>
    /// Пол
    /// </summary>
    public enum Sex
    {
        NotSpecified,
        Male,
        Female
    }
}
