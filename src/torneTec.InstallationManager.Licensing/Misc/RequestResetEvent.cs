using System;
using Prism.Events;

namespace torneTec.InstallationManager.Licensing.Misc
{
    /// <inheritdoc />
    public class RequestResetEvent : PubSubEvent<Type> { }
}
