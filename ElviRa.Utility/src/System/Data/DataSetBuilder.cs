/*
 * Loads XML into a DataSet from a string, a stream or an XML node by wrapping each source in an
 * XmlReader and passing it to one reader-based overload. Overloads without acceptchanges pass
 * true. When loading breaks a constraint, the rows that carry errors are gathered into a readable
 * message and rethrown as a DataException wrapping the original exception.
 */
using System.Text;

namespace System.Data
{
    public class DataSetBuilder
    {
        public static void LoadData(DataSet ds, string xmlstring, XmlReadMode readmode)
        {
            LoadData(ds, xmlstring, readmode, true);
        }

        public static void LoadData(DataSet ds, IO.Stream xmlstream, XmlReadMode readmode)
        {
            LoadData(ds, xmlstream, readmode, true);
        }

        public static void LoadData(DataSet ds, Xml.XmlNode xmlnode, XmlReadMode readmode)
        {
            LoadData(ds, xmlnode, readmode, true);
        }

        /// <summary>
        /// The reader built here is disposed when loading ends, whether it succeeded or threw.
        /// </summary>
        public static void LoadData(DataSet ds, string xmlstring, XmlReadMode readmode, bool acceptchanges)
        {
            using (Xml.XmlReader reader = new Xml.XmlTextReader(new IO.StringReader(xmlstring)))
            {
                LoadData(ds, reader, readmode, acceptchanges);
            }
        }

        public static void LoadData(DataSet ds, IO.Stream xmlstream, XmlReadMode readmode, bool acceptchanges)
        {
            using (Xml.XmlReader reader = new Xml.XmlTextReader(xmlstream))
            {
                LoadData(ds, reader, readmode, acceptchanges);
            }
        }

        public static void LoadData(DataSet ds, Xml.XmlNode xmlnode, XmlReadMode readmode, bool acceptchanges)
        {
            using (Xml.XmlReader reader = new Xml.XmlNodeReader(xmlnode))
            {
                LoadData(ds, reader, readmode, acceptchanges);
            }
        }

        public static void LoadData(DataSet ds, Xml.XmlReader xmlreader, XmlReadMode readmode, bool acceptchanges)
        {
            try
            {
                ds.ReadXml(xmlreader, readmode);
                // AcceptChanges marks the loaded rows as unchanged, so they do not show up as
                // Added in a later GetChanges or update.
                if (acceptchanges) ds.AcceptChanges();
            }
            catch (ConstraintException e)
            {
                // The message lists each table that has error rows, then each row's error text and
                // its values, e.g. "\nTable: Orders\n  Column X is constrained (1;abc;)".
                var msg = new StringBuilder();
                foreach (DataTable dt in ds.Tables)
                {
                    DataRow[] errors = dt.GetErrors();
                    if (errors.Length != 0)
                    {
                        msg.AppendFormat("\nTable: {0}", dt.TableName);
                    }
                    foreach (DataRow row in errors)
                    {
                        msg.AppendFormat("\n  {0} (", row.RowError);
                        foreach (object item in row.ItemArray)
                        {
                            msg.AppendFormat("{0};", item);
                        }
                        msg.Append(")");
                    }
                }
                throw new DataException(msg.ToString(), e);
            }
        }
    }
}
