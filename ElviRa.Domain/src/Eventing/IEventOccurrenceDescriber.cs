namespace ElviRa.Domain.Eventing
{
    /// <summary>
    /// Understands what it means to describe an EventOccurrence in an appropriate, efficient manner.
    /// </summary>
    public interface IEventOccurrenceDescriber
    {
        /// <summary>
        /// Lists the attributes to load up front so that the long and short descriptions can be
        /// built without extra queries.
        /// </summary>
        AttributeSelection GetLongNeeds(IEventDefinition eventDefinition);

        AttributeSelection GetShortNeeds(IEventDefinition eventDefinition);

        /// <summary>
        /// Receives the asset before and after the event to describe what changed.
        /// </summary>
        string GetTheLongOfIt(Asset before, Asset after, IEventDefinition eventDefinition, Subscription subscription);

        string GetTheShortOfIt(Asset before, Asset after, IEventDefinition eventDefinition, Subscription subscription);
    }
}
