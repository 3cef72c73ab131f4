/*
 * Builds the invocation view model from a stored invocation. Both blobs are read as UTF-8 text,
 * the status text is parsed to an int, and the remote status mapper turns that int into a CSS
 * class.
 */
using System.IO;
using System.Text;

using ElviRa.Data;
using ElviRa.Web.ModelBuilders;

namespace ElviRa.Web.Models.DeliveryStream
{
    public class ExternalInvocationActionViewModelBuilder : IBuildAViewModel<ExternalActionInvocationViewModel>        
    {
        private readonly ExternalActionInvocation _dto;
        private readonly IExternalActionRemoteStatus _remoteStatus;

        public ExternalInvocationActionViewModelBuilder(ExternalActionInvocation dto, IExternalActionRemoteStatus remoteStatus)
        {
            this._dto = dto;
            this._remoteStatus = remoteStatus;
        }

        public ExternalActionInvocationViewModel Build()
        {
            string sent = this.convertDataStreamToString(_dto.Sent);
            string responseData = this.convertDataStreamToString(_dto.Received);

            int statusCode = 0;
            // On missing or unparsable text TryParse leaves 0, which falls below 100 and maps to
            // the unknown status. For example, "abc" gives 0 and an empty CSS class.
            int.TryParse(_dto.StatusCode,out statusCode);
           
            return new ExternalActionInvocationViewModel()
                   {
                       CausedByName = _dto.CausedByName,
                       CreatedBy = _dto.CreatedBy,
                       CreateDate = _dto.CreateDate,
                       Sent = sent,
                       Received = responseData,
                       StatusCssClass = this._remoteStatus.GetStatusCategory(statusCode).CssClass
                   };
        }

        private string convertDataStreamToString(Blob data)
        {
            // A missing blob gives null text rather than an exception, so Sent or Received may be
            // null in the view model.
            if (data == null)
                return null;
            using (StreamReader sr = new StreamReader(data.Data, Encoding.UTF8))
            {
                return sr.ReadToEnd();
            }
        }
    }
}
