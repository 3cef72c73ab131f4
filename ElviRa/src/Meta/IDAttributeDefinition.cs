/*
 * Defines the ID attribute of an asset type, which relates the type to itself. Ordering by it
 * orders by ID, and display uses the type's default display attribute when there is one, or this
 * attribute otherwise. In a select it yields an Oid built from the ID and type columns, with a
 * moment column added for historical joins. Predicates compare the main table's key with a single
 * Oid, a DBNull, an Expression or a list of Oids. Joining reuses the current table unless the
 * definition is _now or a downcast.
 */
using System;
using System.Data;
using System.Collections;
using System.Linq;

using ElviRa.Relational;
using ElviRa.Utility;

namespace ElviRa.Meta {

    internal class IDAttributeDefinition:SimpleRelationDefinition {

        protected string IDColumn { get { return Column; } }
        private readonly string TypeColumn;
        /// <summary>
        /// Names the moment column; it is carried over by every copy constructor.
        /// </summary>
        private readonly string MomentColumn;

        /// <summary>
        /// Registers the attribute under the name "ID", related to its own asset type, with
        /// idcolumn as its column.
        /// </summary>
        public IDAttributeDefinition(AssetType assettype,string idcolumn,string typecolumn,string momentcolumn,bool isbasic)
            :base("ID",assettype,assettype,
            "ID",false,true,null,null,null,null,
            idcolumn,isbasic) {
            
            TypeColumn=typecolumn;
            MomentColumn=momentcolumn;
        }

        public IDAttributeDefinition(AssetType assettype,IDAttributeDefinition basedef)
            :base(assettype,basedef) {
            TypeColumn=basedef.TypeColumn;
            MomentColumn=basedef.MomentColumn;
        }

        public IDAttributeDefinition(IDAttributeDefinition originaldef,AssetType downcasttype)
            :base(originaldef,downcasttype) {
            TypeColumn=originaldef.TypeColumn;
            MomentColumn=originaldef.MomentColumn;
        }

        public IDAttributeDefinition(IDAttributeDefinition original,string newname)
            :base(original,newname) {
            TypeColumn=original.TypeColumn;
            MomentColumn=original.MomentColumn;
        }

        public override AttributeDefinition OrderByAttribute { get { return this; } }

        public override AttributeDefinition DisplayByAttribute {
            get {
                IAttributeDefinition attr=AssetType.DefaultDisplayByAttribute;
                return (AttributeDefinition)(attr!=null ? attr : this);
            }
        }

        /// <summary>
        /// GetFields is called with (typeexpr, idexpr) against its (idfield, typefield) parameters.
        /// So typeexpr holds the ID field and idexpr the type field, and they are passed to the
        /// selected attribute in that order as id and idval.
        /// </summary>
        public override SelectedAttribute Enlist(AssetJoin join,AttributeDefinition originator) {
            if (_now) {
                return base.Enlist(join,originator);
            }
            join.ApplyViewSecurity();
            FromClause.Field idexpr, typeexpr;
            GetFields(join, out typeexpr, out idexpr);
            SelectColumn id=join.EnlistColumn(typeexpr);
            SelectColumn idval=join.EnlistColumn(idexpr);
            if (!join.IsHistorical) {
                return new OidSelectedAttribute(originator,id,idval,Meta);
            } else {
                // Historical rows also carry a moment: the join's moment slice when FastOidMoments
                // is set, or else the row's audit begin.
                Expression moment=MetaConfiguration.FastOidMoments ? join.MomentSlice : join.AuditBegin;
                SelectColumn momentval=join.EnlistColumn(moment,"OidMoment");
                return new MomentOidSelectedAttribute(originator,id,idval,momentval,Meta);
            }
        }

        public override Predicate BuildPredicate(OpType op,bool polarity,object value,SelectStatement statement,AssetJoin join) {
            InequalityAndLikeNotSupported(op);
            join.ApplyViewSecurity();
            return InternalBuildPredicate(polarity,value,join.Builder.Batch,(FromClauseWrapper)join.MainTable,join.Generate);
        }

        /// <summary>
        /// Without _now the ID sits on the asset's own table, so the current join is returned
        /// unchanged.
        /// </summary>
        protected override AssetJoin InternalJoinTo(AssetJoin join) {
            if (_now) {
                return base.InternalJoinTo(join);
            } else {
                return join;
            }
        }

        public override FromClauseWrapper JoinTo(SelectStatement select,FromClauseWrapper table,IDictionary map,AliasGenerator generate,Expression instigator,ref Expression momentslice,Expression assetIdentity) {
            if (_now) {
                return base.JoinTo(select,table,map,generate,instigator,ref momentslice,assetIdentity);
            }
            // For a downcast, an AssetJoin already registered for the table lets the related type
            // enlist its table on it; the base relation builds a join only when none is found.
            if (IsDowncast) {
                AssetJoin assetJoin=AssetJoin.LookupByTable(table.Unwrapped,map);
                if (assetJoin!=null) { return (FromClauseWrapper)RelatedAssetType.EnlistAssetTable(assetJoin); }
                return base.JoinTo(select,table,map,generate,instigator,ref momentslice,assetIdentity);
            }
            return table;
        }

