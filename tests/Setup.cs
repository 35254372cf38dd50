using System.Globalization;
using System.Runtime.CompilerServices;
using Xunit;

// The engine stand-in keeps one scene and one clock, as the engine does: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class Culture
{
	/// <summary>Dates and numbers in the texts that the tests read are in the invariant culture, whatever the machine's.</summary>
	[ModuleInitializer]
	internal static void Invariant()
	{
		CultureInfo.DefaultThreadCurrentCulture = CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
	}
}
