using System.Collections;
using System.ComponentModel;
using System.Collections.Specialized;

namespace ElviRa.Web.Gadgets
{
    /// <summary>
    /// Utilities used in support of Gadgets.
    /// </summary>
    public static class Extenstions
    {
        /// <summary>
        /// If the value is a dictionary, it is returned. Otherwise, a dictionary
        /// is created whose keys are the values properties.
        /// </summary>
        /// <param name="values">The value to convert. This has done as follows
        /// to allow an anonymous type to be used: var d = new {x=1,y=2}.AsDictionary(). </param>
        /// <returns>The value as a dictionary.</returns>
        public static IDictionary AsDictionary(this object values)
        {
            // An existing dictionary is returned as is, not copied; any other object becomes a new
            // dictionary of its public properties, e.g. new {x=1,y=2} gives x→1, y→2.
            return values as IDictionary ?? OldSchoolDictionary(values);
        }
        private static IDictionary OldSchoolDictionary(object values)
        {
            IDictionary dict = new ListDictionary();
            foreach (PropertyDescriptor prop in TypeDescriptor.GetProperties(values))
            {
                // ListDictionary.Add throws on duplicate names, so two properties with the same
                // name would fail here.
                dict.Add(prop.Name, prop.GetValue(values));
            }
            return dict;
        }
    }
}
