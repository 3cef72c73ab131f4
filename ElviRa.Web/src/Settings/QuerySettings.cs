/*
 * Describes one query as a fixed list of 26 keyed settings: mostly string tokens, two lists of
 * string values, and a nested enumeration of subqueries. Each property reads its entry from
 * _settinginfos by position, so the array order and the getter indices must stay aligned. Three
 * entries are MutableSettingInfo. OrderByToken and FindResolverKey have setters, and
 * CompanyFilterApplicators is returned as a ValueSelfEnum that callers can add to. FullLoad reads
 * every entry and recurses into any value that is a SettingsBase, such as the ValueSelfEnum lists.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using ElviRa.Profile;

namespace ElviRa.Web.Settings
{
    public sealed class QuerySettings : FixedSettingsBase, IQuerySettings
    {
        /// <summary>
        /// Positions 0 to 25 are the indices used by the properties below. Inserting an entry
        /// anywhere but the end shifts every later index, so all getters after that point would
        /// then read the wrong setting.
        /// </summary>
        private static readonly SettingInfo[] _settinginfos = new[] { 
            new IndirectSettingInfo("AssetTypeToken", typeof(string)),         
            new SettingInfo("ColumnSelectionToken", typeof(string)),
            new SettingInfo("ConsiderDeleted", typeof(string)),
            new SettingInfo("IsHistorical", typeof(string)),
            new IndirectSettingInfo("FilterToken", typeof(string)),
            new IndirectSettingInfo("DynamicFilterToken", typeof(string)),
            new MutableSettingInfo("OrderByToken", typeof(string)),
            new IndirectSettingInfo("PagingToken", typeof(string)),
            new IndirectSettingInfo("IgnoreContextToken", typeof(string)),
            new SettingInfo("FilterApplicators", typeof(ValueSelfEnum)),
            new MutableSettingInfo("CompanyFilterApplicators", typeof(ValueSelfEnum)),
            new IndirectSettingInfo("QueryEnabled", typeof(string)),
            new IndirectSettingInfo("FindFieldsToken", typeof(string)),
            new SettingInfo("ExcludeTextFieldsFromFind", typeof(string)),
            new IndirectSettingInfo("RelationToken", typeof(string)),
            new IndirectSettingInfo("ParentRelationToken", typeof(string)),
            new IndirectSettingInfo("TreeToken", typeof(string)),
            new IndirectSettingInfo("GroupRelationToken", typeof(string)),
            new SettingInfo("MultiApplicators", typeof(string)),
            new IndirectSettingInfo ("FilterContext", typeof(string)),
            new SettingInfo("Filter2Token", typeof(string)),
            new SettingInfo("AlternateFilter2Token", typeof(string)),
            new SettingInfo("TokenResolverKey", typeof(string)),
            new IndirectSettingInfo("FilterAssetTypeSelection", typeof (string)),
            new MutableSettingInfo("FindResolverKey", typeof(string)),
            new SettingInfo("SubQueries", typeof(QuerySettingsChildEnum))
        };

        public QuerySettings(IProfile profile) : base(profile) { }
        public QuerySettings(IProfile profile, IDictionary items) : base(profile, items) { }

        protected override IEnumerable<SettingInfo> SettingInfos
        {
            get { return _settinginfos.Concat(base.SettingInfos); }
        }

        public override void FullLoad()
        {
            DoLoad(_settinginfos);
            base.FullLoad();
        }

        public string AssetTypeToken
        {
            get { return (string)Get(_settinginfos[0]); }
        }

        public string ColumnSelectionToken {
            get { return (string)Get(_settinginfos[1]); }
        }

        public string ConsiderDeleted
        {
            get { return (string)Get(_settinginfos[2]); }
        }

        public bool IsHistorical
        {
            // The value is stored as a string and converted with ConvertToBool, with false passed
            // as the second argument.
            get { return ConvertToBool((string)Get(_settinginfos[3]), false); }
        }

        public string FilterToken
        {
            get { return (string)Get(_settinginfos[4]); }
        }

        public string DynamicFilterToken
        {
            get { return (string)Get(_settinginfos[5]); }
        }

        public string OrderByToken
        {
            get { return (string)Get(_settinginfos[6]); }
            // The info at index 6 is a MutableSettingInfo, matching this setter. The getter and
            // setter use the same info object.
            set { Set(_settinginfos[6], value); }
        }

        public string PagingToken
        {
            get { return (string)Get(_settinginfos[7]); }
        }

        public string IgnoreContextToken
        {
            get { return (string)Get(_settinginfos[8]); }
        }

         public IEnumerable<string> FilterApplicators
        {
             // Index 9 is declared as ValueSelfEnum, which is an IEnumerable<string> through
             // SettingsEnumBase<string>. The cast exposes only enumeration, which yields the
             // non-null child values in list order.
             get { return (IEnumerable<string>)Get(_settinginfos[9]); }
        }

        public ValueSelfEnum CompanyFilterApplicators {
            // Unlike FilterApplicators, this returns the concrete ValueSelfEnum, so callers can
            // use Add and Clear. Its info at index 10 is mutable.
            get { return (ValueSelfEnum)Get(_settinginfos[10]); }
        }

        public string QueryEnabled
        {
            get { return (string)Get(_settinginfos[11]); }
        }

        public string FindFieldsToken
        {
            get { return (string)Get(_settinginfos[12]); }
        }

        public bool ExcludeTextFieldsFromFind {
            // Same string-to-bool conversion as IsHistorical, also with false passed as the second
            // argument.
            get { return ConvertToBool((string)Get(_settinginfos[13]), false); }
        }

        public string RelationToken {
            get { return (string)Get(_settinginfos[14]); }
        }

        public string ParentRelationToken {
            get { return (string)Get(_settinginfos[15]); }
        }

        public string TreeToken
        {
            get { return (string)Get(_settinginfos[16]);}
        }

        public string GroupRelationToken {
            get { return (string)Get(_settinginfos[17]); }
        }

        public string MultiApplicators {
            get { return (string) Get(_settinginfos[18]); }
        }

        public string FilterContext {
            get { return (string) Get(_settinginfos[19]); }
        }
        public string Filter2Token
        {
            get { return (string)Get(_settinginfos[20]); }
        }
        public string AlternateFilter2Token
        {
            get { return (string)Get(_settinginfos[21]); }
        }
        public string TokenResolverKey
        {
            get { return (string)Get(_settinginfos[22]); }
        }
		
        public string FilterAssetTypeSelection 
        {
        get { return (string)Get(_settinginfos[23]); }
        }

        public string FindResolverKey {
            get { return (string)Get(_settinginfos[24]); }
            // Index 24 is the last mutable entry, and this is the second setter on the class
            // alongside OrderByToken.
            set { Set(_settinginfos[24], value); }
        }

        public QuerySettingsChildEnum SubQueries
        {
            // Nested child queries at index 25. FullLoad of this query loads them as well when the
            // stored value is a SettingsBase.
            get { return (QuerySettingsChildEnum)Get(_settinginfos[25]); }
        }
    }
}
