namespace torneTec.SetupGen.MasterSetup.Helper.Validation
{
    public class ValidationBase { }
    public class IsValidActionRequiredAttribute : System.Attribute { }
}
namespace torneTec.SetupGen.MasterSetup.Helper.Errors
{
    public static class DsErrorState { }
}
namespace torneTec.SetupGen.MasterSetup.Helper.RunningPrograms
{
    public class RunningProgramsManager { }
}
