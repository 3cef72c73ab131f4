/*
 * Specializes the project path column for epics. The asset type is Epic, and the root project is
 * read from the epic's Scope attribute, which is the only attribute it requests.
 */
using System.Web;
using ElviRa.Meta;
using ElviRa.Web;
using ElviRa.Web.ControlManager;

namespace ElviRa.Web
{
	public class EpicProjectPathColumn : ProjectPathColumn
	{

		public EpicProjectPathColumn(Profile.IProfile config) : base(config)
		{
			
		}

		protected override IAssetType AssetType {
			get { return Meta.GetAssetType("Epic"); }
		}

		protected override Oid RootProjectOid(CellArguments arg)
		{
			return (Oid)arg.Asset.GetAttributeValue("Scope");

		}

		public override AttributeSelection GetNeededAttributes(IControlManager controlManager)
		{
			return new AttributeSelection("Epic.Scope", Meta);
		}
	}
}
