/*
 * Rejects a change to a publication whose type equals ProjectTimelineType, unless the person
 * making it is the final author or has every ManageMembers bit in their default role. Process
 * builds the privilege subquery, reads the final author and type, and registers one conditional
 * throw that combines all three conditions as a prevalidation.
 */
namespace ElviRa.Domain.Rules
{
    using System.Data;
    using ElviRa.Meta;
    using ElviRa.Relational;

    /**
     * rule MustBeAdminOrPublisher based on Publication
       on pre-evaluation
       where
         Publication.Type = PublicationTypes.ProjectTimeline
       do
         validate if not exists member of Member where 
                    Member.ID = this and
              Member.Role.PrivilegesMask contains Privileges.ManageMembers
              or Publication.Author == this
         'Not authorized to change timeline'
     */
    public class MustBeAdminOrPublisher : RuleBase, IBusinessRule
    {
        /// <summary>
        /// Compared with the final Publication.Type; a publication of any other type skips the
        /// check.
        /// </summary>
        private readonly int ProjectTimelineType = 1;
        private Expression _requiredprivileges;
        private IAttributeDefinition _publisher;
        private IAttributeDefinition _type;

        protected override void InternalInitialize(IMetaModel meta, string initializer) {
            _requiredprivileges = Expression.Literal(meta.Privileges("ManageMembers").Mask, DbType.Int64);
            _publisher = meta.GetAttributeDefinition("Publication.Author");
            _type = meta.GetAttributeDefinition("Publication.Type");
        }

        public void Process(IBusinessRuleContext ctx) {
            var selectClause = new SimpleSelectStatement();
            var from = selectClause.From("Member_Now");
            from.OnFieldEqual("ID", ctx.ChangedBy);
            var joinClause = from.Join("Role_Now");
            joinClause.OnFieldsEqual("ID", "DefaultRoleID");
            // A row exists only when the instigator's role mask holds every required bit.
            selectClause.Where(Predicate.AllBitsSet(joinClause["PrivilegesMask"], _requiredprivileges));

            var author = ctx.Final(_publisher);
            var publicationType = ctx.Final(_type);

            // All three conditions must hold to throw. For example, a non-author without
            // ManageMembers editing a ProjectTimelineType publication is rejected, while the same
            // person editing a publication of another type passes.
            ctx.AddPrevalidation(ConditionalThrow(Predicate.And(Predicate.NotEqual(author, ctx.ChangedBy), 
                                   Predicate.NotExists(selectClause), 
                                   Predicate.Equal(publicationType, ProjectTimelineType))));
        }
    }
}
