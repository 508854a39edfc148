/*
 * The base for operation factories, exposing a prefix for log lines.
 */
namespace LoyaltyProgramEngine
{
    internal interface IOperationFactory
    {
        string LogPrefix { get; }
    }
}
