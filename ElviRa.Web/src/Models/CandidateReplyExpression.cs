/*
 * The same candidate expression plus the InReplyTo attribute, which names the expression being
 * answered.
 */
using ElviRa.Retrieval;

namespace ElviRa.Web.Models
{
    [AssetType("Expression")]
    public class CandidateReplyExpression : CandidateExpression
    {
        [AttributeDefinition("InReplyTo")]
        public string InReplyTo { get; set; }
    }
}
