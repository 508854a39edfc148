namespace Quarimex.Pos.Contracts.Data
{
    /// <summary>
    /// A POS request whose cached answer depends on an order
    /// </summary>
    public interface IOrderDependentPosCacheRequest
    {
    }
}
