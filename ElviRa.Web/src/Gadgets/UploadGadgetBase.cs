/*
 * Runs a file upload in three passes through the same gadget URL, chosen by request parameters.
 * With neither Upload nor Form set, it renders a frame whose iframe loads the gadget again with
 * Form=1 and aspage=1. That pass renders a multipart POST form whose action carries Upload set to
 * the file input's ID. On the posting pass, the file named by Upload is read from the request and
 * handed to the subclass's ProcessFile, and the form is rendered again with the subclass's result
 * appended. Subclasses can add content before the file input, disable it, change the button text
 * or replace the buttons.
 */
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Web;
using System.Web.UI;
using ElviRa.Web.Controls;
using ElviRa.Web.Controls.Forms;
using ElviRa.Web.Injection;
using ElviRa.Web.Util;
namespace ElviRa.Web.Gadgets
{
    public abstract class UploadGadgetBase : Gadget, INeedLocalizer
    {
        protected abstract void ProcessFile(HttpPostedFile file);
        protected override ICompositeRenderable TopLevelElement
        {
            get
            {
                // Upload is checked first, so a request carrying both parameters is treated as a
                // post.
                if (Parameters["Upload"] != null)
                {
                    ProcessForm();
                    var form = RenderForm();
                    form.AddControl(RenderProcessResult());
                    return form;
                }
                if (Parameters["Form"] != null)
                {
                    return RenderForm();
                }
                return RenderFrame();
            }
        }

        protected virtual void ProcessForm()
        {
            var filename = (string)Parameters["Upload"];
            // The Upload value is the file input's name; HttpFileCollection returns null when no
            // file of that name was posted, and that null goes on to ProcessFile.
            var file = HttpContext.Current.Request.Files[filename];
            ProcessFile(file);
        }

        protected virtual ICompositeRenderable RenderFrame()
        {
            var div = new V1Div { BuildIFrame() };
            AddStandardAttributes(div);
            return div;
        }

        protected V1Element BuildIFrame()
        {
            var url = Href;
            // Form=1 makes the iframe load the form pass of this same gadget.
            url.SetParameter("Form", "1");
            url.SetParameter("aspage", "1");
            var iframe = new V1Element(HtmlTextWriterTag.Iframe);
            iframe.Attributes.Add("src", url.ToString());
            iframe.Attributes.Add("frameborder", "0");
            iframe.Attributes.Add("scrolling", "auto");
            return iframe;
        }

        protected V1Element BuildResizingIFrame()
        {
            var iframe = BuildIFrame();
            // On load, the frame's height is set to its document's scroll height, e.g. a body 340
            // pixels tall gives a 340px frame.
            iframe.Attributes.Add("onload", "javascript:(function(o){o.style.height=o.contentWindow.document.body.scrollHeight+'px';}(this));");
            return iframe;
        }

        private ICompositeRenderable RenderForm()
        {
            SetParameters();
            var file = new V1Element(HtmlTextWriterTag.Input);
            // The input's name is its ID, the same value BuildFormUrl puts into Upload, which
            // ProcessForm uses as the Files key.
            file.Attributes.Add("name", file.ID);
            file.Attributes.Add("type", "file");
            file.Attributes.Add("onchange", "V1Next.Gadgets.Upload.FileChanged(this);");
            if (UploadBoxIsDisabled)
            {
                file.Attributes.Add("disabled", "disabled");
            }
            var form = new V1Element(HtmlTextWriterTag.Form, "upload");
            form.Attributes.Add("name", form.ID);
            form.Attributes.Add("method", "post");
            form.Attributes.Add("enctype", "multipart/form-data");
            form.Attributes.Add("action",BuildFormUrl(file.ID).ToString());
            PrependToForm(form);
            form.AddControl(file);
            var buttonTable = new GridTable();
            var row = buttonTable.NewRowInDefaultBody();
            foreach (var button in GetFormButtons(form.ID))
            {
                row.NewCell("button-container").Add(button);
            }
            form.AddControl(buttonTable);
            var result = new V1Div{form};
            AddStandardAttributes(result);
            return result;
        }

        protected virtual bool UploadBoxIsDisabled
        {
            get { return false; }
        }

        protected virtual V1Url BuildFormUrl(string fileboxid)
        {
            var url = Href;
            url.SetParameter("Upload", fileboxid);
            url.SetParameter("aspage","1");
            return url;
        }

        protected virtual IEnumerable<FluffyButton> GetFormButtons(string formid)
        {
            // The button starts disabled; the file input's onchange handler calls FileChanged, and
            // the button's click posts the form by its ID.
            yield return new FlexibleButton(UploadButtonText, ButtonClass.ButtonType.upload) { OnClick = "V1Next.Gadgets.Upload.Upload('"+formid+"');", Enabled = false };
        }
        
        protected string UploadButtonText { get { return Localizer.Resolve(UploadButtonTextTag); } }

        protected virtual string UploadButtonTextTag { get { return "Button'Upload"; } }

        protected virtual IRenderable RenderProcessResult()
        {
            // The default result is null.
            return null;
        }

        public virtual void PrependToForm(V1Element form)
        {
            
        }

        public ILocalizer Localizer { get; set;}
    }
}
