/*
 * Base rule context: the asset id expression, an audit variable, who made the change, and each
 * attribute's original and final expressions and whether it has a new value. Also declares a
 * row-value reader and a keyed map.
 */
using System.Collections;
using System.Collections.Generic;
using ElviRa.Relational;

namespace ElviRa.Meta
{
    public interface IRuleContext
    {
        Expression ID { get; }

        Variable Audit { get; }
        Expression ChangedBy { get; }
        Expression Original(IAttributeDefinition attribdef);
        Expression Final(IAttributeDefinition attribdef);
        bool HasNewValue(IAttributeDefinition attribdef);
    }

    public interface ISelectedAttribute
    {
        object GetValue(System.Data.DataRow row, ElviRa.Data.IDataStore store);
    }

    public interface IRuleMap
    {
        ICollection this[object key] { get; }
    }
}
