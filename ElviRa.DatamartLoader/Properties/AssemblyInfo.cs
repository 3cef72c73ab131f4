using System.Reflection;

[assembly: AssemblyTitle("ElviRa.DatamartLoader")]
[assembly: AssemblyProduct("ElviRa")]
// EnterpriseCompatibility accepts a product database whose SystemConfig Version has the same
// major.minor as this version.
[assembly: AssemblyVersion("24.3.0.0")]
[assembly: AssemblyFileVersion("24.3.0.0")]
