/*
 * Builds XML elements whose attributes mirror an object's values, plus fluent setters for the
 * ObjectID, DatabaseID and ColumnID attributes that return the same element for chaining.
 */
using System.Xml;

namespace ElviRa.Morpheus.Utility {
    public static class XmlElementExtensions {
        /// <summary>
        /// The element belongs to a new XmlDocument, so adding it to another document requires that
        /// document's ImportNode first.
        /// </summary>
        public static XmlElement ToXml<T>(this T t, string nodeName) {
            return new XmlDocument().CreateElement(nodeName).And(t);
        }

        /// <summary>
        /// Each index passed to the lambda names one attribute; null values are skipped and others
        /// are written with ToString.
        /// </summary>
        private static XmlElement And<T>(this XmlElement element, T t) {
            PropertyGetter<T>.Count.Do(i => {
                object value = PropertyGetter<T>.GetValue(t, i);
                if(value != null) {
                    string name = PropertyGetter<T>.GetName(i);
                    element.SetAttribute(name, value.ToString());
                }
            });
            return element;
        }

        public static XmlElement ObjectID(this XmlElement element, int objectID) {
            element.SetAttribute("ObjectID", objectID.ToString());
            return element;
        }

        public static XmlElement DatabaseID(this XmlElement element, int sourceDatabaseID) {
            element.SetAttribute("DatabaseID", sourceDatabaseID.ToString());
            return element;
        }

        public static XmlElement ColumnID(this XmlElement element, int columnID) {
            element.SetAttribute("ColumnID", columnID.ToString());
            return element;
        }
    }

}
