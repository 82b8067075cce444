// Stand-in for the licence server's adapter that part 069's licence functions reach by reflection.
// No licence server can be had, so it always refuses: no licence, no remaining days, no back end,
// and its last error says why. Nothing sets it to grant.
using System.Runtime.InteropServices;

namespace CmnDSLH
{
	[StructLayout(LayoutKind.Sequential)]
	internal struct DSLHAdapter
	{
		/// <summary>Nonzero when the adapter reached its licence server; read as the result of INIT.</summary>
		private byte m_Connected;

		private void initialize(string buildProduct, string release)
		{
			m_Connected = 0;
		}

		private bool checkLicense(string dsProductName, string prozessRaumName, int licenseID, int licenseHandle, int preferedBackend) { return false; }
		private bool reCheckLicense(string dsProductName, string prozessRaumName, int licenseID, int licenseHandle) { return false; }
		private bool probablyValid(string dsProductName, string prozessRaumName, int licenseID, int licenseHandle, int preferedBackend) { return false; }
		private bool probablyExists(string dsProductName, string prozessRaumName, int licenseID, int licenseHandle, int preferedBackend) { return false; }
		private bool currentlyGranted(string dsProductName, string prozessRaumName, int licenseID, int licenseHandle) { return false; }
		private void invalidateLicense(string dsProductName, string prozessRaumName, int licenseID, int licenseHandle) { }
		private int getRemainingDays(string dsProductName, string prozessRaumName, int licenseID, int licenseHandle, int preferedBackend) { return 0; }

		/// <summary>0: no licence.</summary>
		private int getLicenseType(string dsProductName, string prozessRaumName, int licenseID, int licenseHandle, int preferedBackend) { return 0; }
		private string getLicenseBackend(string dsProductName, string prozessRaumName, int licenseID, int licenseHandle) { return string.Empty; }
		private bool checkConfigInfo(string buildProduct, string release) { return false; }
		private bool isServiceRunning() { return false; }
		private string GetVepro(string dsProductName, string prozessRaumName, int licenseID, int licenseHandle, int preferedBackend) { return string.Empty; }
		private string GetProductCode(string dsProductName, string prozessRaumName, int licenseID, int licenseHandle, int preferedBackend) { return string.Empty; }
		private string GetVeproName(string dsProductName, string prozessRaumName, int licenseID, int licenseHandle, int preferedBackend) { return string.Empty; }
		private string GetVeproSubsystemSerial(string dsProductName, string prozessRaumName, int licenseID, int licenseHandle) { return string.Empty; }

		private string getErrors(string dsProductName, string prozessRaumName)
		{
			return "No licence for " + dsProductName + " (" + prozessRaumName + "): no licence server can be reached.";
		}
	}
}
