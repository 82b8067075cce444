/*
 * Adapts smart-family platforms to the message handling base class. Subscribing turns a platform's
 * IP text into an integer and initializes a SmartDeviceHandleWrapper with it, and that wrapper is
 * what collection later finds by casting each entry's Item2.Item2 in _observedPlatforms.
 * Collection takes the pending messages, each paired with a serial, and matches them to observed
 * wrappers while holding a lock on _observedPlatforms. It then stamps each message with that
 * platform's info. Unsubscribing disposes the wrapper, and suspend and resume report success
 * without doing anything.
 */
using System.Collections.Generic;
using System.Linq;
using System.Net;
using torneTec.InterfaceDefinitions.PlatformManagement;

namespace torneTec.PlatformManagement.MessageHandling
{
    /// <summary>
    /// Platform Message Adaptor
    /// </summary>
    /// <seealso cref="torneTec.InterfaceDefinitions.PlatformManagement.IMessageAdaptor" />
    [MessageAdaptorDecoratorAttribute(MessagePlatformInfo.SmartPlatformInfo)]
    public class SmartMessageAdaptor : MessageAdaptorBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SmartMessageAdaptor"/> class.
        /// </summary>
        public SmartMessageAdaptor()
        {
            Name = "Smart Message Adaptor";
        }

        /// <summary>
        /// Gets the family.
        /// </summary>
        /// <value>
        /// The family.
        /// </value>
        public override PlatformFamily Family
        {
            get { return PlatformFamily.SmartPlatform; }
        }

        protected override void CollectPlatformMessages(ref IList<IPlatformMessage> messageBuffer,
            ref IList<object> errorBuffer)
        {
            // Collect the messages
            lock (_observedPlatforms)
            {
                // Each pair holds a message as Key and a serial as Value, and the serial is
                // compared with each wrapper's Serial.
                var msgs = SmartDeviceHandleWrapper.CollectPlatformMessages();

                // A message whose serial matches no observed wrapper is dropped without any entry
                // in errorBuffer.
                foreach (var msgPair in msgs)
                {
                    // Find the matching wrapper with the device handler
                    var matchingWrapper =
                        _observedPlatforms.Select(x => x.Item2).Select(z => z.Item2).Cast<SmartDeviceHandleWrapper>().Where(y => y.Serial == msgPair.Value).FirstOrDefault();
                    // Find us the matching platform info
                    if (matchingWrapper != null)
                    {
                        // First cannot come up empty here, because matchingWrapper was taken from
                        // the same list under the same lock.
                        var platformInfo =
                            _observedPlatforms.Select(x => x.Item2).Where(x => x.Item2 == matchingWrapper).First().
                                Item1;

                        msgPair.Key.PlatformInfo = platformInfo;
                        messageBuffer.Add(msgPair.Key);
                    }
                }
            }
        }

        /// <summary>
        /// This overload, which takes a platform id, adds nothing to either buffer.
        /// </summary>
        protected override void CollectPlatformMessages(ref IList<IPlatformMessage> messageBuffer,
            ref IList<object> errorBuffer, System.Guid platformId, params object[] additionalInformation)
        {
        }

        /// <summary>
        /// Subscribes the platform internal.
        /// </summary>
        /// <param name="info">Platform Info.</param>
        /// <returns>The device handle wrapper of the platform.</returns>
        protected override object SubscribePlatformInternal(IMessagePlatformInfo info)
        {
            var platformAccessWrapper = new SmartDeviceHandleWrapper();
            IPAddress ip;
            var ipAsInt = 0;
            if (IPAddress.TryParse(info.ConnectionInfo, out ip))
            {
                var x = ip.GetAddressBytes()[3] << 24 | ip.GetAddressBytes()[2] << 16 | ip.GetAddressBytes()[1] << 8 |
                        ip.GetAddressBytes()[0];
                ipAsInt = x;
            }
            // ipAsInt stays 0 when parsing fails, and an address whose four bytes are all zero is
            // rejected the same way.
            if (ipAsInt != 0)
            {
                try
                {
                    platformAccessWrapper.Initialize(ipAsInt);
                    return platformAccessWrapper;
                }
                catch (SubscribedFailedException e)
                {
                    // The wrapper is disposed before the exception leaves, so a failed
                    // initialization does not keep its handle.
                    platformAccessWrapper.Dispose();
                    platformAccessWrapper = null;
                    throw e;
                }
            }

            var ex = new SubscribedFailedException("IP is invalid or conversion failed");
            platformAccessWrapper.Dispose();
            platformAccessWrapper = null;
            throw ex;
        }

        /// <summary>
        /// Unsubscribes the platform internal.
        /// </summary>
        /// <param name="specificPlatformInfo">The specific platform information.</param>
        protected override void UnsubscribePlatformInternal(object specificPlatformInfo)
        {
            // The cast expects the object returned by SubscribePlatformInternal; any other type
            // throws InvalidCastException.
            var platformAccessWrapper = (SmartDeviceHandleWrapper)specificPlatformInfo;
            platformAccessWrapper.Dispose();
            platformAccessWrapper = null;
        }

        protected override bool SuspendPlatformInternal(Pair<System.Guid, Pair<IMessagePlatformInfo, object>> platform)
        {
            return true;
        }

        protected override bool ResumePlatformInternal(Pair<System.Guid, Pair<IMessagePlatformInfo, object>> platform)
        {
            return true;
        }
    }
}
