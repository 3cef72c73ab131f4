/*
 * Wraps SQL Server full-text index maintenance as setup steps: one step disables every full-text
 * index and carries the matching re-enable script, another enables them all, and a conditional
 * sequence drops the full-text index on dbo.String when its key index is PK_String. The disable
 * and enable scripts share one pattern: a cursor over sys.fulltext_indexes builds one ALTER
 * FULLTEXT INDEX statement per indexed table and runs each with dynamic SQL until the fetch
 * reports no more rows.
 */
using System;
using ElviRa.Setup.Utility;

namespace ElviRa.Setup.Install
{
    public class DisableFullTextIndexes : InstallSql
    {
        /// <summary>
        /// Unsql is passed as the second script and enables again the same indexes that Sql
        /// disables.
        /// </summary>
        public DisableFullTextIndexes(object cn) : base(Sql, Unsql, cn, null) { }

        protected static string Sql =>
        @"-- Disable Full Text Indexes
					declare @sql nvarchar(max)
					declare C cursor fast_forward for
						select 'ALTER FULLTEXT INDEX ON ' + QUOTENAME(OBJECT_NAME(x.object_id)) + ' DISABLE;' from sys.fulltext_indexes x
					open C; while 1=1 begin
						fetch next from C into @sql
						if @@FETCH_STATUS<>0 break
						EXEC (@sql)
					end; close C; deallocate C
				";

        protected static string Unsql =>
        @"-- Reenable Full Text Indexes
					declare @sql nvarchar(max)
					declare C cursor fast_forward for
						select 'ALTER FULLTEXT INDEX ON ' + QUOTENAME(OBJECT_NAME(x.object_id)) + ' ENABLE;' from sys.fulltext_indexes x
					open C; while 1=1 begin
						fetch next from C into @sql
						if @@FETCH_STATUS<>0 break
						EXEC (@sql)
					end; close C; deallocate C
				";
    }

    public class EnableFullTextIndexes : InstallSql
    {
        public EnableFullTextIndexes(object cn) : base(Sql, cn, null) { }

        protected static string Sql =>
        @"-- Enable Full Text Indexes
					declare @sql nvarchar(max)
					declare C cursor fast_forward for
						select 'ALTER FULLTEXT INDEX ON ' + QUOTENAME(OBJECT_NAME(x.object_id)) + ' ENABLE;' from sys.fulltext_indexes x
					open C; while 1=1 begin
						fetch next from C into @sql
						if @@FETCH_STATUS<>0 break
						EXEC (@sql)
					end; close C; deallocate C
				";
    }

    public class Drop_FullTextIndex_PK_String : InstallSequence
    {
        /// <summary>
        /// The condition is checked when the delegate runs, not at construction; the count is 0
        /// when no full-text index on dbo.String uses PK_String as its key.
        /// </summary>
        static Func<bool> IfFtIndexExists(object cnobj)
        {
            return () => (int)Database.ScalarSql(@"select count(*) from sys.fulltext_indexes
				where object_id=OBJECT_ID('dbo.String') and
				unique_index_id=INDEXPROPERTY(object_id, 'PK_String', 'IndexID')", cnobj) != 0;
        }

        public Drop_FullTextIndex_PK_String(object cnobj)
            : base("Drop FT index on PK_String", IfFtIndexExists(cnobj))
        {
            Add(new RollbackBlock(cnobj));
            this.AddSqlResource(cnobj, @"ElviRa.Setup.Install.Special.Drop_FullTextIndex_PK_String.sql");
        }
    }
}
