/*
 * An event definition tied to the operation it relates to.
 */
namespace ElviRa
{
    public interface IOperationEventDefinition : IEventDefinition
    {
        IOperation RelevantOperation { get; }
    }
}
