/*
 * Renders a div with class "titlebar" holding three containers whose order is fixed when the title
 * bar is constructed: title, then left, then right. Content can be added to any of them later
 * without changing that order. The left and right spans are only created on first use, so a side
 * with nothing added renders no span. Buttons and links always go to the right span. HeadingID
 * needs Title to have been set first.
 */
using System.Web.UI;
using ElviRa.ServiceLocator;
using ElviRa.Web.Controls;
using ElviRa.Web.Settings;

namespace ElviRa.Web.Gadgets
{
    public class TitleBar : V1ControlRenderer
    {
        private readonly V1Container _rightPlace;
        private readonly V1Container _leftPlace;
        private readonly V1Container _titlePlace;
        private V1Span _rightSpan, _leftSpan;
        private V1Element _myheading;

        public TitleBar(string gadgetpath) : this(gadgetpath, null)
        {
        }

        /// <summary>
        /// The one-argument constructor passes a null css class through to AddClass.
        /// </summary>
        public TitleBar(string gadgetpath, string cssclass) : base("titlebar")
        {
            AddClass(cssclass);
            // Adding the containers here fixes the rendered order no matter when their contents
            // are added.
            AddControl(_titlePlace = new V1Container(), _leftPlace = new V1Container(), _rightPlace = new V1Container());
        }

        protected override HtmlTextWriterTag Tag
        {
            get { return HtmlTextWriterTag.Div; }
        }

        public object Title
        {
            set
            {
                // Each set appends another H1; setting Title twice gives two headings, and
                // HeadingID then applies only to the latest one.
                _myheading = new V1Element(HtmlTextWriterTag.H1) { value };
                _titlePlace.Add(_myheading);
            }
        }

        public string HeadingID
        {
            // _myheading is null until Title has been set, so this must be called after Title.
            set { _myheading.ID = value; }
        }

        public void AddAfterTitle(object control)
        {
            _titlePlace.Add(control);
        }

        public V1Span RightSpan
        {
            get
            {
                if (_rightSpan == null)
                {
                    _rightSpan = new V1Span("r");
                    _rightPlace.Add(_rightSpan);
                }
                return _rightSpan;
            }
        }

        public V1Span LeftSpan
        {
            get
            {
                if (_leftSpan == null)
                {
                    _leftSpan = new V1Span("l");
                    _leftPlace.Add(_leftSpan);
                }
                return _leftSpan;
            }
        }

        public string AddButton(string buttonclass, string clickcode, string tooltip)
        {
            var l = CreateButton(buttonclass, clickcode, tooltip);
            AddRight(l);
            // The caller gets back the link's ID rather than the control itself.
            return l.ID;
        }

        public V1Element AddButton(string classname, string textKey)
        {
            var b = new V1Element(HtmlTextWriterTag.Button, classname); b.AddControl(Global.Loc.Resolve(textKey));
            AddRight(b);
            return b;
        }

        public V1Link AddLink(string linkclass, string textTag)
        {
            var link = new V1Link("link " + linkclass) { Text = Global.Loc.Resolve(textTag) };
            link.AddClass(ButtonClass.ButtonType.create.ClassName);
            AddRight(link);
            return link;
        }

        private static V1ControlRenderer CreateButton(string classname, string clickcode, string tooltip)
        {
            // The href does nothing on click; the onclick attribute is added only when click code
            // is given, so an empty value leaves an inert link.
            var link = new V1Link(classname) { Title = tooltip, Href = "javascript:void(0);" };
            if (!string.IsNullOrEmpty(clickcode)) link.Attributes.Add("onclick", clickcode);
            return link;
        }

        public void AddRight(object control)
        {
            // A null control is ignored and does not cause the right span to be created.
            if (control != null) RightSpan.Add(control);
        }

        public void AddLeft(object control)
        {
            if (control != null) LeftSpan.Add(control);
        }
    }
}
