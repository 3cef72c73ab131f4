using System;
using System.Data;
using ElviRa.Profile;

namespace ElviRa.Web.Util {
    /// <summary>
    /// add a calculated column
    /// </summary>
	public class ExpressionGenerator : BaseGenerator {
        /// <summary>
        /// default constructor
        /// </summary>
		public ExpressionGenerator() {}

        /// <summary>
        /// perform the addition of information
        /// </summary>
        /// <param name="ds"></param>
		public override void Execute(DataSet ds) {
			DataTable table = ds.Tables[Table];

			// Type.GetType needs a full type name such as "System.Decimal"; an unknown name gives
			// null.
			Type expressionType = Type.GetType(TypeName);
			DataColumn column = new DataColumn(ColumnName, expressionType);
			// Without an Expression setting the column is added as a plain empty column.
			if(Expression != null) {
				column.Expression = Expression;
			}

			table.Columns.Add(column);
			// Commits the table, so the added column does not leave any row marked as changed.
			table.AcceptChanges();
		}

        /// <summary>
        /// table name
        /// </summary>
		protected string Table {
			get {
				return Config["Table"].Value;
			}
		}

        /// <summary>
        /// column name
        /// </summary>
		protected string ColumnName {
			get {
				return Config["ColumnName"].Value;
			}
		}

        /// <summary>
        /// expression to apply
        /// </summary>
		protected virtual string Expression {
			get {
				return Config["Expression"].Value;
			}
		}

        /// <summary>
        /// type of the expression
        /// </summary>
		protected string TypeName {
			get {
				return Config["TypeName"].Value;
			}
		}
	}
}
