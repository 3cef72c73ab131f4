using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using ElviRa.Retrieval;
using Newtonsoft.Json;

namespace ElviRa.Web.Persistence {
	/// <summary>
    /// A ListValue is an item from the ElviRa system that usually represents a list of items to choose from.
	/// Examples: Status List, Custom List Types.
	///			  
	/// Derives from DTO which allows it to be serialized to and from JSON and saved to the ElviRa Database.
    /// 
	/// </summary>
    public class ListValue : DTO {
		/// <summary>
		/// Name attribute definition.
		/// </summary>
		[AttributeDefinition("Name")]
		public string Name { get; set; }

		/// <summary>
		/// Closed is a way to hide the underlying list value in the dropdown lists.
		/// </summary>
		[AttributeDefinition("Inactive")]
		public Boolean Closed { get; set; }

        /// <summary>
        /// Description is a longer text field than name for document management.
        /// </summary>
		[AttributeDefinition("Description")]
        public string Description { get; set; }

        /// <summary>
        /// The path filters schemes by the $Ambit parameter, which must be supplied when the query
        /// runs.
        /// </summary>
        [AttributeDefinition("SelectedInSchemes.Scopes[ID=$Ambit]")]
        public IEnumerable<Oid> VisibleInScopes { get; set; }
	}
}
