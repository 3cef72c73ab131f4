/*
 * Reads streams from generic requests, as lists or pages, and fetches mentioned assets, reply
 * permission, topic threads and an expression's conversation.
 */
using System.Collections.Generic;
using ElviRa.Retrieval;
using ElviRa.Web.Models;
using ElviRa.Web.Models.Conversations;

namespace ElviRa.Web.DomainServices {
	public interface IStreamService {
		/// <summary>
		/// T needs a parameterless constructor and must match the request's type argument.
		/// </summary>
		IList<T> Stream<T>(IStreamRequest<T> request) where T : new();
		PagedResult<T> PagedStream<T>(IStreamRequest<T> request) where T : new();
        BaseAssetMention GetAsset( string oid );

	    bool IsReplyAllowed(string expressionOidToken);

        IList<Expression> Thread(string topicOid);

        Conversation GetConversationByExpression(string expressionOid);
	}
}
