/*
 * Resolves the product name once, when the object is built, and derives every folder from it under
 * the fixed company folder: per-user and shared settings folders per product, and work and log
 * folders shared by all products. The settings properties build a new reader on each get. Readers
 * for the same file still share one in-memory store, because SettingsStore.Open caches stores by
 * full path, so a value written in this process is seen by any reader made before or after the
 * write.
 */
using System;
using System.IO;
using System.Reflection;

namespace torneTec.Common.Configuration
{
    /// <summary>
    /// The environment of the running product: its folders under the user's and the common application
    /// data, named after the product (the entry assembly's product name).
    /// </summary>
    public class EnvironmentAccessor : IEnvironmentAccessor2
    {
        private const string CompanyFolder = "torneTec";

        public EnvironmentAccessor()
        {
            // GetEntryAssembly returns null when the process was not started from a managed
            // executable, and the null-conditional operators below allow for that.
            Assembly entry = Assembly.GetEntryAssembly();
            var product = entry?.GetCustomAttribute<AssemblyProductAttribute>();
            // Falls back in order: a non-empty product attribute, then the assembly's simple name,
            // then the company folder name. With no entry assembly, ProductName is "torneTec", so
            // ApplicationSettingsPath ends in torneTec\torneTec.
            ProductName = !string.IsNullOrEmpty(product?.Product) ? product.Product : (entry?.GetName().Name ?? CompanyFolder);
        }

        public string ExecutablePath
        {
            get { return AppDomain.CurrentDomain.BaseDirectory; }
        }

        public string ProductName { get; }

        public string InstallationGuid
        {
            // Read from the global (all-users) settings file. When the file has no such entry,
            // Guid.Empty's text is returned.
            get { return ReadSettingsGlobal.ReadString("Installation", "InstallationGuid", Guid.Empty.ToString()); }
        }

        public string ApplicationSettingsPath
        {
            get { return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), CompanyFolder, ProductName); }
        }

        public string CommonApplicationSettingsPath
        {
            get { return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), CompanyFolder, ProductName); }
        }

        public string UserWorkFolder
        {
            // Not per product: every product of the company shares this folder.
            get { return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), CompanyFolder); }
        }

        /// <summary>
        /// [User]\%Local ApplicationData%\torneTec\Logs, as the message handler's DialogFormat.LogFile describes.
        /// </summary>
        public string LogFilePath
        {
            // Like UserWorkFolder, this folder is shared by all products rather than kept per
            // product.
            get { return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), CompanyFolder, "Logs"); }
        }

        public IReadSettings ReadSettings
        {
            // A new reader is built on each get. Opening it costs nothing after the first time,
            // because its store is taken from the process-wide cache.
            get { return new ReadSettings(this); }
        }

        public IReadSettingsGlobal ReadSettingsGlobal
        {
            get { return new ReadSettingsGlobal(this); }
        }
    }
}
