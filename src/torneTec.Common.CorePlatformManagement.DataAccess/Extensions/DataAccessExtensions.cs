using TorneTec.Hbc.Data;
using System.CodeDom.Compiler;
using torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface;

namespace torneTec.Common.CorePlatformManagement.DataAccess.Extensions
{
}
