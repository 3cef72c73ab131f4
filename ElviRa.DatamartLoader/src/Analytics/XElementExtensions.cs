/*
 * Extension helpers for reading and writing attributes on LINQ to XML elements. EnsureAttribute
 * sets a value whether or not the attribute already exists. OldID and Name read a required
 * attribute and throw NullReferenceException when it is absent. AttributesNamed collects one named
 * attribute from many elements, skipping elements that lack it or whose value fails HasValue().
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using ElviRa.Morpheus.Utility;

namespace ElviRa.Morpheus.Analytics
{
    public static class XElementExtensions
    {
        public static void EnsureAttribute(this XElement element, string attribute, string value)
        {
            if (element.Attribute(attribute) == null)
            {
                element.Add(new XAttribute(attribute, value));
            }
            else
            {
                element.Attribute(attribute).Value = value;
            }
        }

        public static string OldID(this XElement element)
        {
            return element.Attribute("OldID").Value;
        }

        public static string Name(this XElement element)
        {
            return element.Attribute("Name").Value;
        }

        public static IEnumerable<XAttribute> AttributesNamed(this IEnumerable<XElement> elements, string name)
        {
            // Checking Attributes(name).Any() first prevents dereferencing a null Attribute(name).
            return elements.Where(column => column.Attributes(name).Any() && column.Attribute(name).Value.HasValue()).Select(column => column.Attribute(name));
        }
    }
}
