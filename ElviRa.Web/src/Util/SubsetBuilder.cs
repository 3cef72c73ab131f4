/*
 * Narrows an asset list to a subset described by a profile node whose value names the subset kind,
 * and QuerySubsetList dispatches on that name. Between keeps the assets that lie between a start
 * asset and an end asset in list order. BetweenDate keeps the assets whose date span overlaps the
 * span from the start asset's start date to the end asset's end date. Start and end assets come
 * from looking up the profile's Start and End values in the filter context; if either is null, the
 * result is empty.
 */
using System;
using ElviRa.Profile;
using static ElviRa.DB;

namespace ElviRa.Web.Util
{
    using System;
    using ElviRa.Profile;
   

    //Provides a method to process QuerySubsets into an AssetList
    public class SubsetBuilder
    {
        //Process sBetween Subsets
        private static AssetList ProcessBetween(IProfile subsetprofile, FilterContext context, AssetList list)
        {
            var start = Helper.ToOid(context[subsetprofile["Start"].Value]);
            if(start.IsNull)
            {
                return new AssetList();
            }
            var end = Helper.ToOid(context[subsetprofile["End"].Value]);
            if(end.IsNull)
            {
                return new AssetList();
            }

            // Both ends are exclusive unless the profile sets Start/Inclusive or End/Inclusive.
            var b_start_inclusive = Helper.ProfileBool(subsetprofile, "Start/Inclusive", false);
            var b_end_inclusive = Helper.ProfileBool(subsetprofile, "End/Inclusive", false);
            return BetweenSubset(list, start, end, b_start_inclusive, b_end_inclusive);
        }

        //Collects the assets lying between the start and end assets
        private static AssetList BetweenSubset(AssetList input, Oid start, Oid end, bool bIncludeStart, bool bIncludeEnd)
        {
            // Example: for the list A,B,C,D with start B and end D, the result is C, or B,C,D with
            // both ends inclusive. If the end asset comes before the start, the walk stops there,
            // giving at most the end asset. When start and end are the same asset, it is added at
            // most once, and the walk goes on with the range already closed.
            var output = new AssetList();
            var inRange = false;
            for(var i = 0; i < input.Count; i++)
            {
                var asset = input[i];
                var oid = asset.Oid;
                var isStart = start == oid;
                var isEnd = end == oid;
                if(isStart)
                {
                    inRange = true;
                    if(bIncludeStart)
                    {
                        output.Add(asset);
                    }
                    if(isEnd)
                    {
                        inRange = false;
                        if(bIncludeEnd && !output.Contains(oid))
                        {
                            output.Add(asset);
                        }
                    }
                }
                else if(isEnd)
                {
                    if(bIncludeEnd)
                    {
                        output.Add(asset);
                    }
                    break;
                }
                else if(inRange)
                {
                    output.Add(asset);
                }
            }

            return output;
        }

        //Processes BetweenDate Subsets
        private static AssetList ProcessBetweenDate(IProfile subsetprofile, FilterContext context, AssetList list)
        {
            var start = Helper.ToOid(context[subsetprofile["Start"].Value]);

            if(start.IsNull)
            {
                return new AssetList();
            }

            var end = Helper.ToOid(context[subsetprofile["End"].Value]);
            if(end.IsNull)
            {
                return new AssetList();
            }

            IAttributeDefinition start_attr = Global.MetaModel.GetAttributeDefinition(subsetprofile["Start/Attribute"].Value);
            IAttributeDefinition end_attr = Global.MetaModel.GetAttributeDefinition(subsetprofile["End/Attribute"].Value);

            var d_start = new DB.DateTime(Global.ServicesFrontEnd.RetrieveValue(start, start_attr)).ToDateTime();
            var d_end = new DB.DateTime(Global.ServicesFrontEnd.RetrieveValue(end, end_attr)).ToDateTime();

            var output = new AssetList();
            foreach(Asset asset in list)
            {
                var a_start = new DB.DateTime(asset.GetAttribute(start_attr).Value).ToDateTime();
                var a_end = new DB.DateTime(asset.GetAttribute(end_attr).Value).ToDateTime();
                // The comparisons are strict, so an asset whose span only touches the range, such
                // as one starting exactly on the range's end date, is left out.
                if(a_start < d_end && a_end > d_start)
                {
                    output.Add(asset);
                }
            }

            return output;
        }

        //Determines which subsetbuilder to use 
        public static AssetList QuerySubsetList(IProfile subsetprofile, FilterContext context, AssetList list)
        {
            // Enum.Parse is case-sensitive here and throws for an unknown name. Before, After and
            // Outside parse but reach the NotImplementedException below.
            var type = (QuerySubsetType)Enum.Parse(typeof(QuerySubsetType), subsetprofile.Value);
            switch(type)
            {
                case QuerySubsetType.Between:
                    return ProcessBetween(subsetprofile, context, list);
                case QuerySubsetType.BetweenDate:
                    return ProcessBetweenDate(subsetprofile, context, list);
            }

            throw new NotImplementedException("QuerySubset " + type + " not implemented");
        }

        private enum QuerySubsetType
        {
            Between,
            BetweenDate,
            Before,
            After,
            Outside
        }
    }
}
