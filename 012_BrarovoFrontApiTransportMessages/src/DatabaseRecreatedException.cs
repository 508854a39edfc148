/*
 * Exception type that takes a message and an inner exception and passes both unchanged to the base
 * Exception constructor.
 */
using Brarovo.Front.Api.Transport.Infrastructure;
using System;

namespace Brarovo.Front.Api.Transport.MessagesQueue
{
    using System;

    public class DatabaseRecreatedException : Exception
    {
        public DatabaseRecreatedException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
}
