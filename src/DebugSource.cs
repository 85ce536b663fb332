/// <summary>
/// Categories for tagging log output, from temporary notes through errors and warnings to editor
/// and achievement messages.
/// </summary>
public enum DebugSource
{
	Temp,
	Common,
	Debug,
	Exception,
	Error,
	ErrorDebug,
	Warning,
	Tools,
	Editor,
	Achievments
}
