/*
 * Typed, named statement variables. VariableName wraps a string and converts implicitly from one,
 * which is how the constructor assigns Name.
 */
using System.Data;

namespace ElviRa.Relational
{
    public struct VariableName
    {
        private readonly string _name;

        public VariableName(string name)
        {
            _name = name;
        }

        public static implicit operator VariableName(string name)
        {
            return new VariableName(name);
        }

        /// <summary>
        /// A default VariableName holds no string, so this returns null.
        /// </summary>
        public override string ToString()
        {
            return _name;
        }
    }

    public class Variable : Expression
    {
        private readonly DbType _dbtype;

        public readonly VariableName Name;
        /// <summary>
        /// Value stays writable after construction.
        /// </summary>
        public object Value;
        public readonly bool Output;

        public Variable(string name, DbType dbtype, object value, bool output)
            : base(ExpressionType.Variable)
        {
            Name = name;
            _dbtype = dbtype;
            Value = value;
            Output = output;
        }

        public override DbType DbType
        {
            get { return _dbtype; }
        }

        /// <summary>
        /// Prints the type and then the name, so Int32 with "x" gives "Int32 x".
        /// </summary>
        public override string ToString()
        {
            return _dbtype + " " + Name;
        }
    }
}
