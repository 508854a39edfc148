/*
 * Printer reference contract: serializable through ISerializable, an IEntity, and exposing a
 * read-only configuration flag.
 */
using System.Runtime.Serialization;
using Brarovo.Front.Api.Data.Common;

namespace Brarovo.Front.Api.Data.Print
{
    public interface IPrinterRef : ISerializable, IEntity
    {
        bool CheckIsConfigured { get; }
    }
}
