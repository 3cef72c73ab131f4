/*
 * Entity for a report overview: a Categories link to ReportCategory kept on both sides, plus an
 * Analytics reference typed only as IEntity. CategoriesVector pushes each add and remove to the
 * category through IReportCategory. The explicit IReportOverview methods let the other side change
 * Categories directly.
 */
namespace ElviRa.Web.UIMeta.Implementation {
    using ElviRa.EntityStorage;
    using ElviRa.EntityStorage.Impl;
    using ElviRa.Web;
    using ElviRa.Web.Util;

    [ImplementsEntityAttribute(typeof(ReportOverview))]
    sealed class ReportOverviewImpl : EntityImpl<ReportOverview>, ReportOverview, IReportOverview {
        sealed class CategoriesVector : EntityVector<ReportOverview, ReportCategory> {
            public CategoriesVector(ReportOverview thisEntity, IEntityRepository repository) : base(thisEntity, repository){}
        
			/// <summary>
			/// Adding a category here makes that category record this overview through
			/// AddToOverviews, and Disconnect reverses it with RemoveFromOverviews.
			/// </summary>
			protected override void Connect(ReportCategory value) {
				((IReportCategory)value).AddToOverviews(_thisEntity);
			}
			protected override void Disconnect(ReportCategory value) {
				((IReportCategory)value).RemoveFromOverviews(_thisEntity);
			}
        }
        readonly CategoriesVector _Categories;
        public ReportOverviewImpl(string id, IEntityRepository repository) : base(id, repository) {
            _Categories = new CategoriesVector(this, repository);
        }
        public Vector<ReportCategory> Categories {
            get {
                return _Categories;
            }
        }
        void IReportOverview.AddToCategories(ReportCategory value) {
            _Categories.Add(value);
        }

        void IReportOverview.RemoveFromCategories(ReportCategory value) {
            _Categories.Remove(value);
        }

        IEntity _Analytics;
        /// <summary>
        /// Analytics is typed as plain IEntity, so any entity kind can be stored here; only a
        /// different value reaches AnnounceChanged.
        /// </summary>
        public IEntity Analytics {
            get {
                return _Analytics;
            }
            set {
                if (value == _Analytics) {
                    return;
                }
                _Analytics = value;
                AnnounceChanged();
            }
        }
    }
}
