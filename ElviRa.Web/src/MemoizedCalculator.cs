/*
 * Wraps a column calculator to cache one result per asset, keyed by the asset's Oid token, for the
 * wrapper's lifetime with no eviction. Query changes are forwarded only on the first ModifyQuery
 * call, and attribute needs pass straight through.
 */
using System.Collections.Generic;

namespace ElviRa.Web
{
    public class MemoizedCalculator<T> : CustomColumnCalculator 
        where T : CustomColumnCalculator
    {
        private readonly CustomColumnCalculator _calculator;
        private bool _hasModifiedOnce;
        private readonly IDictionary<string, object> _map = new Dictionary<string, object>();

        public MemoizedCalculator(T calculator)
        {
            _calculator = calculator;
        }

        public void ModifyQuery(IQuery2 query)
        {
            if (!_hasModifiedOnce)
            {
                _calculator.ModifyQuery(query);
                _hasModifiedOnce = true;
            }
        }

        public AttributeSelection GetNeededAttributes()
        {
            return _calculator.GetNeededAttributes();
        }

        public object Calculate(Asset asset)
        {
            object result;
            string key = asset.Oid.Token;
            if(_map.TryGetValue(key, out result))
                return result;

            result = _calculator.Calculate(asset);
            // Null results are stored too, so a repeat call for the same asset returns null
            // without recalculating.
            _map.Add(key, result);
            return result;
        }
    }
}
