namespace torneTec.SetupGen.MasterSetup.Base.StartupSetup { }
namespace torneTec.SetupGen.MasterSetup.Base.Services { }
namespace torneTec.SetupGen.MasterSetup.Base.DsFileVersion { }
namespace torneTec.SetupGen.MasterSetup.Main.Properties { }
namespace torneTec.SetupGen.MasterSetup.Main.Navigation { }
namespace torneTec.SetupGen.MasterSetup.DataAccess { }
namespace torneTec.SetupGen.MasterSetup.DialogConfiguration.Properties { }
namespace torneTec.SetupGen.CoreReference { }
