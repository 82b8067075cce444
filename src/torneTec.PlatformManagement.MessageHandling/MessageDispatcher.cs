using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using torneTec.InterfaceDefinitions.PlatformManagement;
using torneTec.PlatformManagement.Foundation.MessageHandling;

namespace torneTec.PlatformManagement.MessageHandling
{
    /// <summary>
    /// Hands the platforms to the message adaptors of their families and the messages that the
    /// adaptors collect to the message sinks. The adaptor of a family is the class derived from
    /// <see cref="MessageAdaptorBase"/> that carries a <see cref="MessageAdaptorDecoratorAttribute"/>
    /// of the family, in any loaded assembly; it is created at the first subscription of the family.
    /// </summary>
    public static class MessageDispatcher
    {
        private static readonly Dictionary<PlatformFamily, MessageAdaptorBase> adaptors = new Dictionary<PlatformFamily, MessageAdaptorBase>();

        private static readonly List<IPlatformMessageSink> sinks = new List<IPlatformMessageSink>();

        /// <summary>
        /// Subscribes the platform with the adaptor of its family. OK with a new id; AlreadyLoaded
        /// with the id it has where an equal platform is subscribed; UnknownPlatform where no
        /// adaptor serves the family; Failed where the adaptor refused it.
        /// </summary>
        public static MessageDispatcherResult SubscribePlatform(IMessagePlatformInfo platformInfo, out Guid platformId)
        {
            platformId = Guid.Empty;
            var adaptor = GetAdaptor(platformInfo.Family);
            if (adaptor == null)
            {
                return new MessageDispatcherResult(MessageDispatcherReturnCode.UnknownPlatform, new UnknownPlatformException());
            }
            try
            {
                platformId = adaptor.SubscribePlatform(platformInfo, out bool alreadySubscribed);
                return new MessageDispatcherResult(alreadySubscribed ? MessageDispatcherReturnCode.AlreadyLoaded : MessageDispatcherReturnCode.OK);
            }
            catch (Exception ex)
            {
                return new MessageDispatcherResult(MessageDispatcherReturnCode.Failed, ex);
            }
        }

        /// <summary>
        /// Unsubscribes the platform of the id: OK, UnknownPlatform where no adaptor holds it,
        /// Failed where its adaptor could not let it go.
        /// </summary>
        public static MessageDispatcherResult UnsubscribePlatform(Guid platformId)
        {
            foreach (var adaptor in Adaptors())
            {
                try
                {
                    if (adaptor.UnsubscribePlatform(platformId))
                    {
                        return new MessageDispatcherResult(MessageDispatcherReturnCode.OK);
                    }
                }
                catch (Exception ex)
                {
                    return new MessageDispatcherResult(MessageDispatcherReturnCode.Failed, ex);
                }
            }
            return new MessageDispatcherResult(MessageDispatcherReturnCode.UnknownPlatform, new UnknownPlatformException());
        }

        /// <summary>
        /// Collects the messages and errors of all adaptors and hands them to each sink.
        /// </summary>
        public static void ResetMessageCounter(Guid platformId)
        {
            foreach (var adaptor in Adaptors().OfType<IClibMessageAdaptor>())
            {
                adaptor.ResetMessageCounter(platformId);
            }
        }

        public static void CollectPlatformMessages()
        {
            IList<IPlatformMessage> messages = new List<IPlatformMessage>();
            var errors = new List<object>();
            foreach (var adaptor in Adaptors())
            {
                try
                {
                    adaptor.CollectMessages(ref messages);
                }
                catch (Exception ex)
                {
                    errors.Add(ex.Message);
                }
                errors.AddRange(adaptor.TakeErrors());
            }
            IPlatformMessageSink[] receivers;
            lock (sinks)
            {
                receivers = sinks.ToArray();
            }
            foreach (var sink in receivers)
            {
                sink.ProcessErrors(errors);
                sink.ProcessMessages(messages);
            }
        }

        /// <summary>True while a sink is attached: the messages collected now reach it.</summary>
        public static bool HasSinks
        {
            get
            {
                lock (sinks)
                {
                    return sinks.Count > 0;
                }
            }
        }

        public static void AddMessageSink(IPlatformMessageSink sink)
        {
            lock (sinks)
            {
                if (!sinks.Contains(sink))
                {
                    sinks.Add(sink);
                }
            }
        }

        public static void RemoveMessageSink(IPlatformMessageSink sink)
        {
            lock (sinks)
            {
                sinks.Remove(sink);
            }
        }

        private static List<MessageAdaptorBase> Adaptors()
        {
            lock (adaptors)
            {
                return adaptors.Values.ToList();
            }
        }

        private static MessageAdaptorBase GetAdaptor(PlatformFamily family)
        {
            lock (adaptors)
            {
                if (!adaptors.TryGetValue(family, out MessageAdaptorBase adaptor))
                {
                    var type = AppDomain.CurrentDomain.GetAssemblies().SelectMany(LoadableTypes).FirstOrDefault(t => IsAdaptorOf(t, family));
                    if (type != null)
                    {
                        // The constructor with the fewest parameters, given their defaults.
                        var ctor = type.GetConstructors().OrderBy(c => c.GetParameters().Length).First();
                        adaptor = (MessageAdaptorBase)ctor.Invoke(ctor.GetParameters().Select(p => p.ParameterType.IsValueType ? Activator.CreateInstance(p.ParameterType) : null).ToArray());
                        adaptors[family] = adaptor;
                    }
                }
                return adaptor;
            }
        }

        private static bool IsAdaptorOf(Type type, PlatformFamily family)
        {
            try
            {
                return type.GetCustomAttribute<MessageAdaptorDecoratorAttribute>(false)?.Family == family
                    && !type.IsAbstract && typeof(MessageAdaptorBase).IsAssignableFrom(type);
            }
            catch (TypeLoadException)
            {
                // A type whose fields need an assembly that is not there (WPF under Mono) is no adaptor.
                return false;
            }
        }

        private static IEnumerable<Type> LoadableTypes(Assembly assembly)
        {
            try
            {
                return assembly.GetTypes();
            }
            catch (ReflectionTypeLoadException ex)
            {
                return ex.Types.Where(t => t != null);
            }
        }
    }
}
