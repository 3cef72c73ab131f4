/*
 * Loads no template set for culture "en" exactly. Any other culture, including "en-US", gets a
 * OneOffTemplateSet built from the constructor's tag and null.
 */
using ElviRa.Localization;
using ElviRa.Web.Util.Localization;

namespace ElviRa.Web.Util
{
    internal class RemoveNonEnglishTemplateProvider : ITemplateProvider
    {
        private string tag;

        public RemoveNonEnglishTemplateProvider(string tag) 
        {
            this.tag = tag;
        }

        public ITemplateSet Load(string culture)
        {
            if (culture == "en")
            {
                return null;
            }
            return new OneOffTemplateSet(tag, null);
        }
    }
}
