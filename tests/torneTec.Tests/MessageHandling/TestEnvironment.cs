using System;
using System.IO;
using torneTec.Common.Configuration;
using torneTec.Common.MessageHandler;
using torneTec.Common.MessageHandler.Implementation;
using Xunit;

namespace torneTec.Tests.MessageHandling
{
    /// <summary>
    /// The message handler keeps its state per process, so the tests that use it run one after another.
    /// </summary>
    [CollectionDefinition("MessageHandler", DisableParallelization = true)]
    public class MessageHandlerCollection
    {
    }

    /// <summary>
    /// An environment whose folders are in a new temporary folder.
    /// </summary>
    internal sealed class TestEnvironment : IEnvironmentAccessor2, IDisposable
    {
        internal TestEnvironment()
        {
            Root = Path.Combine(Path.GetTempPath(), "M1Tests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Root);
        }

        internal string Root { get; }

        public string ExecutablePath => Root;
        public string ProductName => "TestProduct";
        public string InstallationGuid => Guid.Empty.ToString();
        public string ApplicationSettingsPath => Path.Combine(Root, "User");
        public string CommonApplicationSettingsPath => Path.Combine(Root, "Common");
        public IReadSettings ReadSettings => new ReadSettings(this);
        public IReadSettingsGlobal ReadSettingsGlobal => new ReadSettingsGlobal(this);
        public string UserWorkFolder => Path.Combine(Root, "Work");
        public string LogFilePath => Path.Combine(Root, "Logs");

        /// <summary>
        /// A fresh message handler implementation with a catalog for module 6/1847 and its log in this
        /// environment.
        /// </summary>
        internal IMessageHandlerAdvanced CreateHandler(string productName)
        {
            MessageHandlerFactoryAdapter.FactoryImplementation = null;
            var handler = new MessageHandlerAdvancedFactory().CreateMessageHandlerAdvanced(6, 1847, productName);
            File.WriteAllText(Path.Combine(Root, "MessageCatalog.6.1847.xml"),
                "<Messages><Message Code=\"40\" Title=\"Task\" Category=\"XIL\">Task %1 failed on %2.</Message>" +
                "<Message Code=\"41\">Cause: %1</Message></Messages>");
            handler.AddResourcePath(Root);
            handler.ProductInfo.SetLogFileDirectory(this);
            handler.ProductInfo.Logging = true;
            handler.ProductInfo.ProductName = productName;
            return handler;
        }

        public void Dispose()
        {
            MessageHandlerFactoryAdapter.FactoryImplementation = null;
            try
            {
                Directory.Delete(Root, true);
            }
            catch (IOException)
            {
            }
        }
    }
}
