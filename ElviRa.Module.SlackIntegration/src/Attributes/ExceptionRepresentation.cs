/*
 * Holds the list of error messages that the exception filter returns as the error response body.
 * The single-string constructor wraps its message in a one-element list.
 */
using System.Collections.Generic;

namespace ElviRa.Module.SlackIntegration.Attributes
{
    public class ExceptionRepresentation
    {
        public IList<string> Errors { get; private set; }

        public ExceptionRepresentation(string error)
        {
            Errors = new List<string>{error};
        }

        public ExceptionRepresentation(IList<string> errors)
        {
            Errors = errors;
        }

    }
}
