/*
 * Looks up error messages by identifier in the embedded "<assembly name>.Resource" resources. The
 * ResourceManager is created on first use and reused afterwards.
 */
using System.Reflection;
using System.Resources;

namespace DsDTADotNetWrapper
{
	internal class DsCDTADNResourcesHelper
	{
		private static ResourceManager m_ResourceManager;

		public static ResourceManager ResourceManager
		{
			get
			{
				if (m_ResourceManager == null)
				{
					Assembly executingAssembly = Assembly.GetExecutingAssembly();
					m_ResourceManager = new ResourceManager(executingAssembly.GetName().Name + ".Resource", executingAssembly);
				}
				return m_ResourceManager;
			}
		}

		public static unsafe string GetErrorMessage(char* pwcErrorID)
		{
			// The null-terminated wide string is copied into a managed key. GetString returns null
			// when no resource has that key.
			return ResourceManager.GetString(new string(pwcErrorID));
		}
	}
}
