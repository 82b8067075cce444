// Namespaces that 053 imports and of which it uses nothing.
namespace torneTec.SetupGen.MasterSetup.Contracts.InstallationSteps { }
