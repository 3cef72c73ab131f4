/*
 * A source over a list of expressions whose single column is always named "Value".
 */
namespace ElviRa.Relational
{
    public class Vector : Source
    {
        public readonly string FieldName;
        public readonly ListExpression Expressions; 

        public Vector(ListExpression list)
        {
            FieldName = "Value";
            Expressions = list;
        }

        public SourceType SourceType { get { return SourceType.Vector; } }
    }
}
