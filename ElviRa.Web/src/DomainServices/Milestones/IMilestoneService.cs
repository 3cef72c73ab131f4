/*
 * Reads milestones for a set of scope oids as a string-keyed map, adds one milestone inline from a
 * name, end date and scope, and lists milestone types.
 */
namespace ElviRa.Web.DomainServices.Milestones {
    using System;
    using System.Collections.Generic;
    using ElviRa.Web.Models;
    
        public interface IMilestoneService {
            IDictionary<string, MilestoneModel> GetMilestoneModels(IList<Oid> scopeContext, bool showParentMilestones = false, string type = null);
            MilestoneModel AddInlineMilestone(string name, DateTime endDate, string scope, string type = null);
            IList<MilsestoneCategoryModel> GetMilestoneTypes();
        }
}
