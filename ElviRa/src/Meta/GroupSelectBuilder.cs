/*
 * Builds a single statement that serves as both selection and projection, for asset rows joined to
 * a group key field. It shares the caller's map, batch, alias generator, instigator and moment
 * slice, so its joins and aliases mix with those of the enclosing query. The main join hangs off
 * groupkey, and SelectionMain cannot be replaced.
 */
using System.Collections;
using ElviRa.Relational;

namespace ElviRa.Meta
{
    internal class GroupSelectBuilder : SelectBuilder
    {
        #region Variable Declarations
        private readonly SimpleSelectStatement _selectStatement;
        private readonly WhereFilterTermGroup _filter;
        private readonly AssetJoin _selectionMain;
        #endregion

        public GroupSelectBuilder(AssetType assettype, AttributeDefinition relationattribute, SimpleSelectStatement statement,
            FromClause.Field groupkey, ElviRa.Relational.Batch batch, IDictionary map, AliasGenerator generate,
            Expression instigator, Expression momentslice) : base(map, batch, generate, instigator)
        {
            _selectStatement = statement;
            _filter = new WhereFilterTermGroup(_selectStatement);
            // Main join hangs off groupkey through the foreign-key AssetJoin constructor, with its
            // identity taken from the current SelectionMain.
            _selectionMain = new AssetJoin(assettype, _selectStatement, groupkey, this, momentslice, () => SelectionMain.Identity);
        }

        public override SelectStatement SelectionStatement
        {
            get
            {
                return _selectStatement;
            }
        }

        public override SimpleSelectStatement ProjectionStatement
        {
            get
            {
                return _selectStatement;
            }
        }

        protected override WhereFilterTermGroup Filter
        {
            get
            {
                return _filter;
            }
        }

        public override AssetJoin SelectionMain
        {
            get
            {
                return _selectionMain;
            }
            set
            {
                // Replacing the main join is unsupported, since one statement plays both roles
                // here.
                throw new System.NotSupportedException();
            }
        }
    }
}
