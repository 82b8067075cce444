/*
 * Declares parameterless delegate types returning a string or an ApplicationState.
 */
namespace torneTec.PlatformManagement.Platforms
{
    using torneTec.PlatformManagement.Automation;

    delegate string StringGetter();
	delegate ApplicationState StateGetter();
}
