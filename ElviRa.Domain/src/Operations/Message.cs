/*
 * Names the asset types and attribute tokens used to build email messages. Lingo holds one shared
 * instance per type, and each instance converts implicitly to a string through AnAssetType, which
 * yields the runtime class name, so Lingo.Message becomes "Message". The fields hold dotted
 * tokens, and some follow a relation, such as Message.CreatedBy.Name.
 */
namespace ElviRa.Domain.Operations
{
    public class Lingo
    {
        public static readonly Member Member = new Member();
        public static readonly Message Message = new Message();
        public static readonly MessageReceipt MessageReceipt = new MessageReceipt();
    }

    public class Message : AnAssetType
    {
        public readonly string Name = "Message.Name";
        public readonly string Recipients = "Message.Recipients";
        public readonly string Description = "Message.Description";
        public readonly string AuthorName = "Message.CreatedBy.Name";
        public readonly string AuthorEmail = "Message.CreatedBy.Email";
        public readonly string Asset = "Message.Asset";
    }

    public class Member : AnAssetType
    {
        public readonly string Name = "Member.Name";
        public readonly string Email = "Member.Email";
        public readonly string NotifyViaEmail = "Member.NotifyViaEmail";
    }

    public class MessageReceipt : AnAssetType
    {
        public readonly string Recipient = "MessageReceipt.Recipient";
    }

    public class AnAssetType
    {
        public override string ToString()
        {
            // GetType reads the runtime type, so each subclass names itself without overriding
            // this method.
            return GetType().Name;
        }

        public static implicit operator string(AnAssetType type)
        {
            return type.ToString();
        }
    }
}
