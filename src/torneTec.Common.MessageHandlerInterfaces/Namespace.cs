// The message handler's interface namespace, which the platform parts (051, 060) and 019 and 038
// name in using directives; the types that they call come with the parts that need them.
namespace torneTec.Common.MessageHandlerInterfaces
{
}
