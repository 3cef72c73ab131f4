using System.Collections;
using System.Collections.Generic;
using ElviRa.Meta;

namespace ElviRa {
    /// <summary>
    /// IAttributeTerm
    /// </summary>
    public interface IAttributeTerm : IQueryFilterTerm {
        /// <summary>
        /// Polarity
        /// </summary>
        bool Polarity {
            // Polarity and OpType carry the same kinds of input as BuildPredicate's polarity and
            // op arguments.
            get;
        }
        /// <summary>
        /// OpType
        /// </summary>
        OpType OpType {
            get;
        }
        /// <summary>
        /// Definition
        /// </summary>
        IAttributeDefinition Definition {
            get;
        }
        /// <summary>
        /// Values
        /// </summary>
        IList Values {
            get;
        }

        IList<string> Params { get; }
    }
}
