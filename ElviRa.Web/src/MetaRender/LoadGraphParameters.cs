/*
 * Holds the parameters of a load graph and converts them to and from a dictionary. ToDictionary
 * writes Oid tokens and ISO date strings. FromDictionary parses the same keys back through a name
 * resolver, so both methods must agree on key names, including the lower-case startTimebox and
 * endTimebox. The member and team subclasses extend both methods by calling the base first and
 * then adding their own keys. The total variant adds nothing.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using ElviRa.Utility.Extensions;

namespace ElviRa.Web.MetaRender {
    public class LoadGraphParameters {
        public Oid Scope { get; set; }
        public DateTime StartTimeboxBeginDate { get; set; }
        public DateTime EndTimeboxEndDate { get; set; }
        public Oid StartTimebox { get; set; }
        public Oid EndTimebox { get; set; }
        public Oid SelectedTimebox { get; set; }

        public virtual IDictionary ToDictionary() {
            var dict = new ListDictionary();
            // Scope and SelectedTimebox are dereferenced directly, so they must be set before
            // calling.
            dict["Scope"] = Scope.Token;
            dict["Timebox"] = SelectedTimebox.Token;
            dict["BeginDate"] = StartTimeboxBeginDate.ToIsoString(); 
            dict["EndDate"] = EndTimeboxEndDate.ToIsoString();
            // Only the start and end timeboxes may be null, and a null one is written as the
            // literal string "NULL".
            dict["startTimebox"] = StartTimebox != null ? StartTimebox.Token : "NULL";
            dict["endTimebox"] = EndTimebox != null ? EndTimebox.Token : "NULL";
            return dict;
        }

        public virtual void FromDictionary(IDictionary parameters, INameResolver metaModel) {
            Oid scope = Oid.FromToken((string)parameters["Scope"], metaModel);
            Oid timebox = Oid.FromToken((string)parameters["Timebox"], metaModel);
            // The date strings are parsed through DB.DateTime and then converted to DateTime.
            DateTime beginDate = new DB.DateTime((string)parameters["BeginDate"]).ToDateTime();
            DateTime endDate = new DB.DateTime((string)parameters["EndDate"]).ToDateTime();
            Oid start = Oid.FromToken((string)parameters["startTimebox"], metaModel);
            Oid end = Oid.FromToken((string)parameters["endTimebox"], metaModel);

            // Every key is parsed into locals before any property is assigned, so an exception on
            // any key leaves the object unchanged.
            Scope = scope;
            SelectedTimebox = timebox;

            StartTimeboxBeginDate = beginDate;
            EndTimeboxEndDate = endDate;
            StartTimebox = start;
            EndTimebox = end;
        }
    }

    public class MemberLoadGraphParameters : LoadGraphParameters {
        public Oid Member { get; set; }
        public Oid Team { get; set; }
        public string MemberName { get; set; }

        /// <summary>
        /// Adds the team, member and member name after the base keys. Team and Member are
        /// dereferenced, so they must be non-null.
        /// </summary>
        public override IDictionary ToDictionary() {
            IDictionary dict = base.ToDictionary();
            dict["Team"] = Team.Token;
            dict["Member"] = Member.Token;
            dict["MemberName"] = MemberName;
            return dict;
        }

        /// <summary>
        /// The base runs first so the shared keys are restored. A missing MemberName key reads as
        /// null from the dictionary and casts to a null string.
        /// </summary>
        public override void FromDictionary(IDictionary parameters, INameResolver metaModel) {
            base.FromDictionary(parameters, metaModel);
            Team = Oid.FromToken((string)parameters["Team"], metaModel);
            Member = Oid.FromToken((string)parameters["Member"], metaModel);
            MemberName = (string)parameters["MemberName"];
        }
    }

    public class TeamLoadGraphParameters : LoadGraphParameters {
        public Oid Team { get; set; }
        public string TeamName { get; set; }

        public override IDictionary ToDictionary() {
            IDictionary dict = base.ToDictionary();
            dict["Team"] = Team.Token;
            dict["TeamName"] = TeamName;
            return dict;
        }

        /// <summary>
        /// Restores the base keys first, then the team and its name. A missing TeamName reads as
        /// null.
        /// </summary>
        public override void FromDictionary(IDictionary parameters, INameResolver metaModel) {
            base.FromDictionary(parameters, metaModel);
            Team = Oid.FromToken((string)parameters["Team"], metaModel);
            TeamName = (string)parameters["TeamName"];
        }
    }

    /// <summary>
    /// Adds no keys beyond the base set.
    /// </summary>
    public class TotalLoadGraphParameters : LoadGraphParameters {}
}
