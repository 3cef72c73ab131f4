/*
 * Exception for Ideas failures; the base receives the message with a newline appended.
 */
namespace ElviRa.Domain.Ideas
{
    using System;

    public class IdeasException : V1Exception
    {
        public IdeasException(string message, Exception innerException) : base(message + Environment.NewLine, innerException)
        {
        }
    }
}
