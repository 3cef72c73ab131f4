/*
 * Saves an asset to the Ideas server when Ideas is enabled. The new attribute values are sent as
 * form fields, together with the activation code, reviewer id and user id, in a UTF-8 POST to the
 * configured URL plus "/api/" and a path built from the asset type and whether it is a create or
 * an update. The "ID" entry of the JSON reply is returned. HandleWebException turns HTTP errors
 * into domain exceptions, and subclasses can change the path by overriding GetContextPath.
 */
namespace ElviRa.Domain.Ideas
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Collections.Specialized;
    using System.Net;
    
    using ElviRa.ServiceLocator;

    public abstract class SaveAssetBase : ISaveAsset
    {
        private readonly IdeaMetaModel _metaModel;

        protected IdeaMetaModel MetaModel
        {
            get { return _metaModel; }
        }

        protected SaveAssetBase(IdeaMetaModel metaModel)
        {
            _metaModel = metaModel;
        }

        public int Save(ISaveContext context)
        {
            var logger = Locator.Resolve<IExceptionLogger>();
            var config = Locator.Resolve<IdeasConfig>();

            if (config.IsEnabled)
            {
                // Keys are case-insensitive, so field names that differ only in case share one
                // entry.
                var serializedParameters = new NameValueCollection(StringComparer.OrdinalIgnoreCase);
                SerializeNewValues(context.NewValues, serializedParameters);
                // Add appends, so an attribute mapped to one of these names is sent together with
                // this value rather than replaced by it.
                serializedParameters.Add("ActivationCode", config.Secret);
                serializedParameters.Add("ReviewerId", context.MemberOid.Token);
                serializedParameters.Add("userId", context.IdeasUserIdToken);

                string contextPath = GetContextPath(context);
                var url = config.Url + "/api/" + contextPath;
                
                try
                {
                    IDictionary response = HttpPostTo(url, serializedParameters);
                    return (int)response["ID"];
                }
                catch (WebException e)
                {
                    // HandleWebException throws on every path, so the NotSupportedException below
                    // is reached only when Ideas is disabled.
                    e.HandleWebException(context.AssetType, logger);
                }
            }
            throw new System.NotSupportedException("Unable to save " + context.AssetType.Token);
        }

        private IDictionary HttpPostTo(string url, NameValueCollection parameters)
        {
            using (var client = new WebClient{Encoding = System.Text.Encoding.UTF8})
            {
                // UploadValues sends the fields form-encoded.
                byte[] response = client.UploadValues(url, "POST", parameters);
                var json = client.Encoding.GetString(response);
                return (IDictionary)Utility.Json.Default.Parse(json);
            }
        }

        private void SerializeNewValues(IDictionary<IAttributeDefinition, object> values, NameValueCollection attributes)
        {

            foreach (IAttributeDefinition definition in values.Keys)
            {
                var value = values[definition];

                // An Oid is sent as its Key only.
                if (value is Oid)
                {
                    value = ((Oid)value).Key;
                }
                
                // A null value is sent as empty; a repeated mapped name keeps the last value.
                attributes[MetaModel.ResolveSelectName(definition)] = value == null ? string.Empty : value.ToString();
            }
        }

        /// <summary>
        /// Example: a type mapped to "Ideas" with a null Oid gives "Ideas/Create", and with key 42
        /// it gives "Ideas/Update/42".
        /// </summary>
        protected virtual string GetContextPath(ISaveContext context)
        {
            var parts = new List<string> { MetaModel.ResolveTypeName(context.AssetType) };
            if (context.Oid.IsNull) //create
            {
                parts.Add("Create");
            }
            else //update
            {
                parts.Add("Update");
                parts.Add(context.Oid.Key.ToString());
            }
            return string.Join("/", parts.ToArray());
        }
    }
}
