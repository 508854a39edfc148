/*
 * Comparison operators plus Multiply. Equal is 0 here but 5 in CompareOperationType, so an integer
 * cast between the two enums changes the operator.
 */
namespace LoyaltyProgramEngine.Conditions
{
    // НЕ ИЗМЕНЯТЬ ЗАПИСЬ, НАСЛЕДУЕТСЯ
    public enum CompareOperationTypeWithMultiply
    {
        Equal           = 0,

        Greater         = 1,
        GreaterOrEqual  = 2,
        Less            = 3,
        LessOrEqual     = 4,

        Multiply        = 5
    }
}
