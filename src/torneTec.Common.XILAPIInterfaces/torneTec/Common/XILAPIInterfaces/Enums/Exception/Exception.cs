// The namespace of the XIL API exception enumerations. The access layer opens it; the error
// codes that it uses stand in torneTec.Common.XILAPIAccess.Exception.
namespace torneTec.Common.XILAPIInterfaces.Enums.Exception
{
}
