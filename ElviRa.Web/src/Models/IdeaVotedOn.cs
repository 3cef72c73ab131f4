/*
 * Describes an idea a user voted on and provides a comparer that orders such ideas by vote count.
 */
using System.Collections.Generic;

namespace ElviRa.Web.Models {
    public class IdeaVotedOn
    {
        /// <summary>
        /// Status names offered as constants for comparing with Status.
        /// </summary>
        public static string Candidate { get { return "Candidate"; } }
        public static string Planned { get { return "Planned"; } }
        public static string Completed { get { return "Completed"; } }

        public long ID { get; set; }
        public string Summary { get; set; }
        public string Description { get; set; }
        public string Author { get; set; }
        public string AuthorId { get; set; }
        /// <summary>
        /// Built from AuthorId on each read, e.g. AuthorId "7" gives "IdeaUser:7"; IdeaOid likewise
        /// gives "Idea:12" for ID 12.
        /// </summary>
        public string AuthorOid { get { return string.Format("IdeaUser:{0}", AuthorId); } }
        public string AuthorEmail { get; set; }
        public string IdeaOid { get { return string.Format("Idea:{0}", ID); } }
        public string Status { get; set; }
        public int TotalVotes { get; set; }
    }

    public class IdeaVotedOnComparer : Comparer<IdeaVotedOn> {
        public const bool Ascending = true;
        public const bool Descending = false;

        private readonly int _order;

        public IdeaVotedOnComparer() : this(Ascending) { }

        public IdeaVotedOnComparer(bool ascending) {
            _order = ascending ? 1 : -1;
        }

        /// <summary>
        /// Orders by TotalVotes only, with _order flipping the sign: for 3 votes against 5,
        /// ascending gives -2 (x first) and descending gives 2; ties compare as 0.
        /// </summary>
        public override int Compare(IdeaVotedOn x, IdeaVotedOn y) {
            return _order * (x.TotalVotes - y.TotalVotes);
        }
    }
}
