/*
 * Sets both target periods of a new team, velocity and swag, to two weeks each. The context is
 * read only for the error message. Metamodel or write failures become a DataException that names
 * the context.
 */
using System;
using ElviRa.Meta;
using static ElviRa.Services;

namespace ElviRa.Domain.Initializers
{
    public class TeamInitializer : IAssetInitializer
    {
        public bool InitializeNewAsset(Asset asset, Oid context, IServices svc, IMetaModel meta)
        {
            try
            {
                IAssetType teamType = meta.GetAssetType("Team");

                // Both definitions are resolved from the metamodel by their full Team-qualified
                // names, not through the asset's own type.
                IAttributeDefinition velocityAttr = meta.GetAttributeDefinition("Team.TargetVelocityPeriod");
                IAttributeDefinition swagAttr = meta.GetAttributeDefinition("Team.TargetSwagPeriod");

                asset.SetAttributeValue(velocityAttr, new Duration(2, Duration.Unit.Weeks));
                asset.SetAttributeValue(swagAttr, new Duration(2, Duration.Unit.Weeks));
                
                return true;
            }
            catch ( Exception ex )
            {
                throw new DataException ("Cannot initialize schedule for context " + context, ex);
            }
        }

        public bool InitializeNewAssetFromContextList(Asset asset, OidCollection contextList, IServices svc, IMetaModel meta)
        {
            return false;
        }
    }
}
