/*
 * Moves a member's weekly timesheet through submit, approve and their reversals by running
 * operations on a Timesheet asset found by member and begin date. A submitted timesheet is active
 * and an unsubmitted one is deleted. Approve inactivates the timesheet, and Unapprove looks for a
 * Closed one to reactivate. Submit first looks for a deleted timesheet to revive before creating a
 * new one, so the same member and date keep the same asset. The string overloads turn a member OID
 * token into an Oid and delegate. The remaining methods answer manager questions and list the
 * logged-in member with the members they manage.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ElviRa.Model;
using static ElviRa.Services;
using ElviRa.Web.Controllers;
using ElviRa.Web.Helpers;
using ElviRa.Web.ModelBuilders.Timesheets;

namespace ElviRa.Web.DomainServices {
    public class TimesheetService : ITimesheetService {
        private readonly ElviRa.Meta.IMetaModel _metaModel;
        private readonly IServices _services;
        private readonly IDataRetriever _retriever;
        /// <summary>
        /// The asset type and its four operations are resolved once in the constructor and reused
        /// by every call.
        /// </summary>
        private readonly ElviRa.IAssetType _timesheetAssetType;
        private readonly ElviRa.IOperation _undeleteOperation;
        private readonly ElviRa.IOperation _deleteOperation;
        private readonly ElviRa.IOperation _inactivateOperation;
        private readonly ElviRa.IOperation _reactivateOperation;
        private readonly ElviRa.Model.IOidBuilder _oidBuilder;
        private readonly ElviRa.Web.Helpers.IUrlHelper _urlHelper;

        public TimesheetService(ElviRa.Meta.IMetaModel metaModel, IServices services, IDataRetriever retriever, ElviRa.Model.IOidBuilder oidBuilder, ElviRa.Web.Helpers.IUrlHelper urlHelper) {
            _metaModel = metaModel;
            _services = services;
            _retriever = retriever;
            _oidBuilder = oidBuilder;
            _urlHelper = urlHelper;
            _timesheetAssetType = metaModel.GetAssetType("Timesheet");
            _deleteOperation = _timesheetAssetType.GetOperation("Delete");
            _undeleteOperation = _timesheetAssetType.GetOperation("Undelete");
            _inactivateOperation = _timesheetAssetType.GetOperation("Inactivate");
            _reactivateOperation = _timesheetAssetType.GetOperation("Reactivate");
        }

        public Oid Submit(Oid member, DateTime beginDate) {
            // Reviving a deleted timesheet rather than saving a new one avoids a second asset for
            // the same member and begin date.
            var existingTimesheetOid = FindExistingDeleted(member, beginDate);
            if (existingTimesheetOid != null) {
                _services.Execute(_undeleteOperation, existingTimesheetOid);
                // Momentless drops the moment from the OID, so callers get the same form as a
                // fresh save returns.
                return existingTimesheetOid.Momentless;
            }
            var timesheet = new StandardAsset(_timesheetAssetType);
            timesheet.SetAttributeValue("Member", member);
            timesheet.SetAttributeValue("BeginDate", beginDate);
            return _services.Save(timesheet);
        }

        public Oid Unsubmit(Oid member, DateTime beginDate) {
            var timesheetOid = FindExisting(member, beginDate);
            // Looks up the active timesheet; the state filter defaults to Active in FindExisting.
            _services.Execute(_deleteOperation, timesheetOid);
            return timesheetOid;
        }

        public Oid Approve(Oid member, DateTime beginDate) {
            var timesheetOid = FindExisting(member, beginDate);
            _services.Execute(_inactivateOperation, timesheetOid);
            return timesheetOid;
        }

        public Oid Unapprove(Oid member, DateTime beginDate) {
            // Approved timesheets are looked up as Closed, so only those can be reactivated here.
            var timesheetOid = FindExisting(member, beginDate, assetState: AssetState.Closed);
            _services.Execute(_reactivateOperation, timesheetOid);
            return timesheetOid;
        }

        public Oid Unapprove(string memberOidToken, DateTime beginDate) {
            var memberOid = _oidBuilder.BuildOidWith(memberOidToken);
            return Unapprove(memberOid, beginDate);
        }

        public Oid Submit(string memberOidToken, DateTime beginDate) {
            var memberOid = _oidBuilder.BuildOidWith(memberOidToken);
            return Submit(memberOid, beginDate);
        }

        public Oid Unsubmit(string memberOidToken, DateTime beginDate) {
            var memberOid = _oidBuilder.BuildOidWith(memberOidToken);
            return Unsubmit(memberOid, beginDate);
        }

        public Oid Approve(string memberOidToken, DateTime beginDate) {
            var memberOid = _oidBuilder.BuildOidWith(memberOidToken);
            return Approve(memberOid, beginDate);
        }

        public bool IsManager(Oid member) {
            var q = new Query2(member);
            // The @Any aggregate over non-Dead Members returns true when the member has at least
            // one such member under them.
            q.Select("Members[AssetState!='Dead'].@Any");
            var asset = _services.Retrieve(q).GetOnlyAsset();
            return (bool)asset.GetAttributeValue("Members[AssetState!='Dead'].@Any");
        }

        public bool HasManager(Oid member) {
            var q = new Query2(member);
            q.Select("Manager");
            var asset = _services.Retrieve(q).GetOnlyAsset();
            // A member with no manager yields Oid.Null for Manager, so the comparison gives false.
            return ((Oid)asset.GetAttributeValue("Manager")) != Oid.Null;
        }

        public IDictionary<string, MemberAvatarViewModel> ManagedMembersAndSelf(Oid loggedInMember) {
            var memberAssetType = _metaModel.GetAssetType("Member");
            var q = new Query2(memberAssetType);
            q.Select("ID");
            q.Select("Avatar");
            q.Select("Name");
            q.Select("Manager");
            q.FilterContext.Add("$LoggedInMember", loggedInMember);
            // The two terms are ORed, so a member matches by being the logged-in member or by
            // having them as Manager; with two direct reports the result holds three entries.
            var filters = q.Filter2.Or();
            filters.AddTokenTerm("ID=$LoggedInMember", memberAssetType);
            filters.AddTokenTerm("Manager=$LoggedInMember", memberAssetType);
            var avatarListModel = _retriever.Retrieve(q).Assets.ToList()
                .Select(asset => {
                    var avatar_oidToken = Helper.ToOid(asset.GetAttributeValue("Avatar")).Token;
                    var memberAvatarViewModel = new MemberAvatarViewModel {
                        avatarOidToken = avatar_oidToken,
                        avatarUrl = _urlHelper.Avatar(avatar_oidToken),
                        name = asset.GetAttributeValue("Name").ToString(),
                        oidToken = Helper.ToOid(asset.GetAttributeValue("ID")).Token,
                        manager = Helper.ToOid(asset.GetAttributeValue("Manager")).Token
                    };
                    return memberAvatarViewModel;
                });
            // Keyed by each member's ID OID token.
            return avatarListModel.ToDictionary(memberAvatarViewModel => memberAvatarViewModel.oidToken);
        }

        private Oid FindExistingDeleted(Oid member, DateTime beginDate) {
            var q = new Query2(_timesheetAssetType);
            // IsDeleted in the token plus ConsiderDeleted = true is what lets deleted timesheets
            // appear in the results.
            q.Filter2.FromToken("Member=$Member;BeginDate=$BeginDate;IsDeleted", _timesheetAssetType);
            q.FilterContext.Add("$Member", member);
            q.FilterContext.Add("$BeginDate", beginDate);
            q.ConsiderDeleted = true;
            var results = _services.Retrieve(q);
            // Zero matches yields null so Submit creates a new asset, one match yields its Oid,
            // and more than one throws NotOnlyAssetException with the count.
            switch (results.TotalAvailable) {
                case 0: return null;
                case 1: return results.Assets[0].Oid;
                default: throw new NotOnlyAssetException(results.TotalAvailable);
            }
        }

        private Oid FindExisting(Oid member, DateTime beginDate, AssetState assetState = AssetState.Active) {
            var q = new Query2(_timesheetAssetType);
            q.Filter2.FromToken("Member=$Member;BeginDate=$BeginDate;AssetState=$Active", _timesheetAssetType);
            q.FilterContext.Add("$Member", member);
            q.FilterContext.Add("$BeginDate", beginDate);
            // The "$Active" placeholder carries whatever state is passed, e.g. Closed from
            // Unapprove.
            q.FilterContext.Add("$Active", assetState);
            var results = _services.Retrieve(q);
            return results.GetOnlyAsset().Oid;
        }
    }
}
