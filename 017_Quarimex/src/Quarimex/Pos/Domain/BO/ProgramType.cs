/*
 * Five program kinds; Money is value zero, so it is the default.
 */
namespace Quarimex.Pos.Domain.BO
{
    public enum ProgramType
    {
        Money,
        Bonus,
        Product,
        Discount,
        Certificate
    }
}
