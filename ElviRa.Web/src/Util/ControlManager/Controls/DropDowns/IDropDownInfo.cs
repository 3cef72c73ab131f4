/*
 * Extends IDropDownInfoLite with the asset's Oid and string tokens for the related type, display,
 * tree, filter, ordering and extra filter.
 */
using ElviRa.EntityStorage;
using ElviRa.Meta;
using ElviRa.Domain;

namespace ElviRa.Web.Util.ControlManager.Controls.DropDowns
{
	public interface IDropDownInfo : IDropDownInfoLite
	{
		Oid AssetOid { get; }
		string RelatedTypeToken { get; }
		string DisplayByToken { get; }
		string TreeByToken { get; }
		string FilterToken { get; }
		string OrderByToken { get; }
		string MoreFilterToken { get; }
	}
}
