/*
 * Holds string constants spelling dotted paths from an expression to its author and avatar fields,
 * its mentioned members and its conversation's expressions.
 */
namespace ElviRa.Web.Eventing {
    internal class ExpressionLingo {
        /// <summary>
        /// Concatenating two literals is folded at compile time, so each value is still a valid
        /// const.
        /// </summary>
        public const string Author = ""+"Author#";
        public const string AuthorName = ""+"Author#.Name";
        public const string AuthorAvatar = ""+"Author#.Avatar";
        public const string AuthorAvatarContent = ""+"Author#.Avatar.Content";
        public const string AuthorAvatarContentType = ""+"Author#.Avatar.ContentType";

        public const string MentionedMembers = ""+"Mentions#:Member";
        public const string ConversationExpressions = ""+"BelongsTo.ContainedExpressions";
    }
}
