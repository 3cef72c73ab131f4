/*
 * Test builds a meta model against the given data store, with settings whose CurrentVersion is
 * null and a time-zone provider from the same store; it keeps no result.
 */
using ElviRa.Data;
using ElviRa.Domain;

namespace ElviRa.Shared
{
    public class MetaModelTester : IMetaModelTester
    {
        private readonly IDataStore _dataStore;

        public MetaModelTester(IDataStore dataStore)
        {
            _dataStore = dataStore;
        }

        public void Test()
        {
            MetaModelHelper.CreateMetaModel(new TestMetaSettings(), null, _dataStore, new MetaLoaderTimeZoneProvider(_dataStore));
        }
    }
    public class TestMetaSettings : IMetaSettings
    {
        public object CurrentVersion
        {
            get { return null; }
        }
    }
}
