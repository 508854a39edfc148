/*
 * A connection to the fiscal register that must be connected before any command is executed. Each
 * command returns a parsed typed response or throws, and disposing closes the connection.
 */
using System;
using System.Threading;

namespace Brarovo.Front.Api.MStarFiscalRegister.Driver
{
    internal interface IAlfaConnection : IDisposable
    {
        void Connect();

        TPacket ExecuteCommand<TPacket>(AlfaProtocolSendPacket packet, CancellationToken cancellationToken)
            where TPacket : AlfaProtocolRespPacket, new();

        bool Connected
        {
            get;
        }

        bool DebugMode
        {
            set;
        }
    }
}
