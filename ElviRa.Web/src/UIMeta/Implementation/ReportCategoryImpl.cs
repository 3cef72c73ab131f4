/*
 * Entity implementation of ReportCategory with change-announcing Name, Description and Active
 * setters plus two entity vectors. ReportPages has empty Connect and Disconnect hooks, so it only
 * holds pages. Overviews keeps both sides in step: its hooks tell each overview to add or remove
 * this category, and the explicit IReportCategory methods let code working from an overview change
 * this category's vector.
 */
using System;
using ElviRa.EntityStorage;
using ElviRa.EntityStorage.Impl;

namespace ElviRa.Web.UIMeta.Implementation {
    [ImplementsEntity(typeof(ReportCategory))]
    internal sealed class ReportCategoryImpl : EntityImpl<ReportCategory>, ReportCategory, IReportCategory {
        
        /// <summary>
        /// Both vectors are built here and the fields are readonly, so ReportPages and Overviews
        /// never return null.
        /// </summary>
        public ReportCategoryImpl(string id, IEntityRepository repository) : base(id, repository) {
            _ReportPages = new ReportPagesVector(this, repository);
            _Overviews = new OverviewsVector(this, repository);
        }

        // ReportPages
        #region ElviRa.Web.UIMeta.ReportCategory.ReportPages partial

        private readonly ReportPagesVector _ReportPages;
		/// <summary>
		/// The backing ReportPagesVector itself is returned, so callers edit it directly.
		/// </summary>
		public Vector<ReportPage> ReportPages {
            get {
                return _ReportPages;
            }
        }
        
        private sealed class ReportPagesVector : EntityVector<ReportCategory, ReportPage> {
            public ReportPagesVector(ReportCategory thisEntity, IEntityRepository repository) : base(thisEntity, repository) { }

            /// <summary>
            /// Nothing is done to the page when it is linked or unlinked.
            /// </summary>
            protected override void Connect(ReportPage value) {
            }

            protected override void Disconnect(ReportPage value) {
            }
        }

        #endregion

        // Overviews
        #region ElviRa.Web.UIMeta.ReportCategory.Overviews partial

        private readonly OverviewsVector _Overviews;
		public Vector<ReportOverview> Overviews {
            get {
                return _Overviews;
            }
        }
        
        private sealed class OverviewsVector : EntityVector<ReportCategory, ReportOverview> {
            public OverviewsVector(ReportCategory thisEntity, IEntityRepository repository) : base(thisEntity, repository) { }

            /// <summary>
            /// _thisEntity is the category this vector belongs to, as given to the base
            /// constructor.
            /// </summary>
            protected override void Connect(ReportOverview value) {
                ((IReportOverview)value).AddToCategories(_thisEntity);
            }

            protected override void Disconnect(ReportOverview value) {
                ((IReportOverview)value).RemoveFromCategories(_thisEntity);
            }
        }

        /// <summary>
        /// Reachable only through an IReportCategory reference; these add or remove an overview in
        /// this category's vector.
        /// </summary>
        void IReportCategory.AddToOverviews(ReportOverview value) {
            _Overviews.Add(value);
        }
	    
        void IReportCategory.RemoveFromOverviews(ReportOverview value) {
            _Overviews.Remove(value);
        }

        #endregion

        // Name
        #region ElviRa.Web.UIMeta.BaseDomainObject.Name (String) partial

        private string _Name;
		/// <summary>
		/// Same pattern as BaseDomainObjectImpl: AnnounceChanged fires only when the value differs.
		/// </summary>
		public string Name {
            get {
                return _Name;
            }
            set {
                if (value == _Name)
                    return;
               _Name = value;
                AnnounceChanged();
            }
        }
        
        #endregion

        // Description
        #region ElviRa.Web.UIMeta.BaseDomainObject.Description (String) partial

        private string _Description;
		public string Description {
            get {
                return _Description;
            }
            set {
                if (value == _Description)
                    return;
               _Description = value;
                AnnounceChanged();
            }
        }
        
        #endregion

        // Active
        #region ElviRa.Web.UIMeta.BaseDomainObject.Active (Predicate) partial

        private Predicate _Active;
		public Predicate Active {
            get {
                return _Active;
            }
            set {
                // This is a reference comparison, since Predicate is an interface type.
                if (value == _Active)
                    return;
               _Active = value;
                AnnounceChanged();
            }
        }
        
        #endregion

    }
}
