using torneTec.Common.XILAPIInterfaces.Interfaces.Access;
namespace torneTec.Common.XILAPIAccess.Access.Capture
{
    /// <summary>
    /// Delegate for FetchData method from Capture class.
    /// </summary>
    /// <returns></returns>
    public delegate ICaptureResult FetchDataDelegate();
}
