/*
 * Contract for a cache that drops entries per order request or clears entirely.
 */
using Quarimex.Pos.Contracts.Data;

namespace Quarimex.Pos.Host
{
    internal interface IOrderDependentCache
    {
        void Remove(IOrderDependentPosCacheRequest request);
        void Reset();
    }
}
