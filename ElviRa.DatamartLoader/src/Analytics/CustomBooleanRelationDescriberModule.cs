/*
 * An IOC module typed on ICustomRelationDescriber<CustomBooleanSlice>, adding just an empty
 * constructor.
 */
using ElviRa.Morpheus.Configuration;
using ElviRa.Morpheus.IOC;

namespace ElviRa.Morpheus.Analytics
{
	public class CustomBooleanRelationDescriberModule : AssemblyScanningModule<ICustomRelationDescriber<CustomBooleanSlice>>
	{
		public CustomBooleanRelationDescriberModule() { }
	}

}
