/*
 * Rejects a bundle whose phase, package reference and package version match an open bundle.
 * Process builds a count query over Bundle_Now joined to BaseAsset_Now and queues a prevalidation
 * that throws when the count is above zero.
 */
using System;
using ElviRa.Meta;
using ElviRa.Relational;


namespace ElviRa.Domain.Rules
{
    public class BundleUniqueByPhaseReferenceAndVersion : RuleBase
    {
        private readonly Expression _deleted = (byte)AssetState.Deleted;
        private readonly Expression _closed = (byte)AssetState.Closed;

        private IAttributeDefinition _activeGrants;
        private IAttributeDefinition _publicApplication;
        private IAttributeDefinition _assetState;    
        private IAttributeDefinition _assetVersion;    
        private IAttributeDefinition _assetReference;
        private IAttributeDefinition _assetPhase;

        protected override void InternalInitialize(IMetaModel meta, string initializer)
        {
            _publicApplication = meta.GetAttributeDefinition("Grant.Application.IsPublic");
            _activeGrants = meta.GetAttributeDefinition("Grant.Application.Grants[IsRevoked='False']");
            _assetState = meta.GetAttributeDefinition("Bundle.AssetState");
            _assetVersion = meta.GetAttributeDefinition("Bundle.PackageVersion");
            _assetReference = meta.GetAttributeDefinition("Bundle.PackageReference");
            _assetPhase = meta.GetAttributeDefinition("Bundle.Phase");
        }

        public void Process(IBusinessRuleContext ctx)
        {
            SimpleSelectStatement sts = new SimpleSelectStatement();
            FromClause nkfromclause = sts.From("Bundle_Now");
            JoinClause bafromclause = nkfromclause.Join("BaseAsset_Now");
            // The join on equal IDs pairs each bundle with its base asset row, which holds
            // AssetState.
            bafromclause.OnFieldsEqual("ID", "ID");

            sts.Select(Expression.Count());

            Predicate referenceIsEqual = Predicate.Equal(nkfromclause["PackageReference"], ctx.Final(_assetReference));

            // An equality test alone does not match two nulls in SQL, so the second branch treats
            // two unversioned bundles as equal: both null matches, while one null and one "1.0"
            // does not.
            Predicate versionIsEqual = Predicate.Or(
                 Predicate.Equal(nkfromclause["PackageVersion"], ctx.Final(_assetVersion)),         
                 Predicate.And(                                                                     
                  Predicate.IsNull(nkfromclause["PackageVersion"]),                                 
                  Predicate.IsNull(ctx.Final(_assetVersion))                                        
                 )                                                                                  
            );
            
            // Phase and reference have no such null branch, so a null in either never matches.
            Predicate phaseIsEqual = Predicate.Equal(nkfromclause["PhaseID"], ctx.Final(_assetPhase));

            // Only bundles whose state is below Closed count, so closed, dead or deleted bundles
            // never clash.
            Predicate isOpen = Predicate.LessThan(bafromclause["AssetState"], _closed);
            
            sts.Where(
                Predicate.And(
                    phaseIsEqual,
                    referenceIsEqual,
                    versionIsEqual,
                    isOpen
                ));

            // A count of 0 makes the predicate false and the change passes; a count of 1 or more
            // throws.
            Predicate hasduplicates = Predicate.GreaterThan(
                Expression.Subquery(sts),
                (Expression) 0
            );

            ctx.AddPrevalidation(ConditionalThrow(hasduplicates));
        }
    }
}
