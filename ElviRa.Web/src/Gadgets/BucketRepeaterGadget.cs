/*
 * Renders a row of bucket gadgets, one per bucket oid from the pager controller, under a summary
 * and a pager/action bar, all inside a div that acts as a drag-and-drop target. InternalConfigure
 * moves an incoming "Page" parameter into "LastPage" and _pageTo. DesiredPage then feeds that page
 * to the lazily created BucketPagerController, so configuration must happen before TopLevelElement
 * is read. Subclasses supply the child items, the bucket query, the bucket gadget type, the
 * summary, the action menu and the asset type. Sync channels are registered on every render but
 * announced only when the render is not a page change.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using ElviRa.Utility.Extensions;
using ElviRa.Web.Controls;
using ElviRa.Web.Injection;
using ElviRa.Web.Settings;

namespace ElviRa.Web.Gadgets
{
    [Settings(typeof(StubSettings))]
    public abstract class BucketRepeaterGadget : ScheduleBaseGadget, INeedSecurityProvider
    {
        /// <summary>
        /// Set only by InternalConfigure when a "Page" parameter arrived in this request; a
        /// non-null value is what IsChangingPage reports as a page change in progress.
        /// </summary>
        protected int? _pageTo;

        protected abstract IRenderable CreateActionMenu();
        protected abstract Type BucketGadgetType { get; }
        protected abstract IRenderable CreateSummary();
        protected abstract AssetList ChildItems();
        protected abstract AssetList QueryForBuckets(IEnumerable<Oid> bucketOids);
        protected abstract IAssetType AssetType();

        protected override ICompositeRenderable TopLevelElement
        {
            get
            {
                SetParameters();
                ScriptSite.Uses("V1.Html.Drag");
                ScriptSite.Uses("V1.Gadgets.Grid");
                // Announcements happen only on a render the pager did not trigger, while the
                // registration below runs either way.
                if (!IsChangingPage)
                {
                    if (Parameters["SourceSyncChannel"] != null)
                    {
                        AnnounceSync((string)Parameters["SourceSyncChannel"]);
                    }
                    AnnounceSync(Settings.SyncChannel.OrElse("GadgetSync"));
                }
                RegisterSync(Settings.SyncChannel.OrElse("GadgetSync"));
                var div = new V1Div("dragzone");
                // Children are added in this order: summary, then the pager bar, then the bucket
                // grid.
                div.AddControl(CreateSummary(), CreatePager(), CreateBuckets());
                AddStandardAttributes(div);
                AddDragAttributes(div);
                return div;
            }
        }

        protected virtual ButtonClass.ButtonType CreateActionMenuButtonType
        {
            get
            {
                return ButtonClass.ButtonType.create;
            }
        }

        protected override string GadgetClass
        {
            get
            {
                return base.GadgetClass + " bucket-repeater";
            }
        }

        public ISecurityProvider SecurityProvider
        {
            protected get;
            set;
        }

        int? DesiredPage
        {
            get
            {
                // A page chosen in this request wins; otherwise the page remembered in "LastPage"
                // from an earlier request is reused, and if both are null the controller gets
                // null.
                return _pageTo ?? (int?)Parameters["LastPage"];
            }
        }

        protected bool IsChangingPage
        {
            get
            {
                return _pageTo != null;
            }
        }

        BucketPagerController _bucketPagerController;
        protected BucketPagerController BucketPagerController
        {
            get
            {
                // Built on first access and cached, so ChildItems() and DesiredPage are read once
                // per instance, and CreatePager and CreateBuckets work from the same controller
                // and the same buckets.
                return _bucketPagerController ?? (_bucketPagerController = new BucketPagerController(ChildItems(), DesiredPage));
            }
        }

        protected override void InternalConfigure()
        {
            base.InternalConfigure();
            // "Page" is consumed here: it is removed so it is not applied again, and it is kept as
            // "LastPage" for later requests that carry no "Page". For example, Page=3 gives
            // LastPage=3 and _pageTo=3, so IsChangingPage is true.
            var page = (int?)Parameters["Page"];
            if (page != null)
            {
                Parameters.Remove("Page");
                Parameters["LastPage"] = page;
                _pageTo = page;
            }
        }

        protected virtual IRenderable CreatePager()
        {
            var bar = new ActionBar();
            bar.AddCenterControl(BucketPagerController.CreatePager(ScriptSite));
            bar.AddRightControl(CreateActionMenu());
            return bar;
        }

        private void AddDragAttributes(V1ControlRenderer div)
        {
            // DragTargetAssetOid returns Oid.Null unless a subclass overrides it.
            div.Attributes.Add("_v1_asset", DragTargetAssetOid().Token);
            div.Attributes.Add("_v1_type", AssetType().Token);
            div.Attributes.Add("ondragdrop", "V1Next.Gadgets.TimeboxBucket.DragDrop(this, drag)");
            div.Attributes.Add("dragtarget", "V1.Gadgets.Grid.DragTargetOn(this,drag,pagex,pagey,{Story:true,Defect:true,TestSet:true})");
        }

        protected virtual IRenderable CreateBuckets()
        {
            var grid = new GridTable();
            var tr = grid.NewRowInDefaultBody();
            var oids = BucketPagerController.Buckets;
            // Null oids are placeholder slots, so only the real oids go into a single query that
            // covers all buckets.
            var bucketAssets = QueryForBuckets(oids.Where(oid => !oid.IsNull));
            foreach (var bucketOid in oids)
            {
                // A null oid becomes an empty container, so there is still one cell per pager
                // slot; a real oid missing from the query result gets a null BucketAsset.
                IRenderable bucketElement = bucketOid.IsNull ?
                    new V1Container() :
                    BuildBucket(bucketOid, bucketAssets.FirstOrDefault(asset => asset.Oid == bucketOid));
                tr.NewCell("bucket").AddControl(bucketElement);
            }
            var div = new V1Div("buckets") { grid };
            // The "#" in the script is filled with the buckets div's ID, so the scroller is
            // registered on that div.
            ScriptSite.RegisterScript("V1.Html.Drag.RegisterScroller(#)", div.ID);
            return div;
        }

        protected IRenderable BuildBucket(Oid bucketOid, Asset bucketAsset)
        {
            // Each bucket gadget is created from parameters that carry the bucket token under
            // "Timebox"; the cast needs BucketGadgetType to derive from BucketGadget, or it throws
            // InvalidCastException.
            var gadgetParameters = new GadgetParameters(new Hashtable {{ "Timebox", bucketOid.Token }}) {GadgetType = BucketGadgetType};
            var gadget = (BucketGadget)gadgetParameters.Gadget;
            gadget.BucketAsset = bucketAsset;
            return gadget;
        }

        protected virtual Oid DragTargetAssetOid()
        {
            return Oid.Null;
        }
    }
}
