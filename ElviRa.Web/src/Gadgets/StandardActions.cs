/*
 * Two plain data holders with no behaviour of their own. One describes a floating gadget: its
 * name, anchor, size, title, a parameter table, link parameters and a list of links. The other
 * describes one link: its title, handler, key code and class name. Parameters and Links are
 * created with the object and have no setter, so callers fill them in place.
 */
using System.Collections.Generic;
using System.Web;
using System.Web.UI;

namespace ElviRa.Web.Gadgets {
    public class FloatGadgetActionItemImpl {
        private string _gadget;
        private IList<FloatingGadgetLinkImpl> _links = new List<FloatingGadgetLinkImpl>();
        private UIMeta.AnchorPoint _anchor;
        private int _size;
        private System.Collections.IDictionary _parameters = new System.Collections.Hashtable();
        private string _title;
        /// <summary>
        /// Unlike Parameters, this starts null and is replaced as a whole through its setter.
        /// </summary>
        private System.Collections.IDictionary _linkParameters;

        public string Gadget {
            get { return _gadget; }
            set { _gadget = value; }
        }

        public System.Collections.IDictionary Parameters {
            get { return _parameters; }
        }

        public UIMeta.AnchorPoint Anchor {
            get { return _anchor; }
            set { _anchor = value; }
        }

        public int Size {
            get { return _size; }
            set { _size = value; }
        }

        public IList<FloatingGadgetLinkImpl> Links {
            get { return _links; }
        }

        public string Title {
            get { return _title; }
            set { _title = value; }
        }

        public System.Collections.IDictionary LinkParameters {
            get { return _linkParameters; }
            set { _linkParameters = value; }
        }
    }

    public class FloatingGadgetLinkImpl {
        private string _title;
        private string _handler;
        /// <summary>
        /// Defaults to 0 until it is set.
        /// </summary>
        private int _keyCode;
        private string _className;

        public string Title {
            get { return _title; }
            set { _title = value; }
        }

        public string Handler {
            get { return _handler; }
            set { _handler = value; }
        }

        public int KeyCode {
            get { return _keyCode; }
            set { _keyCode = value; }
        }

        public string ClassName {
            get { return _className; }
            set { _className = value; }
        }
    }
}
