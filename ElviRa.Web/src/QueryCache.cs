/*
 * Caches query results for the cache's lifetime, keyed by each query's Token, so two queries with
 * equal tokens share one result. QueryResult objects and cube DataTables are stored in the same
 * table. On a miss the result is fetched and stored; on a hit it is returned without another
 * fetch. Clear drops all entries by swapping in a new table.
 */
namespace ElviRa.Web
{
    using System.Collections;
    using System.Data;

    public class QueryCache
    {
        private Hashtable queries = new Hashtable();

        /// <summary>
        /// On a miss the result comes from Global.Services and is stored under the query token.
        /// </summary>
        public QueryResult Retrieve(IQuery2 q, IAssetCreator assetCreator)
        {
            string key = q.Token;
            QueryResult queryResult = (QueryResult)queries[key];
            if(queryResult == null)
            {
                queryResult = Global.Services.Retrieve(q, assetCreator);
                queries.Add(key, queryResult);
            }
            return queryResult;
        }

        /// <summary>
        /// Replaces the table rather than emptying it, so other holders of the old table keep their
        /// entries.
        /// </summary>
        public void Clear()
        {
            queries = new Hashtable();
        }

        public int Count
        {
            get { return queries.Count; }
        }

        /// <summary>
        /// Same keying as Retrieve. On a hit the cached table is renamed to the requested title and
        /// removed from any DataSet, because a DataTable can belong to only one DataSet at a time.
        /// </summary>
        public DataTable RetrieveCubeQueryDataTable(string Title, IQuery2 q, ElviRa.Services svc)
        {
            string key = q.Token;
            DataTable dt = (DataTable)queries[key];
            if (dt == null)
            {
                dt = CubeQuery.RetrieveDataTable(Title, q, svc);
                queries.Add(key, dt);
            }
            else
            {
                // update still references this DataTable with old name and need to detach
                dt.TableName = Title;
                if (dt.DataSet!=null) dt.DataSet.Tables.Remove(dt);
            }
            return dt;
        }

    }
}
