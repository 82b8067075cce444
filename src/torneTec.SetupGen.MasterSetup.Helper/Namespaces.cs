namespace torneTec.SetupGen.MasterSetup.Helper.XmlConversion { }
namespace torneTec.SetupGen.MasterSetup.Helper.InstallAction { }
namespace torneTec.SetupGen.MasterSetup.Helper.Custom { }
namespace torneTec.SetupGen.MasterSetup.Helper.Containers { }
namespace torneTec.SetupGen.MasterSetup.Helper.CmdLine { }
