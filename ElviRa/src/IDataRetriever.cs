using System;

namespace ElviRa {
    /// <summary>
    /// Retrieve and RetrieveValue ignore the current moment. An asset that does not exist gives
    /// null, but a removed asset or an unreadable attribute throws, so callers must handle both.
    /// </summary>
    public interface IDataRetriever : IRetrieveData {
        /// <summary>
        /// <para>
        /// Returns null if this asset does not exist at the current moment. 
        /// 	If the asset was removed, and/or the attribute is not
        /// 	readable by the client, these will throw an exception.
        /// </para>
        /// </summary>
        /// <remarks><para>RetrieveValue ignores the currently set moment.  To retrieve values as
        /// of a specific time, you must explicitly use ICoreService.RetrieveValue(Oid, IAttributeDefinition, DateTime).
        /// </para></remarks>
        /// <param name="oid"></param>
        /// <param name="def"></param>
        object RetrieveValue(Oid oid, IAttributeDefinition def);

		/// <summary>
		/// Returns null if this asset did not exist at the specified moment. If the asset was removed,
		/// and/or the attribute is not readable by the client, these will throw an exception.
		/// </summary>
		/// <remarks><para>Retrieve ignores the currently set moment.  To retrieve an asset as
		/// of a specific time, you must explicitly use ICoreService.Retrieve(Oid, DateTime).
		/// </para></remarks>
		/// <param name="oid">The oid of the asset to retrieve.</param>
		/// <returns>An asset</returns>
		/// <remarks>When duplicate attribute defs are supplied, ElviRa.Hilevel makes sure
		/// that there aren't duplicates in the <see cref="Services.Query.Select">Select clause</see> of the generated query.
		/// However, because TransformHandler, ChangeValidationHandler, and BusinessRuleHandler all allow 
		/// callbacks to add select clause elements, there is no guarantee that the actual query will
		/// have no duplicate members of the select clause.</remarks>
        Asset Retrieve(Oid oid, AttributeSelection sel);

		/// <summary>
		/// Returns null if this asset did not exist at the specified moment. If the asset was removed,
		/// and/or the attribute is not readable by the client, these will throw an exception.
		/// </summary>
		/// <remarks><para>Retrieve ignores the currently set moment.  To retrieve an asset as
		/// of a specific time, you must explicitly use ICoreService.Retrieve(Oid, DateTime).
		/// </para></remarks>
		/// <param name="oid">The oid of the asset to retrieve.</param>
		/// <param name="defs">The attributes to retrieve.</param>
		/// <returns>An asset instance who's attributes are those specified.</returns>
		/// <remarks>When duplicate attribute defs are supplied, ElviRa.Hilevel makes sure
		/// that there aren't duplicates in the <see cref="Services.Query.Select">Select clause</see> of the generated query.
		/// However, because TransformHandler, ChangeValidationHandler, and BusinessRuleHandler all allow 
		/// callbacks to add select clause elements, there is no guarantee that the actual query will
		/// have no duplicate members of the select clause.</remarks>
        Asset Retrieve(Oid oid, params IAttributeDefinition[] defs);
    }
}
