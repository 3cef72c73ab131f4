/*
 * Attribute records a test of one attribute with an operator and polarity, against either a single
 * value or a value list with parameters. And and Or return filters for combining terms.
 */
using System.Collections;
using System.Collections.Generic;

namespace ElviRa
{
    public interface IFilter
    {
        void Attribute(OpType op, bool polarity, IAttributeDefinition attribdef, object value);
        void Attribute(OpType op, bool polarity, IAttributeDefinition attribdef, IList values, IList<string> parameters);
        IFilter And { get; }
        IFilter Or { get; }
    }
}
