namespace torneTec.SetupGen.MasterSetup.Core.Entities { }
namespace torneTec.SetupGen.MasterSetup.Core.Interfaces { }
namespace torneTec.SetupGen.MasterSetup.Core.Enums { }
namespace torneTec.SetupGen.MasterSetup.Core.Serialization { }
namespace torneTec.SetupGen.MasterSetup.Core.Exceptions { }
namespace torneTec.SetupGen.MasterSetup.Core.Internationalization { }
namespace torneTec.SetupGen.MasterSetup.Core.EntityAttributes { }
namespace torneTec.SetupGen.MasterSetup.Core.Custom { }
