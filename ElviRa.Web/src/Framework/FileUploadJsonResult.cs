namespace ElviRa.Web.Framework {
    using System.Web.Mvc;

    public class FileUploadJsonResult : JsonResult
    {
        public override void ExecuteResult(ControllerContext context)
        {
            // For passing Json result for file upload to work with iframe
            ContentType = "text/html";
            // The tags are written before and after the base output, so the JSON sits between
            // them.
            context.HttpContext.Response.Write("<textarea>");
            base.ExecuteResult(context);
            context.HttpContext.Response.Write("</textarea>");
        }
    }
}
