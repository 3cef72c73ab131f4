/*
 * Builds a related field reached through the CustomRelation table. It left joins on PrimaryID
 * equal to the dimension's SourceID and filters on an attribute definition, which is passed as a
 * "?" parameter rather than formatted into the text. ForeignID is then selected under the base
 * class's alias. JoinClause keeps only rows whose AuditEnd is null, while JoinAtClause keeps rows
 * whose audit interval contains a given moment.
 */
using ElviRa.Morpheus.Sql;

namespace ElviRa.Morpheus.Specifications
{
    public class CustomRelatedFieldSpecification : RelatedFieldSpecificationBase
    {
        private readonly string _attributeDefinition;
        private string _prefix;
        
        public CustomRelatedFieldSpecification(DimensionSpecification dimension, string name, string attributeDefinition, FieldSpecification relatedField, string description, string explanation) : base(dimension, name, relatedField, description, explanation)
        {
            _attributeDefinition = attributeDefinition;
        }

        public override ParameterizedSql JoinClause
        {
            get { return new ParameterizedSql(string.Format("left join CustomRelation {0} on {0}.PrimaryID={1} and {0}.Definition=? and {0}.AuditEnd is null", TableAlias, _dimension.SourceID), _attributeDefinition); }
        }

        public override ParameterizedSql JoinAtClause(Moment moment)
        {
            // The interval is half-open: AuditBegin <= moment < AuditEnd, and a null AuditEnd
            // counts as still open. The moment id is formatted into the text, and only the
            // definition is a parameter.
            return new ParameterizedSql(string.Format("left join CustomRelation {0} on {0}.PrimaryID={1} and {0}.Definition=? and {0}.[AuditBegin]<={2} and ({0}.[AuditEnd] is null or {2}<{0}.[AuditEnd])",TableAlias,_dimension.SourceID, moment.Id), _attributeDefinition);
        }

        /// <summary>
        /// The field name is used as the SQL table alias exactly as given. It must therefore be a
        /// usable identifier that differs from every other alias in the same query.
        /// </summary>
        protected string TableAlias
        {
            get { return _name; }
        }

        protected override string SourceColumnName
        {
            get
            {
                // This gives the base select "_OidFor<Name>=<Name>.ForeignID".
                return TableAlias + ".ForeignID";
            }
        }

        protected override string ColumnNamePrefix
        {
            // A null prefix, which is the default until Prefix is called, falls back to the base
            // prefix.
            get { return _prefix ?? base.ColumnNamePrefix; }
        }

        public CustomRelatedFieldSpecification Prefix(string prefix)
        {
            _prefix = prefix;
            return this;
        }
    }
}
