/*
 * Runs a named operation on one idea item by posting a form to the external service, and does
 * nothing when IdeasConfig has the service turned off. Execute takes the logged-in member from
 * IServices and resolves their link to a service user. It rejects members with no link, then
 * builds the URL from the meta model's type name, ApiName and the oid key, and posts the
 * activation code with two user tokens. Subclasses pick the operation by their class name:
 * ApiName, Name (through OperationName) and ValidatorName all derive from GetType().Name unless
 * overridden.
 */
namespace ElviRa.Domain.Ideas
{
    using System;
    using System.Net;
    using System.Collections;
    using System.Collections.Specialized;

    using ElviRa.Meta;
    using ElviRa.ServiceLocator;

    public abstract partial class BaseIdeaOperationExecutor : IOperationExecutor
    {
        /// <summary>
        /// Supplies the type's path segment for the operation URL and is exposed to subclasses
        /// through MetaModel.
        /// </summary>
        private readonly IdeaMetaModel _metaModel;
        /// <summary>
        /// The idea type whose attribute definitions GetValidatorAttribute searches.
        /// </summary>
        private readonly IdeaAssetType _assetType;

        protected BaseIdeaOperationExecutor(IdeaMetaModel metaModel, IdeaAssetType assetType)
        {
            _metaModel = metaModel;
            _assetType = assetType;
        }

        #region IOperationExecutor Members

        /// <summary>
        /// Not virtual, so it is false for every subclass.
        /// </summary>
        public bool IsTransactional
        {
            get { return false; }
        }

        /// <summary>
        /// Assignments through the interface are discarded; the executor keeps the model passed to
        /// its constructor.
        /// </summary>
        IMetaModel IOperationExecutor.MetaModel
        {
            set { }
        }

        protected IdeaMetaModel MetaModel
        {
            get { return _metaModel; }
        }

        /// <summary>
        /// Posts to {url}/api/{type}/{ApiName}/{key}; the reply body is ignored and the oid is
        /// returned. When the service is disabled, nothing is sent.
        /// </summary>
        public object Execute(Oid oid, IDictionary args, IServices svc, string changeComment)
        {
            var logger = Locator.Resolve<IExceptionLogger>();
            var config = Locator.Resolve<IdeasConfig>();

            if (config.IsEnabled)
            {
                IdeasUserInfo ideasUserInfo = GetIdeasUserInfo(svc);

                // Only members linked to a service user may run operations.
                EnsureInstigatorCanExecute(ideasUserInfo);

                IAssetType assetType = oid.AssetType;
                // For example, a type mapped to "Idea", ApiName "Approve" and key 42 give
                // "{Url}/api/Idea/Approve/42".
                var operationUrl = config.Url + "/api/" + _metaModel.ResolveTypeName(assetType) + "/" + ApiName + "/" + oid.Key;

                using (var client = new WebClient { Encoding = System.Text.Encoding.UTF8 })
                {
                    // ReviewerId carries the logged-in member's token and userId carries the
                    // linked service user's token.
                    var postData = new NameValueCollection(StringComparer.OrdinalIgnoreCase)
                                {
                                    {"ActivationCode", config.Secret},
                                    {"ReviewerId", svc.LoggedIn.Token},
                                    {"userId", ideasUserInfo.IdeasUserIDToken}

                                };
                    try
                    {
                        client.UploadValues(operationUrl, "POST", postData);
                    }
                    catch (WebException e)
                    {
                        // The handler always throws, so a failed call never reaches the return
                        // below.
                        e.HandleWebException(assetType, logger);
                    }
                    
                }
            }
            return oid;
        }

        private void EnsureInstigatorCanExecute(IdeasUserInfo ideasUserInfo)
        {
            // Throws before any URL is built or any request is sent.
            if (!ideasUserInfo.IsLinkedToIdeasUser)
            {
                throw new DataException("Violation'Security'MustBeIdeasUser");
            }
        }

        private IdeasUserInfo GetIdeasUserInfo(IServices svc)
        {
            var infoResolver = Locator.Resolve<IIdeaUserInfoResolver>();
            return infoResolver.ResolveForMember(svc.LoggedIn);
        }

        /// <summary>
        /// Overriding this changes only the URL segment, leaving Name and ValidatorName on
        /// OperationName.
        /// </summary>
        public virtual string ApiName
        {
            get { return GetType().Name; }
        }

        protected IdeaAssetType AssetType
        {
            get { return _assetType; }
        }

        public string Name
        {
            get { return OperationName; }
        }

        /// <summary>
        /// Feeds both Name and ValidatorName, so overriding it renames both but leaves ApiName on
        /// the class name.
        /// </summary>
        protected virtual string OperationName
        {
            get { return GetType().Name; }
        }

        /// <summary>
        /// For example, an executor class named Approve looks for the attribute "CanApprove".
        /// </summary>
        protected virtual string ValidatorName
        {
            get { return "Can" + OperationName; }
        }

        public virtual IAttributeDefinition GetValidatorAttribute()
        {
            return AssetType.GetAttributeDefinition(ValidatorName);
        }

        #endregion
    }
}
