/*
 * Resolves the ILaunchBackgroundOperation service from CommonServiceLocator on first access of
 * Instance and caches it in a static field, so later calls reuse that same object.
 */
using torneTec.SessionManager;
using CommonServiceLocator;

namespace torneTec.InstallationManager.Licensing.Misc
{
  internal static class BackgroundOperationLauncher
  {
    private static ILaunchBackgroundOperation instance;

    internal static ILaunchBackgroundOperation Instance
    {
      get
      {
        if (instance is null)
        {
          instance = (ILaunchBackgroundOperation)ServiceLocator.Current.GetInstance(typeof(ILaunchBackgroundOperation));
        }

        return instance;
      }
    }
  }
}
