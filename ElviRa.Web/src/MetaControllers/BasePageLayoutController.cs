/*
 * Shared base for page layout controllers. It holds the layout entity, the page being rendered and
 * a localizer. It builds the page title from localized resources, while subclasses decide whether
 * the sidebar and project bar are hidden.
 */
using ElviRa.Web.Injection;
using ElviRa.EntityStorage;
using System;
using ElviRa.Web.UIMeta;
using ElviRa.Web.Util;

namespace ElviRa.Web.MetaControllers
{
    public abstract class BasePageLayoutController<LayoutType> : INeedLocalizer, INeedEntity where LayoutType : PageLayout
    {
        protected Page _currentPage = null;
        protected LayoutType _layout;
        protected ILocalizer _localizer;

        /// <summary>
        /// The cast fails unless the entity is of the subclass's layout type.
        /// </summary>
        public IEntity Entity { set { _layout = (LayoutType)value; } }
        public ILocalizer Localizer { get { return _localizer; } set { _localizer = value; } }

        public Page CurrentPage
        {
            get
            {
                return _currentPage;
            }
            set
            {
                // The cast to PageLayout makes the check compare against the base layout type. A
                // page that uses a different layout object is rejected with an exception and does
                // not replace the current page.
                var layout = (PageLayout)_layout;
                if (value.Layout != layout)
                {
                    throw new ArgumentException("It ain't my page!");
                }
                _currentPage = value;
            }
        }

        public virtual string PageTitle
        {
            get
            {
                // For example, a page titled Home resolves "Home'PageTitle" and then
                // "PageTitleSuffix", giving "<home text> <suffix text>". If the page has no title,
                // its ID is used as the key prefix.
                string pageLabel = (CurrentPage.Title ?? CurrentPage.ID) + "'PageTitle";
                return string.Concat(_localizer.Resolve(pageLabel), " ", _localizer.Resolve("PageTitleSuffix"));
            }
        }

        public abstract bool HideSidebar { get; }
        public abstract bool HideProjectBar { get; }
        public bool HasPrintOption { get { return _currentPage.HasPrintOption; } }
    }
}
