/*
 * Implements the intermediate stream-request step without applying any scope. Every method ignores
 * its arguments and returns the wrapped request unchanged. A chain such as InSpace(...) therefore
 * reaches the underlying request with no space, room, author, mention, search or ownership
 * restriction added.
 */
namespace ElviRa.Web.Models {
    public class SkippingStreamRequest<T> : IIntermediateStreamRequest<T> where T : new() {
        private readonly IStreamRequest<T> _actualRequest;

        public SkippingStreamRequest(IStreamRequest<T> actualRequest) {
            _actualRequest = actualRequest;
        }

        /// <summary>
        /// The arguments are never read, so empty or null token arrays behave the same as real
        /// ones.
        /// </summary>
        public IStreamRequest<T> InSpace(params string[] oidTokens) {
            return _actualRequest;
        }

        public IStreamRequest<T> InTeamRoom(string oidToken) {
            return _actualRequest;
        }

        public IStreamRequest<T> InPlanningRoom(string oidToken) {
            return _actualRequest;
        }

        public IStreamRequest<T> AuthoredBy(params string[] oidTokens) {
            return _actualRequest;
        }

        public IStreamRequest<T> Mentions(params string[] oidTokens) {
            return _actualRequest;
        }

        public IStreamRequest<T> Involving(params string[] oidTokens) {
            return _actualRequest;
        }

        public IStreamRequest<T> InConversationContainingExpression(params string[] oidTokens) {
            return _actualRequest;
        }

        /// <summary>
        /// The query text is discarded; the wrapped request is returned without a search filter.
        /// </summary>
        public IStreamRequest<T> Search(string query) {
            return _actualRequest;
        }

        public IStreamRequest<T> MyStream() {
            return _actualRequest;
        }

        public IStreamRequest<T> OnlyMine() {
            return _actualRequest;
        }
    }
}
