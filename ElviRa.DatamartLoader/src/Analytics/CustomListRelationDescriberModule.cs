/*
 * An IOC module typed on ICustomRelationDescriber<CustomListSlice>, with no members.
 */
using ElviRa.Morpheus.Configuration;
using ElviRa.Morpheus.IOC;

namespace ElviRa.Morpheus.Analytics
{
	public class CustomListRelationDescriberModule : AssemblyScanningModule<ICustomRelationDescriber<CustomListSlice>>
	{
	}

}
