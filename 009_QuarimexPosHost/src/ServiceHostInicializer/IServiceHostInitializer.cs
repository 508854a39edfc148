/*
 * Contract for building a WCF ServiceHost; Initialize returns the host it creates.
 */
using System.ServiceModel;

namespace Quarimex.Pos.Host.ServiceHostInicializer
{
    interface IServiceHostInitializer
    {
        ServiceHost Initialize();
    }
}
