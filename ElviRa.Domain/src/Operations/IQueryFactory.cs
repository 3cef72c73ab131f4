namespace ElviRa.Domain.Operations
{
    /// <summary>
    /// The SmtpMessageFormatter has responsibility for the layout fo the outgoing email, but
    /// the message and recipient / addressee formatting up to this point have been anonymous
    /// black boxes. This factory enables IQuery to be built for senders across the architecture
    /// so that the SmtpMessageFormat can determine what it needs from the query.
    /// </summary>
    public interface IQueryFactory
    {
        /// <summary>
        /// Builds the query the SMTP formatter reads, so the formatter can choose the attributes it
        /// needs.
        /// </summary>
        IQuery2 BuildQueryFor(Oid _oid);
    }
}
