using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using torneTec.InterfaceDefinitions.PlatformManagement;
using torneTec.InterfaceDefinitions.PlatformManagement.Internal;
using torneTec.InterfaceDefinitions.PlatformManagement.PlatformInterfaces;
using torneTec.PlatformManagement.Automation;
using torneTec.PlatformManagement.PlatformObjects.DownloadManager;
using torneTec.PlatformManagement.PlatformObjects.HardwareNodes;

namespace torneTec.PlatformManagement.PlatformObjects
{
    /// <summary>
    /// A platform's tree that was created or is to be removed (a member's tree, for the
    /// multiprocessor system that holds the member).
    /// </summary>
    public class PlatformTreeEventArgs : EventArgs
    {
        public PlatformTreeEventArgs(IPlatformTree platformTree)
        {
            PlatformTree = platformTree;
        }

        public IPlatformTree PlatformTree { get; }
    }

    /// <summary>
    /// The platform's registration and error check, and the events that tell a platform that holds
    /// it (a multiprocessor system) of changes of its trees.
    /// </summary>
    public abstract partial class BasePlatform
    {
        /// <summary>A node of the platform's tree changed.</summary>
        public event EventHandler<UpdatePlatformEventArgs> OnUpdateNode;

        public event EventHandler<PlatformTreeEventArgs> OnCreatePlatformTree;

        public event EventHandler<PlatformTreeEventArgs> OnRemovePlatformTree;

        /// <summary>Registers the platform with the register info (null: registered as it is).</summary>
        public virtual void Register(IPlatformRegisterInfo registerInfo)
        {
            if (registerInfo != null)
            {
                PlatformRegisterInfoInternal = registerInfo;
            }
        }

        /// <summary>Checks the platform's hardware for errors (the messages it holds).</summary>
        public virtual void CheckError(IDictionary<string, object> checkErrorInfo)
        {
        }

        protected void OnOnUpdateNode(object sender, UpdatePlatformEventArgs e) => OnUpdateNode?.Invoke(sender, e);

        protected void OnOnCreatePlatformTree(object sender, PlatformTreeEventArgs e) => OnCreatePlatformTree?.Invoke(sender, e);

        protected void OnOnRemovePlatformTree(object sender, PlatformTreeEventArgs e) => OnRemovePlatformTree?.Invoke(sender, e);
    }

    /// <summary>
    /// The hardware state, verification and support-info parts of a platform that a
    /// multiprocessor system uses on itself and on its members.
    /// </summary>
    public abstract partial class BasePlatformNG : IFacadeFactory
    {
        /// <summary>The platform's automation facade (the node is the platform's own).</summary>
        public virtual object NewFacade(IHardwareNode node) => CreateAutomationFacade();

        /// <summary>The result of the platform's last download.</summary>
        protected PNGDownloadResult lastDownloadResult;

        /// <summary>The plug state of the platform's hardware.</summary>
        protected PlugState plugState
        {
            get { return PlugStateInternal; }
            set { PlugStateInternal = value; }
        }

        public event EventHandler PlatformPlugged;

        public event EventHandler PlatformUnplugged;

        /// <summary>The plug state of the platform's hardware, beside the base's items.</summary>
        protected override bool HasPlatformInformationInternal(PlatformInformation poInformation)
        {
            return poInformation == PlatformInformation.Plugin_State || base.HasPlatformInformationInternal(poInformation);
        }

        protected override object GetPlatformInformationInternal(PlatformInformation poInformation)
        {
            return poInformation == PlatformInformation.Plugin_State ? Plugged : base.GetPlatformInformationInternal(poInformation);
        }

        /// <summary>The milliseconds between two verifications of the platform's hardware.</summary>
        protected virtual double VerficationTimespan => 1000.0;

        /// <summary>Writes the platform's hardware (its name and type) below the node of a support-info file.</summary>
        public virtual void SerializeHardware(XmlNode parentNode)
        {
            XmlNode name = parentNode.OwnerDocument.CreateNode(XmlNodeType.Element, "Name", null);
            name.InnerText = PoName ?? string.Empty;
            parentNode.AppendChild(name);
            XmlNode type = parentNode.OwnerDocument.CreateNode(XmlNodeType.Element, "Type", null);
            type.InnerText = ProvidedPlatformType.ToString();
            parentNode.AppendChild(type);
        }

        /// <summary>True where a property's value belongs into a support-info file (it has one).</summary>
        protected bool CheckValueToWriteIntoSupportFile(string propertyName, object value)
        {
            return value != null && !string.IsNullOrEmpty(Convert.ToString(value));
        }

        /// <summary>
        /// The application that a host reports loaded (by its path) is the platform's: a platform
        /// that keeps its applications records it.
        /// </summary>
        protected virtual void RaiseLoadedIfApplicationMatches(string appPath)
        {
        }

        protected void OnRealTimeApplicationLoaded() => OnRealTimeApplicationLoaded(new RTPEventArgs());

        /// <summary>The node changed (and, where told so, its children): the navigator updates it.</summary>
        protected void UpdatePlatformNode(IHardwareNode node, bool childrenChanged)
        {
            node?.RefreshUpdateElements();
            OnOnUpdateNode(this, new UpdatePlatformEventArgs(null) { ChildrenChanged = childrenChanged });
        }

        /// <summary>Reads all properties of the node (and, where told so, of the nodes below it) anew.</summary>
        protected void RefreshAllProperties(IHardwareNode node, bool recursive)
        {
            if (node == null)
            {
                return;
            }
            node.UpdateProperties(null);
            if (recursive)
            {
                foreach (var child in node.Children)
                {
                    RefreshAllProperties(child, true);
                }
            }
        }

        /// <summary>Stops verifying the platform's hardware.</summary>
        protected void DestroyVerificationHelper()
        {
            if (VerificationHelper != null)
            {
                VerificationHelper.VerificationEnabled = false;
            }
        }

        /// <summary>
        /// The verification found the hardware's state: a platform that follows it updates its
        /// plug and connection state.
        /// </summary>
        protected virtual void EvaluatePlatformStates(PlatformVerificationEventArgs e, bool quiet)
        {
        }

        internal void OnVerified(PlatformVerificationEventArgs e) => EvaluatePlatformStates(e, false);

        protected void OnPlatformPlugged(object sender, EventArgs e) => PlatformPlugged?.Invoke(sender, e);

        protected void OnPlatformUnplugged(object sender, EventArgs e) => PlatformUnplugged?.Invoke(sender, e);

        /// <summary>The hardware came back (in the running state): the platform connects to it.</summary>
        protected virtual void ConnectToHardware(object runningState)
        {
            HardwareConnectionStateInternal = ConnectionState.Connected;
        }
    }
}
