/*
 * Installs, repairs and uninstalls product instance 4 of a release package. The test replaces
 * Product.msi with XML that declares transformations, an "instance4" storage carrying its own
 * ProductCode, and a MAINPRODUCTCODE whose last hex digit is 4. It then checks that the products
 * file lists the instance's code after the install and lists it no more after the uninstall. The
 * ARP key of that main code is deleted in finally, so later tests in the collection do not find
 * it.
 */
using System.IO;
using Microsoft.Win32;
using torneTec.Tests.ProductBootstrapper;
using Xunit;

namespace torneTec.Tests.RerunChecks
{
    [Collection("MasterSetup")]
    public class BootstrapperInstanceTests
    {
        [Fact]
        public void Instance4_IsInstalledRepairedAndUninstalledUnderItsTransformedProductCode()
        {
            using (var machine = new BootstrapperMachine())
            {
                // The main product code ends in 4: 056 installs instance 4 through the package's instance transform.
                string main = machine.MainProductCode.Substring(0, 36) + "4}";
                string instanceCode = machine.MsiProductCode.Substring(0, 36) + "4}";
                File.WriteAllText(Path.Combine(machine.Media, "Product.msi"),
                    "<MsiDatabase><Property Property=\"ProductCode\" Value=\"" + machine.MsiProductCode + "\" /><Property Property=\"ProductVersion\" Value=\"1.0.0\" />"
                    + "<CT_BS_Info Name=\"MsiInstallSequence\" Value=\"1\" /><CT_BS_Info Name=\"DisplayName\" Value=\"" + machine.DisplayName + "\" />"
                    + "<CT_BS_Info Name=\"DisplayVersion\" Value=\"1.0.0\" /><CT_BS_Info Name=\"Transformations\" Value=\"9\" />"
                    + "<CT_BS_Properties Name=\"MAINPRODUCTCODE\" Value=\"" + main + "\" /><CT_BS_Properties Name=\"DSTARGETDIR\" Value=\"" + machine.TargetDir + "\" />"
                    + "<_Storages Name=\"instance4\"><Property Property=\"ProductCode\" Value=\"" + instanceCode + "\" /></_Storages>"
                    + "<Feature Feature=\"" + BootstrapperMachine.Core + "\" /><Feature Feature=\"" + BootstrapperMachine.Docs + "\" /></MsiDatabase>");
                try
                {
                    // The install uses the default load file with Core only.
                    var install = machine.Run("--install", "--test", "--msisearchpath", machine.Media, "--load", machine.WriteLoadFile(string.Empty, BootstrapperMachine.Core));
                    Assert.Contains("BOOTSTRAPPER_GLOBALRETURN: 0", install.Log);
                    // The products file holds the transformed instance code, not the package's own
                    // ProductCode.
                    Assert.Contains("Code=\"" + instanceCode + "\"", File.ReadAllText(machine.ProductsFile));

                    // Repair and uninstall address the product through the main code ending in 4.
                    Assert.Contains("BOOTSTRAPPER_GLOBALRETURN: 0", machine.Run("--repair", main, "--test", "--msisearchpath", machine.Media).Log);

                    Assert.Contains("BOOTSTRAPPER_GLOBALRETURN: 0", machine.Run("--uninstall", main, "--force").Log);
                    Assert.DoesNotContain(instanceCode, File.ReadAllText(machine.ProductsFile));
                }
                finally
                {
                    // Runs even after a failed assert. With false, the call does not throw when
                    // the key is already gone.
                    Registry.LocalMachine.DeleteSubKeyTree(@"Software\Microsoft\Windows\CurrentVersion\Uninstall\" + main, false);
                }
            }
        }
    }
}
