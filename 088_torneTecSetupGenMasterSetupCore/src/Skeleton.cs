namespace torneTec.SetupGen.MasterSetup.Core.Entities
{
    public class DsProductSet { }
    public class DsProductSetInstance { }
    public class DsProductSetCollection { }
    public class DsEulaConfiguration { }
    public class DsProduct { }
    public class DialogNavigationElement { }
    public class DiskSpaceItem { }
    public class DsBootStrapperSession { }
    public class DsInstallSession { }
}
namespace torneTec.SetupGen.MasterSetup.Core.Interfaces
{
    public interface IDsInstallSession { }
}
