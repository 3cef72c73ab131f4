/*
 * An IOC module typed on ICustomRelationDescriber<CustomTagValue>, with no members.
 */
using ElviRa.Morpheus.Configuration;
using ElviRa.Morpheus.IOC;

namespace ElviRa.Morpheus.Analytics
{
	public class CustomTagRelationDescriberModule : AssemblyScanningModule<ICustomRelationDescriber<CustomTagValue>>
	{
	}
}
