namespace ElviRa.Relational
{
	public class InsertStatement : Statement, IStatementWithWhereClause 
	{
		// Insert row from default values
		public InsertStatement(string tablename) : this(null, new Table(tablename), null, null) {}
		// Insert row from default values, and get its identity
		public InsertStatement(string tablename, Variable captureidentity) : this (null, new Table(tablename), captureidentity, null) {}
		// Insert row from default values
		public InsertStatement(Target target) : this(null, target, null, null) {}
		// Insert row from default values, and get its identity
		public InsertStatement(Target target, Variable captureidentity) : this(null, target, captureidentity, null) {}
		// Insert (limited) rows from source select
		public InsertStatement(SelectStatement source, Target target) : this(source, target, null, null) {}
		// Insert (limited) rows from source select, and get what's inserted
		public InsertStatement(SelectStatement source, Target target, Target outputTarget) : this(source, target, null, outputTarget) {}
		// Insert row from default values, and get what's inserted
		public InsertStatement(string tablename, Target outputTarget) : this (null, new Table(tablename), null, outputTarget) {}

		/// <summary>
		/// All public constructors funnel here; FromSelect stays null until a From or Where call,
		/// and OutputClause exists only when an output target is given.
		/// </summary>
		private InsertStatement(SelectStatement source, Target target, Variable captureidentity, Target outputTarget) : base(StatementType.Insert) 
		{
			this.Target = target;
			this.InsertColumns = new InsertColumnCollection();
			this.CaptureIdentity = captureidentity;
			this.FromSelect = source;
			if (outputTarget != null)
				this.OutputClause = new OutputClause(outputTarget);
		}

		// Insert
		public readonly Target Target;
		/// <summary>
		/// Always non-null and starts empty; Insert appends one column per call, and repeated names
		/// are not checked.
		/// </summary>
		public readonly InsertColumnCollection InsertColumns;
			
		// Get to the select
		public SelectStatement FromSelect {get; private set;}
		/// <summary>
		/// Creates an empty select on first use, so the From and Where calls turn a default-values
		/// insert into an insert-from-select.
		/// </summary>
		protected SelectStatement SafeFromSelect {get {return FromSelect ?? (FromSelect = new SimpleSelectStatement());}}
		public readonly Variable CaptureIdentity;
		public readonly OutputClause OutputClause;

		// Mutators
		public InsertColumn Insert(string columnname, Expression value)
			{InsertColumn ret = new InsertColumn(columnname, value); InsertColumns.Add(ret); return ret;}

		public FromClause From(string tablename)
			{return this.SafeFromSelect.From(tablename);}
		public FromClause From(string tablename, string alias)
			{return this.SafeFromSelect.From(tablename, alias);}
		public FromClause From(Source source, string alias)
			{return this.SafeFromSelect.From(source, alias);}
		/// <summary>
		/// A where condition can only live on the source select, so calling this also creates that
		/// select when none exists.
		/// </summary>
		public void Where(Predicate pred)
			{this.SafeFromSelect.Where(pred);}
	}
}
