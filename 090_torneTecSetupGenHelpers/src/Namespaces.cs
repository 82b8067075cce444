namespace torneTec.SetupGen.Helpers.Arp { }
namespace torneTec.SetupGen.Helpers.Repair { }
namespace torneTec.SetupGen.Helpers.Processes { }
