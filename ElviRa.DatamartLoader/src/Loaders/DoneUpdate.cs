/*
 * Recomputes a fact table's Done column as the running total of effort per workitem up to each
 * date. UpdateLoader runs it in three steps: the PreUpdateIndexes statements, then PartitionQuery
 * to list date keys that still have a null Done, then UpdateStatement once per key, with the key
 * passed for its ? placeholder.
 */
using ElviRa.Morpheus.Specifications;

namespace ElviRa.Morpheus.Loaders
{
    public class DoneUpdate : UpdaterBase
    {
        private readonly FactSpecification _factSpecification;

        public DoneUpdate(FactSpecification factSpecification)
        {
            TableName = factSpecification.TableName;
            _factSpecification = factSpecification;
        }

        public override string[] PreUpdateIndexes()
        {
            return new []
            {
                @"if (INDEXPROPERTY(Object_ID('Fact.Effort'), 'IX_FactEffort_WorkitemKeyDateKey', 'IndexID') is null)
                    CREATE NONCLUSTERED INDEX [IX_FactEffort_WorkitemKeyDateKey] ON [Fact].[Effort] ([WorkitemKey],[DateKey]) INCLUDE ([Effort])",
                string.Format(@"if (INDEXPROPERTY(Object_ID('Fact.{0}'), 'IX_Fact{0}_DateKeyWorkitemKeyDone', 'IndexID') is null)
									CREATE NONCLUSTERED INDEX IX_Fact{0}_DateKeyWorkitemKeyDone ON [Fact].[{0}] ([Done]) INCLUDE([DateKey],[WorkitemKey])",
                              _factSpecification.FactName)
            };
        }

        public override string PartitionQuery()
        {
            return string.Format("select distinct DateKey from {0} where Done is null", _factSpecification.TableName);
        }

        public override string UpdateStatement()
        {
            // Example: for @datekey 20, each row dated 20 gets the SUM of Fact.Effort for its
            // workitem over all DateKeys up to and including 20; a workitem with no effort there
            // has no join match, and isnull turns that into 0.
            return string.Format(@"declare @datekey int = ?
						update {0} 
						set Done = isnull(Effort.Done, 0) 
						from {0} 
						left join (
							select {2}, Done = SUM(Effort)
							from Fact.Effort
							where DateKey <= @datekey
							group by {2}
						)Effort on Effort.{2}={1}.WorkitemKey
						where {1}.DateKey=@datekey", _factSpecification.TableName, _factSpecification.FactName, EffortColumnName);
        }

        /// <summary>
        /// Chooses the Fact.Effort column that is grouped and matched against the fact table's
        /// WorkitemKey: PrimaryWorkitemKey when updating Fact.PrimaryWorkitem, and WorkitemKey for
        /// any other table.
        /// </summary>
        private string EffortColumnName
        {
            get
            {
                if ("Fact.PrimaryWorkitem" == _factSpecification.TableName)
                {
                    return "PrimaryWorkitemKey";
                }
                return "WorkitemKey";
            }
        }
    }
}
