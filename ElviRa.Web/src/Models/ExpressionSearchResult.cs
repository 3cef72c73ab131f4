/*
 * Narrow read of an expression for search hits: its content, owning conversation id, that
 * conversation's topic text, change time and speaker name. The topic and speaker are reached
 * through dotted attribute paths.
 */
using System;
using ElviRa.Retrieval;
using ElviRa.Web.Persistence;

namespace ElviRa.Web.Models
{
    [AssetType("Expression")]
    public class ExpressionSearchResult : DTO
    {
        [AttributeDefinition]
        public string Content { get; set; }

        [AttributeDefinition("BelongsTo")]
        public string ConversationID { get; set; }

        [AttributeDefinition("Conversation.Topic.Content")]
        public string ConversationTopic { get; set; }

        [AttributeDefinition]
        public DateTime ChangeDateUTC { get; set; }

        [AttributeDefinition("Author.Name")]
        public string Speaker { get; set; }
    }
}
