/*
 * Describes one attribute of the asset type watched by a subscription event. The constructor looks
 * up the attribute definition by name on the event's asset type. IsValid tells whether a
 * definition was found. Label, AttributeName, AttributeToken, Explain and RelatedAssetTypeToken
 * all dereference that definition, so they should be read only when IsValid is true; otherwise
 * they throw NullReferenceException.
 */
using System.Collections.Generic;
using System.Web.Mvc;
using ElviRa.Utility.Extensions;

namespace ElviRa.Web.Models
{
    public class SubscriptionTermViewModel
    {
        public IEnumerable<SelectListItem> Values { get; set; }

        private readonly IEventDefinition _eventDefinition;
        private readonly IAttributeDefinition _attributeDefinition;

        public SubscriptionTermViewModel(IEventDefinition eventDefinition, string attributeName) {
            _eventDefinition = eventDefinition;
            // Depends on _eventDefinition already being set on the line above, because
            // SubscribedAssetType reads it.
            SubscribedAssetType.TryGetAttributeDefinition(attributeName, out _attributeDefinition);
        }

        public bool IsValid {
            get {
                return _attributeDefinition != null;
            }
        }

        public string Label {
            get {
                return _attributeDefinition.DisplayName;
            }
        }

        /// <summary>
        /// Four parts are joined with apostrophes. For example, attribute "Status", event "Changed"
        /// and asset type token "Story" give "SubscriptionTerm'Status'Changed'Story".
        /// </summary>
        public string Explain {
            get {
                return new[] { "SubscriptionTerm", AttributeName, _eventDefinition.Name, SubscribedAssetType.Token }.Join("'");
            }
        }

        public string AttributeName {
            get {
                return _attributeDefinition.Name;
            }
        }

        public string AttributeToken {
            get {
                return _attributeDefinition.Token;
            }
        }

        private IAssetType SubscribedAssetType {
            get {
                return _eventDefinition.AssetType;
            }
        }

        private IAssetType RelatedAssetType {
            get {
                return _attributeDefinition.RelatedAssetType;
            }
        }

        /// <summary>
        /// Also requires the definition to have a related asset type.
        /// </summary>
        public string RelatedAssetTypeToken {
            get {
                return RelatedAssetType.Token;
            }
        }

        public string Token {
            get {
                return _eventDefinition.Token;
            }
        }

    }

}
