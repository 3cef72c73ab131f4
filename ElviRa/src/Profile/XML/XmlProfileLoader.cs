/*
 * Reads profile values from an XML document, given either as a file name or as an open stream. It
 * first walks down the element path named by the root to find the starting element. It then
 * recursively maps each element below it to a profile path by local name, relative to the profile
 * root, and passes on the "value" attribute of any element that has one. The callback is held in a
 * field only for the duration of Load.
 */
using System.IO;
using System.Xml;
using ElviRa.Utility.Extensions;

namespace ElviRa.Profile.XML
{
    public class XmlProfileLoader : ProfileLoader
    {
        private readonly string _filename;
        private readonly Stream _stream;
        private readonly string _root;
        private LoadValueDelegate _loadValue;

        public XmlProfileLoader(string filename, string root)
        {
            _filename = filename;
            // Leading slashes are dropped, so "/a/b" searches for "a/b", and "/" leaves nothing to
            // search, meaning the document element itself is the start.
            _root = root.TrimStart('/');
        }

        public XmlProfileLoader(Stream stream, string root)
        {

            _stream = stream;
            _root = root.TrimStart('/');
        }

        public override void Load(LoadValueDelegate loadValue)
        {
            _loadValue = loadValue;
            if (_stream != null)
                LoadFromStream(_stream);
            else
                using (Stream stream = new FileStream(_filename, FileMode.Open, FileAccess.Read, FileShare.Read))
                    LoadFromStream(stream);

            _loadValue = null;
        }

        private void LoadFromStream(Stream stream)
        {
            using(XmlTextReader xml = new XmlTextReader(stream))
            {
                // With no resolver set, external DTDs and entities are not fetched.
                xml.XmlResolver = null;
                xml.MoveToContent();
                if (FindElement(xml, _root))
                    LoadElement(xml, ProfilePath.RootPath);
            }
        }

        private static bool FindElement(XmlReader reader, string pathToFind) {
            // Each round enters the current element and scans its children for the next segment,
            // skipping non-matching siblings with their subtrees. Hitting an empty element or a
            // closing tag means the root is absent, and then nothing is loaded.
            while (pathToFind.Length > 0) {
                if(reader.IsEmptyElement)
                    return false;
                
                // Splits off the segment to look for next, keeping the remainder for the following
                // rounds.
                pathToFind.SplitSuffix('/', out var next, out pathToFind);
                reader.ReadStartElement();

                while (!(reader.NodeType == XmlNodeType.Element && reader.LocalName == next))
                {
                    if(reader.NodeType == XmlNodeType.EndElement)
                        return false;
                    
                    reader.Skip();
                }
            }

            return true;
        }

        private void LoadElement(XmlReader reader, ProfilePath path)
        {
            // The starting element maps to the profile root, so a value on it is stored at "/".
            string text = reader.GetAttribute("value");
            if(text != null)
                _loadValue(path, string.Intern(text));

            // We must short-circuit here because Read() always hops forward regardless of where we start.
            if(reader.IsEmptyElement)
                return;

            // Reads until this element's closing tag. Nested calls consume their own closing tags,
            // and text and other non-element nodes are ignored.
            while(reader.Read() && reader.NodeType != XmlNodeType.EndElement)
            {
                if(reader.NodeType == XmlNodeType.Element)
                    LoadElement(reader, path.GetChild(reader.LocalName));
            }
        }
    }
}
