using System;

namespace jalneLio.Common
{
    /// <summary>
    /// An exception that carries a message fit to show to the end user.
    /// </summary>
    public interface IEndUserException
    {
        string EndUserMessage { get; }

        Exception BaseException { get; }
    }
}
