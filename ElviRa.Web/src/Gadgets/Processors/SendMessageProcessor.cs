/*
 * Saves the submitted message assets through a fresh SaveAssetsProcessor sharing the same parms,
 * then executes the Message "Send" operation on each saved oid of the Message type.
 */
using System.Collections;
using ElviRa.Meta;

namespace ElviRa.Web.Gadgets.Processors {
    public class SendMessageProcessor : ParameterConsumerProcessor {
        protected override string PropertyName { get { return "SendMessage"; } }

        protected override void InternalProcess(IDictionary parms, object obj) {
            IDictionary dict = (IDictionary)obj;
            IAssetType messageType = Global.MetaModel.GetAssetType("Message");
            IOperation sendOperation = messageType.GetOperation("Send");

            var changedOids = new SaveAssetsProcessor().ProcessSave(parms, dict);

            // Only oids of the Message type are sent; other saved assets are left alone.
            changedOids[messageType].ForEach(oid => Global.Services.Execute(sendOperation, oid.Momentless));
        }
    }
}
