// Stand-in for the MidiJack plugin: InformationOrganizationTrack imports the namespace and uses nothing from it.
namespace MidiJack
{
	// a namespace of another assembly exists for a using only when it holds a type
	internal static class MidiJackNamespace
	{
	}
}
