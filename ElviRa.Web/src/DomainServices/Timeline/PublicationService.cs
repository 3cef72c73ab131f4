/*
 * Reads, saves, updates and deletes Publication assets, which pair a payload Guid with a name, a
 * type and an optional associated asset. Reads go through IServices queries or IDatabase mappings.
 * GetRoadmapPublishings folds the audit history of a roadmap's current publications into one entry
 * per publication, with its later versions as revisions. Save and Update build a closure that
 * writes the Publication asset and pass it, with the payload, to IPublishedPayloadService.
 * Deletion executes the Publication type's Delete operation once per OID token.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ElviRa.Retrieval;
using ElviRa.Utility.Extensions;
using ElviRa.Web.Models;
using ElviRa.Web.Persistence;

namespace ElviRa.Web.DomainServices.Timeline
{
    public class PublicationService : IPublicationService
    {
        private readonly IServices _services;
        private readonly IDatabase _database;
        private readonly IUrlResolver _urlResolver;
        private readonly IPublishedPayloadService _publishedPayloadService;
        /// <summary>
        /// Resolved once per instance and shared by the queries and the delete operation.
        /// </summary>
        private readonly IAssetType _publicationType = Helper.ToAssetType("Publication");

        public PublicationService(IServices services, IDatabase database, IUrlResolver urlResolver, IPublishedPayloadService publishedPayloadService)
        {
            _services = services;
            _database = database;
            _urlResolver = urlResolver;
            _publishedPayloadService = publishedPayloadService;
        }

        public IDictionary<string, ElviRa.Web.Models.PublishedItem> GetRoadmapPublishings(string roadmapOid)
        {
            // Only roadmap publications are read; the array is bound as a filter variable in both
            // queries.
            var publicationTypes = new[]
            {
                (int)PublicationType.PublishedRoadmap
            };

            //We need to filter by AssetState!='Deleted' because the querying for PublishedItems treats
            //deleted and historical publications the same when not querying explicitly for deleted
            var currentPublicationQuery = new Query2(_publicationType);
            currentPublicationQuery.Filter2.FromToken("AssetState!='Deleted';Asset=$roadmapOid;Type=$publicationTypes",_publicationType);
            currentPublicationQuery.FilterContext.Add("$roadmapOid", roadmapOid);
            currentPublicationQuery.FilterContext.Add("$publicationTypes",publicationTypes);

           // Only the OIDs are kept; they restrict the historical query to publications that are
           // currently live.
           var currentPublications = _services.Retrieve(currentPublicationQuery).Assets.Select(asset => asset.Oid).ToList();

            var publications = new Dictionary<string, ElviRa.Web.Models.PublishedItem>();
            // With no current publications the historical query is skipped and an empty dictionary
            // is returned.
            if (!currentPublications.IsEmpty())
            {
                var publicationPointerquery = new Query2(_publicationType);
                // Historical and deleted versions are included so that each audited change of
                // every current publication comes back.
                publicationPointerquery.ConsiderDeleted = true;
                publicationPointerquery.IsHistorical = true;
                publicationPointerquery.Select("Name");
                publicationPointerquery.Select("Asset");
                publicationPointerquery.Select("Payload");
                publicationPointerquery.Select("ChangedBy.Now.Name");
                publicationPointerquery.Select("ChangedBy.Now.IsDeleted");
                publicationPointerquery.Select("ChangedBy.Now.IsClosed");
                publicationPointerquery.Select("ChangedBy.Now");
                publicationPointerquery.Select("ChangeDateUTC");
                publicationPointerquery.Filter2.FromToken(
                    "AssetState!='Deleted';Asset=$roadmapOid;Type=$publicationTypes;ID=$currentPublications",_publicationType);

                publicationPointerquery.FilterContext.Add("$roadmapOid", roadmapOid);
                publicationPointerquery.FilterContext.Add("$publicationTypes",publicationTypes);
                publicationPointerquery.FilterContext.Add("$currentPublications",currentPublications);
                // Ascending change date makes the first non-deleted version seen for a key the
                // dictionary entry and the later ones its revisions.
                publicationPointerquery.OrderBy = new OrderBy(_publicationType.GetAttributeDefinition("ChangeDateUTC"), Order.Ascending);
               
                var assets = _services.Retrieve(publicationPointerquery).Assets;
                foreach (var asset in assets)
                {
                    // The momentless token groups every historical version of one publication
                    // under one key.
                    var key = asset.Oid.Momentless.Token;

                    // A missing ChangedBy.Now gives Oid.Null, whose momentless form still feeds
                    // the publisher token and URLs.
                    var changedById = asset.GetAttributeValueOrDefault<Oid>("ChangedBy.Now", Oid.Null).Momentless;

                    //Using the momentless form of the asset OID because the AssetState!='Deleted' query filter
                    //is used but yields deleted and non-deleted assets while the ChangedBy.Now attribute will
                    //be null for deleted assets
                    var publishedItem = new ElviRa.Web.Models.PublishedItem
                    {
                        Name = asset.GetAttributeValueOrDefault("Name", string.Empty),
                        Asset = asset.GetAttributeValueOrDefault<Oid>("Asset", Oid.Null).Momentless,
                        Payload = asset.GetAttributeValueOrDefault<Guid>("Payload", Guid.Empty),
                        AuditBegin = Convert.ToInt32(asset.Oid.Moment),
                        ChangeDateUTC = asset.GetAttributeValueOrDefault<DateTime>("ChangeDateUTC", DateTime.MinValue),
                        Publisher = new PublisherDTO
                        {
                            Name = asset.GetAttributeValueOrDefault("ChangedBy.Now.Name", string.Empty),
                            OidToken = changedById.Token,
                            AssetType = changedById.AssetType.Token,
                            IsClosed = asset.GetAttributeValueOrDefault("ChangedBy.Now.IsClosed", false),
                            IsDeleted = asset.GetAttributeValueOrDefault("ChangedBy.Now.IsDeleted", false),
                            HoverUrl = _urlResolver.HoverPath(changedById),
                            DetailsUrl = _urlResolver.DetailPath(changedById)
                        },
                        Revision = new List<ElviRa.Web.Models.PublishedItem>()
                    };

                    // Deleted versions are skipped entirely; for example, versions v1, v2 and v3
                    // in date order with v2 deleted give an entry built from v1 whose Revision
                    // holds v3.
                    if (!Helper.IsDeleted(asset))
                    {
                        if (publications.ContainsKey(key))
                        {
                            // Revisions keep the moment-bearing token so each one points to its
                            // own version.
                            publishedItem.OidToken = asset.Oid.Token;
                            publications[key].Revision.Add(publishedItem);
                        }
                        else
                        {
                            //Use momentless form of the Oid in the OidToken property as the UI is
                            //expecting the published item Oid there
                            publishedItem.OidToken = asset.Oid.Momentless.Token;
                            publications[key] = publishedItem;
                        }
                    }
                }
            }
            return publications;
        }

        public List<ElviRa.Web.Models.PublishedItem> GetMemberPublishings(string memberOid, params PublicationType[] typeFilters)
        {
            // Enum values are cast to integers to match the stored Type attribute.
            var publicationTypes = typeFilters.Select(pt => (int) pt);
            return _database.FindAllFiltered<ElviRa.Web.Models.PublishedItem>(mapping => mapping
                .Where("ChangedBy", memberOid)
                .Where("Type", publicationTypes)
                .OrderBy("ChangeDateUTC", Order.Ascending)).ToList();
        }

        public ElviRa.Web.Models.PublishedItem GetPublishedItem(Oid id)
        {
            // The item is looked up by its momentless token, while the moment of id goes into
            // AuditBegin; both the publication and its publisher are expected to exist.
            var published = _database.FindById<ElviRa.Web.Models.PublishedItem>(id.Momentless.Token);
            var publisher = _database.FindById<PublisherDTO>(published.publisherOid);
            publisher.DetailsUrl = _urlResolver.DetailPath(publisher.OidToken);
            publisher.HoverUrl = _urlResolver.HoverPath(publisher.OidToken);
            published.Publisher = publisher;
            published.AuditBegin = Convert.ToInt32(id.Moment);

            return published;
        }

        public PublicationId Save<TPayload>(TPayload payload, string name, PublicationType type, string description, string associatedAssetToken) where TPayload : class
        {
            // The payload service calls this closure with a payload Guid; it creates a new
            // Publication asset recording that Guid and returns the saved OID.
            Func<Guid, Oid> savePublication = (payloadId) =>
            {
                var publication = new StandardAsset(Helper.ToAssetType("Publication"));
                publication.SetAttributeValue("Payload", payloadId);
                publication.SetAttributeValue("Name", name);
                publication.SetAttributeValue("Type", (int) type);

                // Asset is set only when a token is given, so a null token leaves the publication
                // unassociated.
                if (associatedAssetToken != null)
                {
                    publication.SetAttributeValue("Asset", associatedAssetToken);
                }

                return _services.Save(publication);
            };
            // type.ToString() is passed as the payload service's type name.
            return _publishedPayloadService.Save(payload, savePublication, type.ToString(), description);
        }

        public PublicationId Update<TPayload>(TPayload payload, Guid publicationGuid, PublicationType type, string description, string associatedAssetToken) where TPayload : class
        {
            // The publication must match both the payload Guid and the associated asset; if
            // several match, only the first is used.
            var result = _database.FindAllFiltered<Publication>(mapping => mapping
                .Where("Payload",publicationGuid)
                .Where("Asset", associatedAssetToken)).ToList();

            // Returns null when nothing matches, without involving the payload service.
            if (result.IsEmpty())
            {
                return null;
            }

            var publication = result.First();

            if(publication == null)
            {
                return null;
            }

            // The description, not a separate name, becomes the publication's Name.
            publication.Name = description;

            // Saving is handed to the payload service as a closure over the renamed publication.
            Func<Oid> savePublication = () =>
            {
                var standardAsset = publication.ToStandardAsset();
                return _services.Save(standardAsset);
            };

            return _publishedPayloadService.Update(payload, savePublication, type.ToString(), description, publicationGuid);
        }

        public void DeletePublishedItems(List<string> Oids)
        {
            // Null or empty input does nothing.
            if(Oids == null || Oids.Count == 0)
                return;

            // Deletes run one at a time in list order; an exception stops the remaining ones.
            Oids.ForEach(RemovePublishedItem);
        }

        private void RemovePublishedItem(string OidToken)
        {
            // Runs the Publication type's Delete operation on the asset named by the token, with
            // no operation argument.
            _services.Execute(_publicationType.GetOperation("Delete"), Helper.ToOid(OidToken), null);
        }
    }
}
