/*
 * Extension methods convert the domain ClientProtocol enum to and from two contract enums of the
 * same name, one in the Pos contracts and one in the Server contracts, by passing the source and
 * target types to EnumUtils.Convert.
 */
using Quarimex.Pos.Domain.BO;
using jalneLio.Common;

namespace Quarimex.Pos.Converters
{
    public static class ClientProtocolConverter
    {
        public static ClientProtocol ToBo(this Quarimex.Pos.Contracts.Data.ClientProtocol clientProtocol)
        {
            return EnumUtils.Convert<Quarimex.Pos.Contracts.Data.ClientProtocol, ClientProtocol>(clientProtocol);
        }

        public static ClientProtocol ToBo(this Quarimex.Server.Contracts.Data.ClientProtocol clientProtocol)
        {
            return EnumUtils.Convert<Quarimex.Server.Contracts.Data.ClientProtocol, ClientProtocol> (clientProtocol);
        }

        /// <summary>
        /// Both outbound methods take the same parameter type, so they need distinct names; C#
        /// cannot overload on return type alone.
        /// </summary>
        public static Quarimex.Server.Contracts.Data.ClientProtocol ToApiDto(this ClientProtocol clientProtocol)
        {
            return EnumUtils.Convert<ClientProtocol, Quarimex.Server.Contracts.Data.ClientProtocol>(clientProtocol);
        }

        public static Quarimex.Pos.Contracts.Data.ClientProtocol ToDto(this ClientProtocol clientProtocol)
        {
            return EnumUtils.Convert<ClientProtocol, Quarimex.Pos.Contracts.Data.ClientProtocol>(clientProtocol);
        }
    }

}
