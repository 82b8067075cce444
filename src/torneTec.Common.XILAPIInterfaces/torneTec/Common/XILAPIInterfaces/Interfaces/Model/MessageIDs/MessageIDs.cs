// The namespace of the shared XIL API message identifiers. The access layer opens it; its own
// messages stand in torneTec.Common.XILAPIAccess.Messages.
namespace torneTec.Common.XILAPIInterfaces.Interfaces.Model.MessageIDs
{
}
