/*
 * Wraps any failure raised while sending mail, keeping it as the inner exception behind a fixed
 * message.
 */
using System;

namespace ElviRa
{
    public class EmailSendException : Exception
    {
        public EmailSendException(Exception exception)
            : base("Error occurred while attempting to send e-mail", exception)
        {
        }
    }
}
