/*
 * Provides an abstract bucket gadget and a pager controller that splits a list of assets into
 * pages of four. The gadget receives its services through settable properties from the implemented
 * interfaces and adds a "bucket" CSS class. The controller reads each asset's Oid and AssetState
 * once, at construction. When no page is requested, it opens the page holding the first Active
 * asset, else the first Future one, else page 0. Buckets and CreatePager both use PageStart and
 * PageSize, so the listed Oids and the pager always agree.
 */
using System.Linq;
using ElviRa.EntityStorage;
using ElviRa.Meta;
using ElviRa.Utility.Extensions;
using ElviRa.Web.Injection;
using ElviRa.Web.Util;
using ElviRa.Web.Visibility;

namespace ElviRa.Web.Gadgets
{
    public abstract class BucketGadget : Gadget, INeedVisibilityManager, INeedMetaModel, INeedDataRetriever, INeedLocalizer, INeedEffortTrackingSetting, INeedUserEntitySpace, INeedUIFactory, INeedColumnManager, INeedFilterMeta
    {
        public IVisibilityManager VisibilityManager { get; set; }
        public IMetaModel MetaModel { get; set; }
        public IDataRetriever DataRetriever { get; set; }
        public ILocalizer Localizer { get; set; }
        public bool EffortTrackingSetting { get; set; }        
        public IEntitySpace UserEntitySpace { get; set; }
        public IUIFactory UIFactory { get; set; }
        public IColumnManager ColumnManager { get; set; }

        internal Asset BucketAsset { get; set; }

        protected override string GadgetClass
        {
            // Appends to the base class string rather than replacing it, so styles tied to the
            // base gadget class still apply.
            get { return base.GadgetClass + " bucket"; }
        }
    }

    public class BucketPagerController
    {
        private readonly System.Collections.Generic.ICollection<Bucket> _buckets;
        private readonly int? _requestedPage;

        private class Bucket {
            public Oid Oid;
            public AssetState AssetState;
        }
        
        public BucketPagerController(AssetList assetList, int? requestedPage) {
            _buckets = assetList.Select(asset =>
                new Bucket {
                    Oid = asset.Oid, 
                    AssetState = (AssetState) asset.GetAttribute("AssetState").Value
                }).ToList();
            _requestedPage = requestedPage;
        }

        public System.Collections.Generic.IEnumerable<Oid> Buckets {
            get {
                // PageStart never exceeds the count, so this is never negative. For example, 10
                // buckets on page 2 gives start 8, then min(2, 4) = 2 Oids, padded with two
                // Oid.Null to fill the page.
                int bucketsInPage = System.Math.Min(_buckets.Count - PageStart, PageSize);
                return _buckets
                    .Skip(PageStart)
                    .Take(bucketsInPage)
                    .Select(bucket => bucket.Oid)
                    .Pad(PageSize, Oid.Null);
            }
        }

        private int BestPage {
            get {
                // A result of -1 means no match, so the search falls back to Future and then to
                // index 0. An Active bucket at index 5 gives page 5 / 4 = 1.
                var bestIndex = _buckets.IndexOf(IsActive);
                if(bestIndex == -1) {
                    bestIndex = _buckets.IndexOf(IsFuture);
                }
                if (bestIndex == -1) {
                    bestIndex = 0;
                }
                return bestIndex / PageSize;
            }
        }
        
        private static bool IsFuture(Bucket bucket) {
            return bucket.AssetState == AssetState.Future;
        }

        private static bool IsActive(Bucket bucket) {
            return bucket.AssetState == AssetState.Active;
        }

        private int TargetPage {
            // A requested page, even 0, overrides the computed one. An over-large page is clamped
            // by PageStart and yields a page of only Oid.Null.
            get { return _requestedPage ?? BestPage; }
        }

        private int PageStart {
            get { return System.Math.Min(TargetPage * PageSize, _buckets.Count); }
        }

        private int PageSize {
            get { return 4; }
        }

        public Controls.IRenderable CreatePager(IScriptSite scriptSite) {
            return new Pager(_buckets.Count,  PageStart, PageSize, scriptSite);
        }
    }
}
