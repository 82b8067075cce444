namespace torneTec.SetupGen.MasterSetup.Core.Internationalization { }
namespace torneTec.SetupGen.MasterSetup.Core.Custom { }
