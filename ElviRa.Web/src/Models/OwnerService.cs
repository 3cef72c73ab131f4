/*
 * Finds owner candidates by a fuzzy match on Name, leaving out closed members, and sets each
 * member's icon link from its avatar. It also offers a placeholder member whose ID is "NULL" to
 * stand for having no owner.
 */
namespace ElviRa.Web.Models {
    using System.Collections.Generic;
    using System.Linq;
    using ElviRa.Retrieval;
    using ElviRa.Web.DomainServices;

    public class OwnerService : IOwnerService {
        private readonly IMappingBuilder _mapper;
        private readonly IMemberService _memberService;

        public OwnerService(IMappingBuilder mapper, IMemberService memberService) {
            _mapper = mapper;
            _memberService = memberService;
        }

        public IEnumerable<Member> RetrieveOwners(string searchTerm) {
            var results = _mapper.For<Member>()
                           .FuzzyFind(new[] { "Name" }, searchTerm)
                           .WhereNotClosed()
                           .Retrieve();
            // This Select is deferred, so the avatar lookup and the change to each member run
            // every time the sequence is enumerated.
            return results.Select(member =>
            {
                member.IconLink = _memberService.Avatar(member.Avatar);
                return member;
            });
        }

        public Member UnassignedOwner() {
            var owner = new Member()
            {
                ID = "NULL"
            };
            return owner;
        }

        /// <summary>
        /// ID, Name, Email and Avatar are filled by the mapper through their attributes. IconLink
        /// is set by RetrieveOwners, and IconClass is a fixed value.
        /// </summary>
        public class Member {
            [Oid]
            public string ID { get; set; }

            public string IconLink { get; set; }

            public string IconClass { get { return "icon32x32"; } }

            [AttributeDefinition("Name")]
            public string Name { get; set; }

            [AttributeDefinition("Email")]
            public string Email { get; set; }

            [Oid, AttributeDefinition("Avatar")]
            public string Avatar { get; set; }
        }
    }
}
