/*
 * Format turns a message asset and its recipient assets into an EmailMessage. The other two
 * methods return the attributes each side needs.
 */
namespace ElviRa.Domain.Operations
{
    public interface ISmtpMessageFormatter
    {
        EmailMessage Format(Asset messageAsset, AssetList recipientAssets);

        AttributeSelection RecipientNeededAttributes();

        AttributeSelection MessageNeededAttributes();
    }
}
