using System.Collections.Generic;

namespace torneTec.SessionManagerGUI.LicenseInfoView
{
    /// <summary>
    /// The runtime licences of a licence file, looked up by product (name and version) or by the whole licence
    /// (product, dongle number, type and expiration date).
    /// </summary>
    internal class RuntimeLicenseLookup
    {
        /// <summary>
        /// Product keys (name and version); duplicates collapse.
        /// </summary>
        private readonly HashSet<string> products = new HashSet<string>();
        private readonly Dictionary<string, RuntimeLicenseViewModel> licenses = new Dictionary<string, RuntimeLicenseViewModel>();

        internal void Fill(IEnumerable<RuntimeLicenseViewModel> licenseViewModels)
        {
            foreach (RuntimeLicenseViewModel viewModel in licenseViewModels)
            {
                var license = viewModel.License;
                this.Add(license.Name, license.Version, license.DongleNumber, license.TypeAsString, license.ExpirationDate, viewModel);
            }
        }

        internal bool Exists(string name, string version)
        {
            return this.products.Contains(Key(name, version));
        }

        internal bool Exists(string name, string version, string dongleNumber, string type, string expirationDate)
        {
            return this.licenses.ContainsKey(Key(name, version, dongleNumber, type, expirationDate));
        }

        internal void Add(string name, string version, string dongleNumber, string type, string expirationDate, RuntimeLicenseViewModel viewModel)
        {
            this.products.Add(Key(name, version));
            // A second licence with the same full key replaces the earlier view model.
            this.licenses[Key(name, version, dongleNumber, type, expirationDate)] = viewModel;
        }

        private static string Key(params string[] parts)
        {
            return string.Join("\u001f", parts).ToLowerInvariant();
        }
    }
}
