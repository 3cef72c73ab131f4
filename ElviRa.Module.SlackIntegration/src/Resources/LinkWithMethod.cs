/*
 * HAL link that also carries an HTTP method, so clients can see which verb each advertised
 * endpoint expects.
 */
using WebApi.Hal;

namespace ElviRa.Module.SlackIntegration.Resources
{
    public class LinkWithMethod: Link
    {
        public string Method { get; set; }

        public LinkWithMethod(string method, string rel, string href, string title = null)
            : base(rel, href, title)
        {
            Method = method;
        }

    }

}
