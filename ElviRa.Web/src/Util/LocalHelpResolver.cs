/*
 * Tells whether local help is installed by checking once for touchstone.txt in the mapped Help
 * folder; the answer is cached per instance.
 */
using System.IO;
using static ElviRa.Web.Helper;

namespace ElviRa.Web.Util
{
    public class LocalHelpResolver : ILocalHelpResolver
    {
        private bool? _helpExists;

        public bool HelpExists =>
            _helpExists ?? (_helpExists = File.Exists(
                                           Path.Combine(MapPath("Help"), "touchstone.txt"))).Value;
    }
}
