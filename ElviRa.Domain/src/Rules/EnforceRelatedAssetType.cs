/*
 * Makes the target of a single-valued relation belong to one of a configured list of asset types.
 * Initialization parses the initializer, checks each listed type against the relation's related
 * type, and expands the list into concrete type tokens. Process then adds a conditional throw for
 * when the final target's type token is not among them.
 */
using System;
using System.Data;
using System.Linq;

using ElviRa.Meta;
using ElviRa.Relational;
using Expression = ElviRa.Relational.Expression;

namespace ElviRa.Domain.Rules
{
    public class EnforceRelatedAssetType : RuleBase, IBusinessRule
    {
        private IAssetType[] _types;
        private IAttributeDefinition _relatedTypeDef;
        private Expression[] _allowedTypes;
        private IAttributeDefinition _relation;
        private string _error;

        /// <summary>
        /// The initializer must be "Relation|TypeA,TypeB". For example, "X.Owner|A,B" yields the
        /// relation X.Owner, the type path X.Owner.AssetType and the types A and B. Any other count
        /// of pipe-separated parts throws ArgumentException.
        /// </summary>
        protected override void InternalInitialize(IMetaModel meta, string initializer)
        {
            var strArray = initializer.Split('|');
            if (strArray.Length != 2)
            {
                throw new ArgumentException("RelationDefinition|RelatedTypeDefinition[,RelatedTypeDefinition]", "initializer");
            }
            _relation = meta.GetAttributeDefinition(strArray[0]);
            _relatedTypeDef = meta.GetAttributeDefinition(strArray[0] + ".AssetType");
            _error = "Invalid'" + _relation.Token;
            var expectedBaseType = _relation.RelatedAssetType;
            var assetTypes = strArray[1].Split(',');

            // _relation must be set before this query, because GetAssetTypeChecked puts its token
            // in the error text. ToArray runs the checks here, so a type outside the relation
            // fails initialization.
            _types = (from token in assetTypes
                      select GetAssetTypeChecked(meta, token, expectedBaseType)).ToArray();

            // Each listed type contributes every one of its concrete types, so listing an abstract
            // type admits all of its concrete subtypes.
            _allowedTypes = (from type in _types
                             from allowed in type.ConcreteAssetTypes
                             select Expression.Literal(allowed.Token, DbType.AnsiStringFixedLength)).ToArray();
        }

        private IAssetType GetAssetTypeChecked(IMetaModel meta, string token, IAssetType expectedBaseType)
        {
            var type = meta.GetAssetType(token);
            if (!type.Is(expectedBaseType))
            {
                throw new ArgumentOutOfRangeException("initializer",
                                                      String.Format("{0} is not {1} that {2} relates to", type.Token, expectedBaseType.Token, _relation.Token));
            }
            return type;
        }

        public void Process(IBusinessRuleContext ctx)
        {
            // A multivalue relation throws on every Process call.
            if (_relation.IsMultivalue)
            {
                throw new NotImplementedException("Left as an excercise for the reader. See RestrictRelatedAssetType for an example.");
            }
            var typeName = ctx.Final(_relatedTypeDef);

            Predicate isntValid = Predicate.NotIn(typeName, _allowedTypes);

            ctx.AddNewValueAssignment(ConditionalThrow(isntValid, _error));
        }
    }
}
