namespace torneTec.SetupGen.MasterSetup.Base.StartupSetup { }
namespace torneTec.SetupGen.MasterSetup.Base.Services { }
namespace torneTec.SetupGen.MasterSetup.Base.DsFileVersion { }
namespace torneTec.SetupGen.MasterSetup.Main.Navigation { }
namespace torneTec.SetupGen.CoreReference { }