        public override Predicate BuildPredicate(OpType op,bool polarity,object value,SelectStatement select,FromClauseWrapper table,IDictionary map,AliasGenerator generate,Expression instigator,Expression momentslice,Expression assetIdentity) {
            
            InequalityAndLikeNotSupported(op);
            // The map must hold the batch under "Batch"; the batch is needed for the vectorized
            // list mode.
            Batch batch=(Batch)map["Batch"];
            return InternalBuildPredicate(polarity,value,batch,table,generate);
        }

        /// <summary>
        /// GetPredicateMode chooses the shape from polarity and value. VectorizedList casts every
        /// item to Oid, List and Single pick equality or inequality by polarity, and Existence
        /// tests the key for null.
        /// </summary>
        private Predicate InternalBuildPredicate(bool polarity,object value,Batch batch,FromClauseWrapper table,AliasGenerator generate) {
            FromClause.Field idfield=table.Key;
            Predicate predicate=null;
            switch (GetPredicateMode(polarity,value)) {

                case PredicateMode.VectorizedList:
                    predicate=CreateVectorizedListPredicate(batch,idfield,((IEnumerable)value).Cast<Oid>(),generate);
                    break;

                case PredicateMode.List:
                    predicate=polarity ? OidEquals((IEnumerable)value,idfield) : OidNotEquals((IEnumerable)value,idfield);
                    break;

                case PredicateMode.Single:
                    predicate=polarity ? OidEquals(value,idfield) : OidNotEquals(value,idfield);
                    break;
                case PredicateMode.Existence:
                    predicate=polarity ? Predicate.IsNotNull(idfield) : Predicate.IsNull(idfield);
                    break;
            }
            return predicate;
        }

        private void GetFields(AssetJoin join,out FromClause.Field idfield,out FromClause.Field typefield) {
            FromClause mytable=join.MainTable;
            idfield=mytable[IDColumn];
            typefield=mytable[TypeColumn];
        }

        /// <summary>
        /// A null Oid or DBNull becomes IS NULL, and an Expression is compared with Is. Any other
        /// type throws ArgumentTypeException.
        /// </summary>
        private static Predicate OidEquals(object value,FromClause.Field idfield) {
            if (value is Oid) {
                return OidEquals((Oid)value,idfield);
            } else if (value is DBNull) {
                return Predicate.IsNull(idfield);
            } else if (value is Expression) {
                return Predicate.Is(idfield,(Expression)value);
            } else {
                throw new ArgumentTypeException(value);
            }
        }

        private static Predicate OidEquals(Oid oid,FromClause.Field idfield) {
            return oid.IsNull ? Predicate.IsNull(idfield) : Predicate.Equal(idfield,(Int32)oid.Key);
        }

        /// <summary>
        /// Each Oid is mapped to its key through OidToKey before building the IN list.
        /// </summary>
        private static Predicate OidEquals(IEnumerable oids,FromClause.Field idfield) {
            return Predicate.In(idfield,new TransformEnumerable(oids,OidToKey));
        }

        private static Predicate OidNotEquals(object value,FromClause.Field idfield) {
            if (value is Oid) {
                return OidNotEquals((Oid)value,idfield);
            } else if (value is DBNull) {
                return Predicate.IsNotNull(idfield);
            } else if (value is Expression) {
                return Predicate.IsNot(idfield,(Expression)value);
            } else {
                throw new ArgumentTypeException(value);
            }
        }

        /// <summary>
        /// Not-equal also keeps rows whose key is null, which SQL &lt;&gt; alone would drop. For
        /// example, Oid key 42 gives key &lt;&gt; 42 OR key IS NULL, and a null Oid gives IS NOT
        /// NULL.
        /// </summary>
        private static Predicate OidNotEquals(Oid oid,FromClause.Field idfield) {
            if (oid.IsNull) {
                return Predicate.IsNotNull(idfield);
            } else {
                return Predicate.Or(Predicate.NotEqual(idfield,(Int32)oid.Key),Predicate.IsNull(idfield));
            }
        }

        private static Predicate OidNotEquals(IEnumerable oids,FromClause.Field idfield) {
            return Predicate.NotIn(idfield,new TransformEnumerable(oids,OidToKey));
        }

        /// <summary>
        /// Builds the select for one root asset. TopOne is set only when configured and a moment
        /// slice is given, and SetCondition with polarity true restricts the selection to rootoid.
        /// </summary>
        protected override SelectBuilder InternalCreateRootOidSelect(Oid rootoid,object momentslice,IDictionary filtercontext,Oid instigator) {
            SelectBuilder rootselect=new DaddySelectBuilder(AssetType,momentslice,instigator);
            if (MetaConfiguration.TopOneSingleAssetResult && momentslice!=null) {
                rootselect.ProjectionStatement.TopOne=true;
            }
            rootselect.FilterContext=filtercontext;
            SetCondition(true,rootoid,rootselect.SelectionStatement,rootselect.SelectionMain);
            return rootselect;
        }


    }

}
