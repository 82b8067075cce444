/*
 * Joins member processor platforms into one multiprocessor platform whose hardware tree has an
 * MpSystem node with each member's subtree grafted beneath it. Member insertion and removal hook
 * each member's tree events and attach or detach its subtree. Transaction state changes switch the
 * MPVerificationHelper off and back on. Loading, already-loaded checks and stopping check the sdf
 * parse result against members by processor name, probe each enabled RTP over one driver session,
 * and hand the work to MPDownloadManager inside a transaction. A gigalink topology check fills an
 * MPTopologyGraph that can be written out as Topology.inf. Create must run first, since it builds
 * the member collection.
 */
using System;
using System.Linq;
using System.Xml;
using System.IO;
using System.Diagnostics;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using torneTec.InterfaceDefinitions.PlatformManagement.Internal;
using torneTec.InterfaceDefinitions.PlatformManagement.ClibAccess;
using torneTec.InterfaceDefinitions.PlatformManagement;
using torneTec.InterfaceDefinitions.PlatformManagement.PlatformInterfaces;
using torneTec.InterfaceDefinitions.PlatformManagement.MPPlatformInterfaces;
using torneTec.PlatformManagement.Automation;
using torneTec.PlatformManagement.Foundation;
using torneTec.PlatformManagement.Foundation.Forests;
using torneTec.PlatformManagement.Foundation.HardwareNodes;
using torneTec.PlatformManagement.Foundation.PlatformNodes;
using torneTec.PlatformManagement.Foundation.Utils;
using torneTec.PlatformManagement.Foundation.Exceptions;
using torneTec.PlatformManagement.Platforms.Automation;
using torneTec.PlatformManagement.PlatformObjects;
using torneTec.PlatformManagement.PlatformObjects.Messages;
using torneTec.PlatformManagement.PlatformObjects.DownloadManager;
using torneTec.PlatformManagement.PlatformObjects.HardwareNodes;
using torneTec.PlatformManagement.PlatformObjects.Utils;
using torneTec.PlatformManagement.PHSPlatforms.Messages;
using torneTec.PlatformManagement.PHSPlatforms.Properties;
using torneTec.Common.Automation;
using torneTec.Common.MessageHandler;
using torneTec.Common.MessageHandler.MessageWrapper;
using torneTec.Common.Foundation.BasicDataStructureInterfaces;
using torneTec.Common.Foundation.FundamentalTypes;
using ProcessorState = torneTec.InterfaceDefinitions.PlatformManagement.ProcessorState;
namespace torneTec.PlatformManagement.Platforms
{
	/// <summary>
	/// COM clients reach this class through late-bound dispatch, with
	/// IRTApplicationSupportingPlatform as its default interface.
	/// </summary>
	[ClassInterface(ClassInterfaceType.AutoDispatch)]
	[ComDefaultInterface(typeof(IRTApplicationSupportingPlatform))]
	[ComVisible(true)]
	public sealed class MPPlatform : BasePlatformNG, IMPConfiguration, IMultiprocessorPlatform, ICommonPlatform, INonControllableRTApplicationSupportingPlatform, IRTApplicationSupportingPlatform, IFlashSupportingPlatform, torneTec.InterfaceDefinitions.PlatformManagement.Internal.IMPConfiguration2, IProcessorNameSupportingPlatform
	{
		/// <summary>
		/// Set by CreateMemberCollection during Create and reset to null by DestroyMemberCollection
		/// in Dispose. Platforms returns null while it is unset, and many methods below dereference
		/// it without a check, so they need Create to have run.
		/// </summary>
		private MPMemberPlatforms members;

		/// <summary>
		/// Disposed and cleared in Dispose when it holds an object.
		/// </summary>
		private RegisteredMPPlatformAutomation automationFacade;

		/// <summary>
		/// While this is false, IMPConfiguration.CheckMpTopology skips the check and reports
		/// success. The value is written to the serialized hardware as True or False. Menu command
		/// 18 runs the check whatever this holds.
		/// </summary>
		private bool topologyCheckEnabled;

		/// <summary>
		/// Null until the first topology check, and each check replaces it. While it is non-null,
		/// GigalinkTopology is reported as available and its grid list is returned, and
		/// GetMPTopologyFile can reuse it without another check.
		/// </summary>
		private MPTopologyGraph topologyGraph;

		private readonly object syncRoot = new object();

		/// <summary>
		/// Passes no creation info and no name to the base. Both constructors record
		/// RegisteredMPPlatformAutomation as the automation facade type.
		/// </summary>
		public MPPlatform()
			: base(null, null)
		{
			base.automationFacadeType = typeof(RegisteredMPPlatformAutomation);
		}

		/// <summary>
		/// Same as the parameterless constructor, but it hands the creation info and name to the
		/// base.
		/// </summary>
		public MPPlatform(IPlatformCreationInfo creationInfo, string platformName)
			: base(creationInfo, platformName)
		{
			base.automationFacadeType = typeof(RegisteredMPPlatformAutomation);
		}

		/// <summary>
		/// The handlers are attached as soon as the collection exists, so every member inserted
		/// afterwards has its tree events hooked and its subtree grafted. Create calls this before
		/// base.Create, so members is available throughout base creation.
		/// </summary>
		private void CreateMemberCollection(IFeatureManager featureManager)
		{
			members = new MPMemberPlatforms(this, featureManager);
			members.PlatformInserted += members_PlatformInserted;
			members.PlatformRemoved += members_PlatformRemoved;
		}

		/// <summary>
		/// Detaches the handlers before disposal so the collection's teardown does not call back
		/// into this platform. It dereferences members without a check, so it needs Create to have
		/// run.
		/// </summary>
		private void DestroyMemberCollection()
		{
			members.PlatformInserted -= members_PlatformInserted;
			members.PlatformRemoved -= members_PlatformRemoved;
			members.Dispose();
			members = null;
		}

		private void members_PlatformInserted(object sender, CollectionEventArgs e)
		{
			_ = base.VerificationHelper;
			// The member has to be a BasePlatformNG. Otherwise the as-cast gives null and the
			// first subscription throws NullReferenceException. The three handlers let this
			// platform follow the member's node updates and tree rebuilds.
			BasePlatform basePlatform = (BasePlatform)(e.Platform as BasePlatformNG);
			basePlatform.OnUpdateNode += member_OnUpdateNode;
			basePlatform.OnRemovePlatformTree += member_OnRemovePlatformTree;
			basePlatform.OnCreatePlatformTree += member_OnCreatePlatformTree;
			// Grafting needs both the MpSystem node here and a root node in the member. If either
			// is missing, nothing is attached now, and member_OnCreatePlatformTree or Verify can
			// attach it later.
			IHardwareNode mpNode = FindMpNode();
			IHardwareNode memberRootNode = FindMemberRootNode(e.Platform as IHardwareTree);
			if (mpNode != null && memberRootNode != null)
			{
				((MPHardwareNodesBuilder)base.HardwareNodesBuilderInternal).InsertHardwareNode(memberRootNode as SimpleHardwareNode, mpNode as SimpleHardwareNode);
			}
			// Members that implement IMultiprocessorMember get a back reference to this platform.
			// members_PlatformRemoved sets it to null again.
			if (e.Platform is IMultiprocessorMember multiprocessorMember)
			{
				multiprocessorMember.ParentPlatform = this;
			}
		}

		/// <summary>
		/// Raised by a member after it rebuilds its hardware tree, with that member as sender. The
		/// member's new root, found with FindMemberRootNode, is inserted under MpSystem under the
		/// condition below.
		/// </summary>
		private void member_OnCreatePlatformTree(object sender, PlatformTreeEventArgs e)
		{
			// When the system is detected, each member subtree is joined to the MpSystem node.
			// When it is not detected, a subtree is joined only if the member itself is also
			// undetected.
			if (base.VerificationHelper.LastDetectionInfo.Detected)
			{
				IHardwareNode mpNode = FindMpNode();
				IHardwareNode memberRootNode = FindMemberRootNode(sender as IHardwareTree);
				if (mpNode != null && memberRootNode != null)
				{
					((MPHardwareNodesBuilder)base.HardwareNodesBuilderInternal).InsertHardwareNode(memberRootNode as SimpleHardwareNode, mpNode as SimpleHardwareNode);
				}
			}
			else if (!((BasePlatformNG)sender).VerificationHelper.LastDetectionInfo.Detected)
			{
				IHardwareNode mpNode = FindMpNode();
				IHardwareNode memberRootNode = FindMemberRootNode(sender as IHardwareTree);
				if (mpNode != null && memberRootNode != null)
				{
					((MPHardwareNodesBuilder)base.HardwareNodesBuilderInternal).InsertHardwareNode(memberRootNode as SimpleHardwareNode, mpNode as SimpleHardwareNode);
				}
			}
		}

		/// <summary>
		/// Forwards the member's event as this platform's own OnRemovePlatformTree. The member
		/// stays the sender, so listeners can tell which subtree went away.
		/// </summary>
		private void member_OnRemovePlatformTree(object sender, PlatformTreeEventArgs e)
		{
			OnOnRemovePlatformTree(sender, e);
		}

		/// <summary>
		/// o is the member that raised the update. Only its first ProcessorBoard node is passed on,
		/// together with the ChildrenChanged flag. A member without such a node passes null to
		/// UpdatePlatformNode.
		/// </summary>
		private void member_OnUpdateNode(object o, UpdatePlatformEventArgs e)
		{
			IHardwareNode processorBoardNode = ((BasePlatformNG)o).FindNodes((IHardwareNode hwNode) => hwNode.HardwareType == "ProcessorBoard").FirstOrDefault();
			UpdatePlatformNode(processorBoardNode, e.ChildrenChanged);
		}

		/// <summary>
		/// Undoes members_PlatformInserted: the three member handlers are detached, the member's
		/// subtree is taken out from under MpSystem, and ParentPlatform is cleared. The same
		/// BasePlatformNG precondition holds as on insertion.
		/// </summary>
		private void members_PlatformRemoved(object sender, CollectionEventArgs e)
		{
			_ = base.VerificationHelper;
			BasePlatform basePlatform = (BasePlatform)(e.Platform as BasePlatformNG);
			basePlatform.OnUpdateNode -= member_OnUpdateNode;
			basePlatform.OnRemovePlatformTree -= member_OnRemovePlatformTree;
			basePlatform.OnCreatePlatformTree -= member_OnCreatePlatformTree;
			IHardwareNode mpNode = FindMpNode();
			// Here the root is looked up by the removed member. The removed member's subtree is
			// found through its ProcessorBoard node's tree.
			IHardwareNode memberRootNode = FindMemberRootNode2(e.Platform as IHardwareTree);
			if (mpNode != null && memberRootNode != null)
			{
				((MPHardwareNodesBuilder)base.HardwareNodesBuilderInternal).RemoveHardwareNode(memberRootNode as SimpleHardwareNode, mpNode as SimpleHardwareNode);
			}
			if (e.Platform is IMultiprocessorMember multiprocessorMember)
			{
				multiprocessorMember.ParentPlatform = null;
			}
		}

		/// <summary>
		/// Searches this platform's own tree. While no MpSystem node exists this returns null, and
		/// that turns each graft, subtree removal, reinsertion in Verify and application-node
		/// refresh into a no-op.
		/// </summary>
		private IHardwareNode FindMpNode()
		{
			return FindNodes((IHardwareNode hwNode) => hwNode.HardwareType == "MpSystem").FirstOrDefault();
		}

		/// <summary>
		/// Collects the removable top of each ProcessorBoard whose HardwareTree is null, which is a
		/// board no longer tied to a member tree. The list is not deduplicated, so two such boards
		/// below one common ancestor put that ancestor in twice.
		/// </summary>
		private IEnumerable<IHardwareNode> FindObsoleteRootNodes()
		{
			List<IHardwareNode> list = new List<IHardwareNode>();
			foreach (IHardwareNode item in FindNodes((IHardwareNode hwNode) => hwNode.HardwareType == "ProcessorBoard" && hwNode.HardwareTree == null))
			{
				IHardwareNode parent;
				// This climbs to the ancestor just below MpSystem, or to the top node if no
				// MpSystem exists. That ancestor is the node that can be removed.
				for (parent = item; parent.Parent != null && parent.Parent.HardwareType != "MpSystem"; parent = parent.Parent)
				{
				}
				list.Add(parent);
			}
			return list;
		}

		/// <summary>
		/// Unlike FindMemberRootNode, this searches this platform's grafted tree for the
		/// ProcessorBoard whose HardwareTree equals the member, then climbs to the node just below
		/// MpSystem. That is the node that was inserted, whichever of Net, MultiCore or
		/// ProcessorBoard it was. It returns null when the member has no board in this tree.
		/// </summary>
		private IHardwareNode FindMemberRootNode2(IHardwareTree member)
		{
			IHardwareNode rootNode = null;
			IHardwareNode processorBoardNode = FindNodes((IHardwareNode hwNode) => hwNode.HardwareType == "ProcessorBoard" && object.Equals(member, hwNode.HardwareTree)).FirstOrDefault();
			if (processorBoardNode != null)
			{
				rootNode = processorBoardNode;
				while (rootNode.Parent != null && rootNode.Parent.HardwareType != "MpSystem")
				{
					rootNode = rootNode.Parent;
				}
			}
			return rootNode;
		}

		/// <summary>
		/// This prefers the Net node, then MultiCore, then ProcessorBoard. It uses the first match
		/// as the top of the member's subtree to attach.
		/// </summary>
		private IHardwareNode FindMemberRootNode(IHardwareTree member)
		{
			// Example: a member with a MultiCore node and a ProcessorBoard but no Net returns the
			// MultiCore node, and a member with none of the three returns null. Count() runs each
			// query fully, so a member with only a ProcessorBoard goes through all three searches.
			IEnumerable<IHardwareNode> nodes = member.FindNodes((IHardwareNode hwNode) => hwNode.HardwareType == "Net");
			if (nodes.Count() == 0)
			{
				nodes = member.FindNodes((IHardwareNode hwNode) => hwNode.HardwareType == "MultiCore");
			}
			if (nodes.Count() == 0)
			{
				nodes = member.FindNodes((IHardwareNode hwNode) => hwNode.HardwareType == "ProcessorBoard");
			}
			return nodes.FirstOrDefault();
		}

		/// <summary>
		/// MultiCore children come first, sorted by MergeId. The other children follow in their
		/// original order.
		/// </summary>
		public override ChildNodesSort<IPlatformNode> ChildNodesSorter => delegate(IPlatformNode parent, IEnumerable<IPlatformNode> children)
		{
			List<IPlatformNode> sorted = new List<IPlatformNode>();
			List<IPlatformNode> remaining = new List<IPlatformNode>(children);
			IEnumerable<IPlatformNode> multiCoreNodes = children.Where((IPlatformNode x) => x.Type == "MultiCore");
			// Example: children A, M2, B, M1, where M1 and M2 are MultiCore with MergeId 1 and 2,
			// come out as M1, M2, A, B. Each MultiCore child must be a
			// PlatformNode<IHardwareNode>, or the MergeId lookup throws NullReferenceException.
			if (multiCoreNodes.Count() > 0)
			{
				sorted.AddRange(from x in multiCoreNodes
					orderby (x as PlatformNode<IHardwareNode>).MergeId
					select x);
				foreach (IPlatformNode item in multiCoreNodes)
				{
					// Remove drops the first equal entry from the copy, so each MultiCore node
					// appears once in the result even though it was also copied into remaining.
					remaining.Remove(item);
				}
			}
			sorted.AddRange(remaining);
			return sorted;
		};

		/// <summary>
		/// int.Parse throws FormatException if the resource text is not a whole number. The value
		/// is written as SubModuleNumber into each MEMBER element of the serialized hardware.
		/// </summary>
		protected override int GetSubModuleNumber()
		{
			return int.Parse(Resources.DS_SUBMODUL);
		}

		protected override PlatformType PlatformTypeInternal => PlatformType.MultiProcessor;

		/// <summary>
		/// Returns an empty array, so the multiprocessor platform declares no board properties of
		/// its own.
		/// </summary>
		protected override IEnumerable<string> BoardProperties => new string[0];

		/// <summary>
		/// The member collection is built before base.Create, so anything base creation does with
		/// members finds the collection in place. A featureManager that is not an IFeatureManager
		/// reaches MPMemberPlatforms as null.
		/// </summary>
		public override bool Create(object featureManager, object configuration)
		{
			CreateMemberCollection(featureManager as IFeatureManager);
			return base.Create(featureManager, configuration);
		}

		protected override double VerficationTimespan => 2500.0;

		protected override PlatformVerificationHelper CreatePlatformVerificationHelper()
		{
			// Verification polls every 2500 ms, as set by VerficationTimespan.
			MPVerificationHelper verificationHelper = new MPVerificationHelper(this, base.TLSMessageWrapper, true, base.FeatureManager as IObjectFactory, VerficationTimespan);
			// Initialize runs before the helper is handed back, so the base receives a helper that
			// is ready to verify.
			verificationHelper.Initialize();
			return verificationHelper;
		}

		/// <summary>
		/// The download manager is always created on the STA thread. If this is called from another
		/// thread, the call is sent there.
		/// </summary>
		protected override IPNGDownloadManager NewDownloadManager()
		{
			STAInvoker staInvoker = STAInvokerAccess.STAInvoker;
			if (staInvoker.InvokeRequired)
			{
				// The wrapper points back at this same method. On the STA thread InvokeRequired is
				// false, so that second call takes the construction path below, and its result
				// comes back through Call.
				STAInvoker.STACallWrapper<IPNGDownloadManager> method = NewDownloadManager;
				return staInvoker.Call(method);
			}
			// The manager is bound to this platform, its message wrapper and feature manager, and
			// it reports progress through DownloadManager_DownloadProgressed.
			return new MPDownloadManager(this, base.MessageWrapper, base.FeatureManager, DownloadManager_DownloadProgressed);
		}

		protected override string RTApplicationFileFilter => Resources.FileFilterMP;

		protected override void TransactionStateChanging(TransactionStateEventArgs e)
		{
			// Update and Stop always pause verification. The other transaction types pause it only
			// when this platform is among the affected names, so nothing polls the members while
			// they are being changed.
			if (e.NewValue == TransactionState.Doing)
			{
				switch (e.Transaction)
				{
				case TransactionType.Update:
				case TransactionType.Stop:
					base.VerificationHelper.VerificationEnabled = false;
					break;
				case TransactionType.LoadApplication:
				case TransactionType.AddSystem:
				case TransactionType.RemoveSystem:
				case TransactionType.Plug:
				case TransactionType.StopRtp:
					if (e.AffectedPlatforms != null && e.AffectedPlatforms.Contains(base.PoName))
					{
						base.VerificationHelper.VerificationEnabled = false;
					}
					break;
				}
			}
			// The base handler runs after verification is switched off, so verification is already
			// paused when base listeners react to the Doing state.
			base.TransactionStateChanging(e);
		}

		protected override void TransactionStateChanged(TransactionStateEventArgs e)
		{
			// Update and Stop do not turn verification back on here. LoadApplication turns it back
			// on only after each member has reread its dynamic properties and VcmModuleVersion.
			if ((e.NewValue == TransactionState.Completed || e.NewValue == TransactionState.Aborted) && e.AffectedPlatforms != null && e.AffectedPlatforms.Contains(base.PoName))
			{
				switch (e.Transaction)
				{
				case TransactionType.AddSystem:
				case TransactionType.RemoveSystem:
				case TransactionType.Plug:
				case TransactionType.StopRtp:
					base.VerificationHelper.VerificationEnabled = true;
					break;
				case TransactionType.Reset:
					// Reset rereads all properties of the MpSystem node instead of turning
					// verification back on.
					RefreshAllProperties(HardwareTreeInternal.FindNodes((IHardwareNode x) => x.HardwareType == "MpSystem").FirstOrDefault(), false);
					break;
				case TransactionType.LoadApplication:
				{
					foreach (IPlatformObject member in members)
					{
						// Each member must be a PhsBasePlatformNG, or the cast gives null and this
						// throws. Example: a member whose DynamicBoardProperties are X and Y
						// rereads X, Y and VcmModuleVersion.
						List<string> list = new List<string>((member as PhsBasePlatformNG).DynamicBoardProperties);
						list.Add("VcmModuleVersion");
						(member as PhsBasePlatformNG).UpdateProperties(list);
					}
					base.VerificationHelper.VerificationEnabled = true;
					break;
				}
				}
			}
			base.TransactionStateChanged(e);
		}

		/// <summary>
		/// Creates the application object for appPath in MPDownloadManager and then raises the
		/// real-time application loaded event. The base DownloadManager must be an
		/// MPDownloadManager, which NewDownloadManager provides.
		/// </summary>
		protected override void RaiseLoadedIfApplicationMatches(string appPath)
		{
			((MPDownloadManager)base.DownloadManager).CreateApplicationObjectForFile(appPath);
			base.OnRealTimeApplicationLoaded();
		}

		/// <summary>
		/// Top-level load that opens its own LoadApplication transaction through
		/// TransactionHelperAdvanced. It returns the application only when the download succeeded
		/// or the application was already loaded. Other outcomes return null, and an unplugged
		/// platform or a bad path also sends a message.
		/// </summary>
		protected override IRealTimeApplication LoadRTApplication(string applicationFullPath, LoadOption options, bool silent)
		{
			IRealTimeApplication result = null;
			// An unplugged platform is refused before any path prompt or transaction.
			if (base.PlugStateInternal == PlugState.Unplugged)
			{
				base.MessageWrapper.Submit(NewMessageWithModuleName(new ErrorUnplugged(base.PoName), base.PoName));
				return null;
			}
			// Only interactive callers are asked for a file. Under automation an empty path goes
			// straight to the invalid-path error.
			if (!AutomationFlag.IsAutomated && string.IsNullOrEmpty(applicationFullPath))
			{
				applicationFullPath = GetRTApplicationPathInterActive();
			}
			if (string.IsNullOrEmpty(applicationFullPath))
			{
				base.MessageWrapper.Submit(NewMessageWithModuleName(new ErrorInvalidApplicationPath(applicationFullPath), base.PoName));
				return null;
			}
			// After the full path is resolved, a missing file gives the invalid-path error.
			applicationFullPath = BasePlatformNG.GetFullApplicationPath(applicationFullPath);
			if (!string.IsNullOrEmpty(applicationFullPath) && File.Exists(applicationFullPath))
			{
				ISdfParseResult2 sdfParseResult = null;
				// The extension test ignores case. A parse result is produced only for .sdf files,
				// and only when the SdfParserProvider feature implements ISdfParser2.
				if (Path.GetExtension(applicationFullPath).ToLower() == ".sdf")
				{
					if (base.FeatureManager.GetFeature("SdfParserProvider") is ISdfParser2 sdfParser)
					{
						sdfParseResult = sdfParser.ParseCompleteFile(applicationFullPath);
					}
				}
				// The helper lives only for this block. Its four transaction methods are handed
				// over as functors, so LoadRealTimeApplicationInternal decides when to request,
				// start, finish or cancel.
				using (TransactionHelperAdvanced transactionHelperAdvanced = new TransactionHelperAdvanced(base.FeatureManager as ITransactionState, TransactionType.LoadApplication, base.MessageWrapper, false))
				{
					// The interactive steerer gets this platform's name and a getter that resolves
					// any name to this platform. The automation steerer is used as constructed.
					// Here the choice follows AutomationFlag, while LoadRtApplicationInternal and
					// StopRtpInternal follow AutomationCallRunning.
					IDownloadSteerer downloadSteerer = ((!AutomationFlag.IsAutomated) ? ((IDownloadSteerer)new InteractiveDownloadSteerer2(base.MessageWrapper, options)
					{
						PlatformName = base.PoName,
						PlatformObjectGetterFunctor = (string name) => this
					}) : ((IDownloadSteerer)new AutomationDownloadSteerer2(base.MessageWrapper, options)));
					DownloadResult downloadResult = LoadRealTimeApplicationInternal(applicationFullPath, sdfParseResult, downloadSteerer, transactionHelperAdvanced.RequestTransaction, transactionHelperAdvanced.StartTransaction, transactionHelperAdvanced.FinishTransaction, transactionHelperAdvanced.CancelTransaction, out IRealTimeApplication application);
					// Success and AlreadyLoaded both hand back the application object. Error,
					// Failure and Aborted leave result null.
					if (downloadResult == DownloadResult.Success || downloadResult == DownloadResult.AlreadyLoaded)
					{
						result = application;
					}
				}
				return result;
			}
			base.MessageWrapper.Submit(NewMessageWithModuleName(new ErrorInvalidApplicationPath(applicationFullPath), base.PoName));
			return result;
		}

		protected override string RTApplicationExtension => "sdf";

		/// <summary>
		/// Answers whether the application in the sdf file is already on every member, without
		/// downloading. The checks run in order: extension, system type, platform type of the first
		/// RTP against the first member, and processor-name coverage. Each failure sends a message
		/// and returns null. Only after all of them is a driver session opened to probe the
		/// members.
		/// </summary>
		protected override IRealTimeApplication GetLoadedRTApplicationInternal(string applicationFullPath, ISdfParseResult2 sdfParseResult)
		{
			// Example: "Demo.SDF" gives "sdf", which matches RTApplicationExtension, while
			// "Demo.x86" gives "x86" and is rejected.
			string extension = Path.GetExtension(applicationFullPath).Trim('.').ToLower();
			if (extension != RTApplicationExtension)
			{
				base.MessageWrapper.Submit(NewMessageWithModuleName(new ErrorFileTypeNotSupported(extension), base.PoName));
				return null;
			}
			if (sdfParseResult.SystemType != SystemType.MultiProcessor)
			{
				base.MessageWrapper.Submit(NewMessageWithModuleName(new ErrorApplicationTypeMismatchLog(sdfParseResult.SystemType.ToString(), PlatformType.ToString()), base.PoName));
				return null;
			}
			// Platforms.First() throws InvalidOperationException when there are no members. An sdf
			// file with no RTP entries fails this test.
			PlatformType platformType = Platforms.First().ProvidedPlatformType;
			if (sdfParseResult.RtpInfos.FirstOrDefault() == null || sdfParseResult.RtpInfos.FirstOrDefault().PlatformType != (int)platformType)
			{
				base.MessageWrapper.Submit(NewMessageWithModuleName(new ErrorApplicationPlatformTypeMismatch(platformType.ToString()), base.PoName));
				return null;
			}
			// Members are read through OwnerPlatform, which must be an MPPlatform. The Cast to
			// IMultiprocessorMember is lazy, so a member that does not implement it throws when
			// the name checks enumerate.
			IEnumerable<IMultiprocessorMember> memberPlatforms = (base.OwnerPlatform as MPPlatform).Platforms.Cast<IMultiprocessorMember>();
			foreach (string item in from x in sdfParseResult.RtpInfos
				where x.Enabled
				select x.Name)
			{
				// Coverage uses invariant-culture matching that ignores case. A single enabled RTP
				// whose name no member carries ends the check with a message-box error.
				if (!memberPlatforms.Any((IMultiprocessorMember y) => string.Equals(item, y.ProcessorName, StringComparison.InvariantCultureIgnoreCase)))
				{
					base.MessageWrapper.Submit(NewMessageWithModuleName(new ErrorUnsufficientMembers
					{
						DialogFormat = DialogFormat.MsgBoxError
					}, base.PoName));
					return null;
				}
			}
			Dictionary<IRtpInfo, IPlatformObject> rtpAssignments = new Dictionary<IRtpInfo, IPlatformObject>();
			// The entries are sorted by ServiceId so that checks run in a fixed order. Disabled
			// RTPs get a null member and are skipped in the check.
			foreach (IRtpInfo rtpInfo in from x in sdfParseResult.RtpInfos
				orderby x.ServiceId
				select x)
			{
				if (rtpInfo.Enabled)
				{
					string processorName = rtpInfo.Name;
					// Names are checked with invariant culture above but matched with current
					// culture here. Both comparisons ignore case.
					IMultiprocessorMember value = memberPlatforms.FirstOrDefault((IMultiprocessorMember x) => string.Equals(x.ProcessorName, processorName, StringComparison.CurrentCultureIgnoreCase));
					rtpAssignments[rtpInfo] = value as IPlatformObject;
				}
				else
				{
					rtpAssignments[rtpInfo] = null;
				}
			}
			IClibAccessManagement clibAccessManagement = null;
			try
			{
				// If the object factory offers no ClibAccessWrapperFactory, or Create returns
				// null, no member is probed and the method ends with the not-loaded message.
				if ((base.FeatureManager as IObjectFactory).CreateFromQualifiedName<IClibAccessWrapperFactory>(ObjectFactoryTypeNames.ClibAccessWrapperFactory, false, null) is IClibAccessWrapperFactory clibAccessWrapperFactory)
				{
					// ProvidedConnection comes from GetPlatformInformationInternal, which takes it
					// from the first member.
					ConnectionType providedConnectionType = (ConnectionType)GetPlatformInformation(PlatformInformation.ProvidedConnection);
					clibAccessManagement = clibAccessWrapperFactory.Create();
					if (clibAccessManagement != null)
					{
						try
						{
							clibAccessManagement.Initialize("chkRTA", providedConnectionType);
							bool allLoaded = true;
							foreach (KeyValuePair<IRtpInfo, IPlatformObject> assignment in rtpAssignments)
							{
								IRealTimeApplication application = null;
								if (assignment.Value != null)
								{
									// Each member probe uses its own ClibAccessHelper over the
									// shared session. The helper is addressed by the member's
									// AvailableDeviceName as an int and disposed before the next
									// member.
									using (ClibAccessHelper clibAccessHelper = new ClibAccessHelper((int)(assignment.Value as IPlatformInformation).GetPlatformInformation(PlatformInformation.AvailableDeviceName), providedConnectionType, clibAccessManagement))
									{
										// The probe matches the RTP's target path and application
										// id on that member. The application it fills in is not
										// kept, and only the yes or no feeds allLoaded.
										if (!((assignment.Value as BasePlatformNG).DownloadManager as PhsDownloadManager).AlreadyLoaded(assignment.Key.TargetPath, null, assignment.Key.ApplicationID, clibAccessHelper, ref application))
										{
											allLoaded = false;
										}
									}
								}
							}
							// The application counts as loaded only when every enabled RTP is
							// found on its member. With no enabled RTPs, an application would
							// count as loaded.
							if (allLoaded)
							{
								base.MessageWrapper.Submit(NewMessageWithModuleName(new InfoApplicationAlreadyLoaded(applicationFullPath, base.PoName), base.PoName));
								// The returned object is built from the file, not from member
								// data. Example: C:\Apps\Demo.sdf gives the name "Demo" and that
								// file's creation time.
								return new RealTimeApplication(applicationFullPath, Path.GetFileNameWithoutExtension(applicationFullPath), File.GetCreationTime(applicationFullPath));
							}
						}
						catch (ClibAccessException ex)
						{
							// A driver error after the session was created is reported without
							// waiting. It falls through to the not-loaded message, so the caller
							// gets null.
							base.MessageWrapper.SubmitAndForget(NewMessageWithModuleName(new ClibError(ex.DspErrorCode), base.PoName));
						}
					}
				}
			}
			catch (ClibAccessException ex)
			{
				// This outer handler covers driver errors raised while the factory or the session
				// object is created, before Initialize.
				base.MessageWrapper.SubmitAndForget(NewMessageWithModuleName(new ClibError(ex.DspErrorCode), base.PoName));
			}
			finally
			{
				// The session is disposed on every exit from the try, including the early return
				// of the loaded application.
				if (clibAccessManagement is IDisposable disposable)
				{
					disposable.Dispose();
				}
				clibAccessManagement = null;
			}
			// This message is reached on every path that does not return the loaded application,
			// including the paths where the driver access failed or was not available.
			base.MessageWrapper.Submit(NewMessageWithModuleName(new InfoApplicationNotAlreadyLoaded(applicationFullPath, base.PoName), base.PoName));
			return null;
		}

		/// <summary>
		/// Runs the multiprocessor download with transaction functors supplied by the caller. It
		/// checks the file and members, probes each enabled RTP over one driver session, and asks
		/// the steerer what to do when something is already loaded or running. It then downloads
		/// through MPDownloadManager inside a LoadApplication transaction. The returned result
		/// tells LoadRTApplication whether to hand back the application.
		/// </summary>
		protected override DownloadResult LoadRealTimeApplicationInternal(string applicationFullPath, ISdfParseResult2 sdfParseResult, IDownloadSteerer downloadSteerer, Func<IEnumerable<string>, bool> requestTransactionFunctor, Func<IEnumerable<string>, object, bool> startTransactionFunctor, Action<IEnumerable<string>, object> finishTransactionFunctor, Action<IEnumerable<string>, object> cancelTransactionFunctor, out IRealTimeApplication application)
		{
			IClibAccessManagement clibAccessManagement = null;
			// Starting at Error means each validation exit returns Error, as does any path that
			// neither downloads nor gets a decline answer.
			DownloadResult downloadResult = DownloadResult.Error;
			application = null;
			if (!(Path.GetExtension(applicationFullPath).ToLower() == ".sdf"))
			{
				base.MessageWrapper.Submit(NewMessageWithModuleName(new ErrorUnsupportedApplicationFileExtension(applicationFullPath), base.PoName));
				return downloadResult;
			}
			// Any processor name used by more than one member blocks the load, because RTPs are
			// matched to members by name.
			if (CheckProcessorNames().Any())
			{
				base.MessageWrapper.Submit(NewMessageWithModuleName(new ErrorUnsufficientMembers(), base.PoName));
				return downloadResult;
			}
			if (sdfParseResult.SystemType != SystemType.MultiProcessor)
			{
				base.MessageWrapper.Submit(NewMessageWithModuleName(new ErrorWrongSystemType(), base.PoName));
				return downloadResult;
			}
			// The platform type is taken from the first member only. All members are assumed to
			// share that type.
			if (sdfParseResult.RtpInfos.FirstOrDefault() == null || sdfParseResult.RtpInfos.FirstOrDefault().PlatformType != (int)Platforms.First().ProvidedPlatformType)
			{
				base.MessageWrapper.Submit(NewMessageWithModuleName(new ErrorWrongPlatformType(((PlatformType)sdfParseResult.RtpInfos.FirstOrDefault().PlatformType).ToString(), Platforms.First().ProvidedPlatformType.ToString()), base.PoName));
				return downloadResult;
			}
			// An application with no enabled RTP is refused here, before any connection is opened.
			if (!sdfParseResult.RtpInfos.Any((IRtpInfo z) => z.Enabled))
			{
				base.MessageWrapper.Submit(NewMessageWithModuleName(new ErrorNoRtpEnabled(), base.PoName));
				return downloadResult;
			}
			// Same member lookup and name coverage as GetLoadedRTApplicationInternal, but a
			// missing name is reported with ErrorNoProcessorName carrying that name.
			IEnumerable<IMultiprocessorMember> memberPlatforms = (base.OwnerPlatform as MPPlatform).Platforms.Cast<IMultiprocessorMember>();
			foreach (string item in from x in sdfParseResult.RtpInfos
				where x.Enabled
				select x.Name)
			{
				if (!memberPlatforms.Any((IMultiprocessorMember y) => string.Equals(item, y.ProcessorName, StringComparison.InvariantCultureIgnoreCase)))
				{
					base.MessageWrapper.Submit(NewMessageWithModuleName(new ErrorNoProcessorName(item, item), base.PoName));
					return downloadResult;
				}
			}
			Dictionary<IRtpInfo, IPlatformObject> rtpAssignments = new Dictionary<IRtpInfo, IPlatformObject>();
			foreach (IRtpInfo rtpInfo in from x in sdfParseResult.RtpInfos
				orderby x.ServiceId
				select x)
			{
				if (rtpInfo.Enabled)
				{
					string processorName = rtpInfo.Name;
					IMultiprocessorMember value = memberPlatforms.FirstOrDefault((IMultiprocessorMember x) => string.Equals(x.ProcessorName, processorName, StringComparison.CurrentCultureIgnoreCase));
					rtpAssignments[rtpInfo] = value as IPlatformObject;
				}
				else
				{
					rtpAssignments[rtpInfo] = null;
				}
			}
			// allLoaded stays true unless a probed member reports its RTP missing.
			bool allLoaded = true;
			try
			{
				if ((base.FeatureManager as IObjectFactory).CreateFromQualifiedName<IClibAccessWrapperFactory>(ObjectFactoryTypeNames.ClibAccessWrapperFactory, false, null) is IClibAccessWrapperFactory clibAccessWrapperFactory)
				{
					ConnectionType providedConnectionType = (ConnectionType)GetPlatformInformation(PlatformInformation.ProvidedConnection);
					clibAccessManagement = clibAccessWrapperFactory.Create();
					if (clibAccessManagement != null)
					{
						try
						{
							// Initialize opens the session on the first member's connection type.
							// A ClibAccessException here or in the probes is caught by the inner
							// handler and leaves downloadResult at Error.
							clibAccessManagement.Initialize("LoadMP", providedConnectionType);
							foreach (KeyValuePair<IRtpInfo, IPlatformObject> assignment in rtpAssignments)
							{
								IRealTimeApplication loadedApplication = null;
								if (assignment.Value != null)
								{
									using (ClibAccessHelper clibAccessHelper = new ClibAccessHelper((int)(assignment.Value as IPlatformInformation).GetPlatformInformation(PlatformInformation.AvailableDeviceName), providedConnectionType, clibAccessManagement))
									{
										if (!((assignment.Value as BasePlatformNG).DownloadManager as PhsDownloadManager).AlreadyLoaded(assignment.Key.TargetPath, null, assignment.Key.ApplicationID, clibAccessHelper, ref loadedApplication))
										{
											allLoaded = false;
										}
									}
								}
							}
							// When not everything is loaded, a running application on any member
							// leads to a stop-and-load question. When everything is loaded, a
							// terminated member application leads to a different question. Both
							// cases can never apply together.
							bool otherApplicationRunning = false;
							bool applicationTerminated = false;
							bool proceed;
							if (!allLoaded)
							{
								// Each member is cast to IRTApplicationSupportingPlatform. One
								// member listing at least one real-time application is enough to
								// raise the conflict question.
								if (memberPlatforms.Cast<IRTApplicationSupportingPlatform>().Any((IRTApplicationSupportingPlatform z) => ((IRTApplicationSupportingPlatform)z).RTApplications.Count > 0))
								{
									otherApplicationRunning = true;
								}
							}
							else if (((MPDownloadManager)base.DownloadManager).IsAnyMemberApplicationTerminated(clibAccessManagement))
							{
								applicationTerminated = true;
							}
							// If all are loaded and one is terminated, the steerer is asked
							// ApplicationAlreadyLoadedTerminated. If all are loaded and none is
							// terminated, it is asked ApplicationAlreadyLoaded. If not all are
							// loaded and a member has an application, it is asked
							// ApplicationConflictWarning. If not all are loaded and the members
							// hold nothing, the load goes ahead without a question. A yes answer
							// to any question also leads to a full download.
							if (allLoaded)
							{
								if (applicationTerminated)
								{
									try
									{
										if (!(proceed = (bool)downloadSteerer.Query("ApplicationAlreadyLoadedTerminated", applicationFullPath, base.PoName, NewMessageWithModuleName(new WarningAppTerminated(applicationFullPath), base.PoName))))
										{
											// When the terminated question is declined, the
											// steerer's own DownloadResult tells an abort apart
											// from keeping the loaded application.
											if (downloadSteerer.DownloadResult == DownloadResult.Aborted)
											{
												base.MessageWrapper.Submit(NewMessageWithModuleName(new InfoDownloadAborted2(applicationFullPath), base.PoName));
												downloadResult = DownloadResult.Aborted;
											}
											else
											{
												base.MessageWrapper.Submit(NewMessageWithModuleName(new InfoDownloadAlreadyLoaded2(applicationFullPath, base.PoName), base.PoName));
												downloadResult = DownloadResult.AlreadyLoaded;
											}
										}
									}
									catch (Exception)
									{
										// Any exception from the query counts as a decline,
										// including a non-bool answer that fails the cast.
										// downloadResult then keeps its current value.
										proceed = false;
									}
								}
								else
								{
									try
									{
										if (!(proceed = (bool)downloadSteerer.Query("ApplicationAlreadyLoaded", applicationFullPath, base.PoName, NewMessageWithModuleName(new WarningAlreadyLoaded(applicationFullPath, base.PoName), base.PoName))))
										{
											base.MessageWrapper.Submit(NewMessageWithModuleName(new InfoDownloadAlreadyLoaded(applicationFullPath, base.PoName), base.PoName));
											// Here the steerer's DownloadResult is taken as it is,
											// so the steerer decides what result the caller gets.
											downloadResult = downloadSteerer.DownloadResult;
										}
									}
									catch (Exception)
									{
										proceed = false;
									}
								}
							}
							else if (otherApplicationRunning)
							{
								try
								{
									if (!(proceed = (bool)downloadSteerer.Query("ApplicationConflictWarning", applicationFullPath, base.PoName, NewMessageWithModuleName(new QuestStopRtpMP(), base.PoName))))
									{
										// Declining to stop the running member applications aborts
										// the load.
										downloadResult = DownloadResult.Aborted;
									}
								}
								catch (Exception)
								{
									proceed = false;
								}
							}
							else
							{
								proceed = true;
							}
							if (proceed)
							{
								TransactionType transactionType = TransactionType.LoadApplication;
								IEnumerable<string> affectedPlatforms = GetAffectedPlatforms(transactionType);
								// The list of affected platforms is built again here. The
								// transaction is requested and started with lists made separately
								// but from the same member state.
								if (requestTransactionFunctor(GetAffectedPlatforms(transactionType)))
								{
									using (base.MessageWrapper.CreateLazyContext(NewMessageWithModuleName(new InfoLoadingApplication(applicationFullPath, base.PoName), base.PoName)))
									{
										try
										{
											// The application path is the transaction's data. If
											// the start is refused, no download runs and
											// downloadResult stays Error.
											if (startTransactionFunctor(affectedPlatforms, applicationFullPath))
											{
												Cursor.Current = Cursors.WaitCursor;
												// The raw manager result is kept in
												// lastDownloadResult and mapped to DownloadResult
												// below. A value outside the three cases leaves
												// downloadResult at Error.
												lastDownloadResult = (base.DownloadManager as MPDownloadManager).LoadRealTimeApplication(applicationFullPath, downloadSteerer as ISteerer, clibAccessManagement, out application);
												switch (lastDownloadResult)
												{
												case PNGDownloadResult.Success:
													base.MessageWrapper.Submit(NewMessageWithModuleName(new InfoDownloadSucceeded(applicationFullPath), base.PoName));
													finishTransactionFunctor(affectedPlatforms, applicationFullPath);
													downloadResult = DownloadResult.Success;
													break;
												case PNGDownloadResult.Failure:
													base.MessageWrapper.Submit(NewMessageWithModuleName(new ErrorDownloadFailed(applicationFullPath), base.PoName));
													cancelTransactionFunctor(affectedPlatforms, applicationFullPath);
													downloadResult = DownloadResult.Failure;
													break;
												case PNGDownloadResult.Aborted:
													cancelTransactionFunctor(affectedPlatforms, applicationFullPath);
													downloadResult = DownloadResult.Aborted;
													break;
												}
											}
										}
										finally
										{
											Cursor.Current = Cursors.Default;
											// Verification is turned back on here even when the
											// start functor refused. Otherwise
											// TransactionStateChanged would be the only place that
											// turns it on again.
											base.VerificationHelper.VerificationEnabled = true;
										}
									}
								}
							}
							else if (downloadResult == DownloadResult.AlreadyLoaded)
							{
								// A declined question that ended in AlreadyLoaded still returns an
								// application object built from the file, so LoadRTApplication
								// hands it back.
								application = new RealTimeApplication(applicationFullPath, Path.GetFileNameWithoutExtension(applicationFullPath), File.GetCreationTime(applicationFullPath));
							}
						}
						catch (ClibAccessException ex)
						{
							// Driver errors are reported without waiting. downloadResult keeps
							// whatever it held when the error was raised.
							base.MessageWrapper.SubmitAndForget(NewMessageWithModuleName(new ClibError(ex.DspErrorCode), base.PoName));
						}
					}
				}
			}
			catch (ClibAccessException ex)
			{
				base.MessageWrapper.SubmitAndForget(NewMessageWithModuleName(new ClibError(ex.DspErrorCode), base.PoName));
			}
			finally
			{
				if (clibAccessManagement is IDisposable disposable)
				{
					disposable.Dispose();
				}
				clibAccessManagement = null;
			}
			// The application nodes are refreshed only after a real download. An application that
			// was already loaded leaves the tree unchanged.
			if (downloadResult == DownloadResult.Success)
			{
				RefreshNonControllableApplication();
			}
			return downloadResult;
		}

		/// <summary>
		/// Load path that receives transaction functors from its caller. Each early exit still
		/// requests the LoadApplication transaction and then cancels it, and each returns null.
		/// Except for the unplugged and board-state exits, the exit's message is sent only when the
		/// request was granted.
		/// </summary>
		protected override IRealTimeApplication LoadRtApplicationInternal(string applicationFullPath, LoadOption options, Func<IEnumerable<string>, bool> requestTransactionFunctor, Func<IEnumerable<string>, object, bool> startTransactionFunctor, Action<IEnumerable<string>, object> finishTransactionFunctor, Action<IEnumerable<string>, object> cancelTransactionFunctor)
		{
			IRealTimeApplication result = null;
			if (base.PlugStateInternal == PlugState.Unplugged)
			{
				if (requestTransactionFunctor(GetAffectedPlatforms(TransactionType.LoadApplication)))
				{
					cancelTransactionFunctor(GetAffectedPlatforms(TransactionType.LoadApplication), null);
					base.MessageWrapper.Submit(NewMessageWithModuleName(new ErrorUnplugged(base.PoName), base.PoName));
				}
				return null;
			}
			// Fails when no member is plugged, and also with no members at all. No message is sent
			// for this case.
			if (!CheckBoardStates(checkPlugState: true, checkRunningState: false))
			{
				if (requestTransactionFunctor(GetAffectedPlatforms(TransactionType.LoadApplication)))
				{
					cancelTransactionFunctor(GetAffectedPlatforms(TransactionType.LoadApplication), null);
				}
				return null;
			}
			// Unlike LoadRTApplication, no automation check guards the prompt here.
			if (string.IsNullOrEmpty(applicationFullPath))
			{
				applicationFullPath = GetRTApplicationPathInterActive();
			}
			if (string.IsNullOrEmpty(applicationFullPath))
			{
				if (requestTransactionFunctor(GetAffectedPlatforms(TransactionType.LoadApplication)))
				{
					cancelTransactionFunctor(GetAffectedPlatforms(TransactionType.LoadApplication), null);
				}
				return null;
			}
			// The existence and extension checks below use the path returned by
			// GetFullApplicationPath.
			applicationFullPath = BasePlatformNG.GetFullApplicationPath(applicationFullPath);
			if (!File.Exists(applicationFullPath))
			{
				if (requestTransactionFunctor(GetAffectedPlatforms(TransactionType.LoadApplication)))
				{
					base.MessageWrapper.Submit(NewMessageWithModuleName(new ErrorInvalidApplicationPath(applicationFullPath), base.PoName));
					cancelTransactionFunctor(GetAffectedPlatforms(TransactionType.LoadApplication), null);
				}
				return null;
			}
			if (!(Path.GetExtension(applicationFullPath).ToLower() == ".sdf"))
			{
				if (requestTransactionFunctor(GetAffectedPlatforms(TransactionType.LoadApplication)))
				{
					base.MessageWrapper.Submit(NewMessageWithModuleName(new ErrorUnsupportedApplicationFileExtension(applicationFullPath), base.PoName));
					cancelTransactionFunctor(GetAffectedPlatforms(TransactionType.LoadApplication), null);
				}
				return null;
			}
			// The same duplicate-name guard as in LoadRealTimeApplicationInternal, here with the
			// request-then-cancel pattern.
			if (CheckProcessorNames().Any())
			{
				if (requestTransactionFunctor(GetAffectedPlatforms(TransactionType.LoadApplication)))
				{
					base.MessageWrapper.Submit(NewMessageWithModuleName(new ErrorUnsufficientMembers(), base.PoName));
					cancelTransactionFunctor(GetAffectedPlatforms(TransactionType.LoadApplication), null);
				}
				return null;
			}
			// Here the steerer follows AutomationCallRunning. Both kinds get this platform's name
			// and a getter that returns this platform.
			IDownloadSteerer downloadSteerer = ((!base.AutomationCallRunning) ? ((IDownloadSteerer)new InteractiveDownloadSteerer2(base.MessageWrapper, options)) : ((IDownloadSteerer)new AutomationDownloadSteerer2(base.MessageWrapper, options)));
			downloadSteerer.PlatformObjectGetterFunctor = (string name) => this;
			downloadSteerer.PlatformName = base.PoName;
			IClibAccessManagement clibAccessManagement = null;
			try
			{
				if ((base.FeatureManager as IObjectFactory).CreateFromQualifiedName<IClibAccessWrapperFactory>(ObjectFactoryTypeNames.ClibAccessWrapperFactory, false, null) is IClibAccessWrapperFactory clibAccessWrapperFactory)
				{
					ConnectionType providedConnectionType = (ConnectionType)GetPlatformInformation(PlatformInformation.ProvidedConnection);
					clibAccessManagement = clibAccessWrapperFactory.Create();
					if (clibAccessManagement != null)
					{
						try
						{
							clibAccessManagement.Initialize("LoadMP", providedConnectionType);
							// With LoadOption.Silent or LoadOption.None the download runs even
							// when the application is already loaded. Any other option skips the
							// download when the application is found loaded.
							bool alreadyLoaded = (base.DownloadManager as MPDownloadManager).AlreadyLoaded(applicationFullPath, downloadSteerer as ISteerer, Guid.Empty.ToString(), clibAccessManagement, out result);
							// Example: with an option other than None that lacks the Silent bit
							// and alreadyLoaded true, no transaction is requested, and result
							// keeps the application reported by AlreadyLoaded.
							if ((options & LoadOption.Silent) == LoadOption.Silent || options == LoadOption.None || !alreadyLoaded)
							{
								// The start is tried only after the request is granted. When
								// either is refused, nothing is downloaded and result keeps the
								// AlreadyLoaded output.
								if (requestTransactionFunctor(GetAffectedPlatforms(TransactionType.LoadApplication)) && startTransactionFunctor(GetAffectedPlatforms(TransactionType.LoadApplication), applicationFullPath))
								{
									using (base.MessageWrapper.CreateLazyContext(NewMessageWithModuleName(new InfoLoadingApplication(applicationFullPath, base.PoName), base.PoName)))
									{
										try
										{
											Cursor.Current = Cursors.WaitCursor;
											// result is replaced by the application the download
											// reports.
											lastDownloadResult = (base.DownloadManager as MPDownloadManager).LoadRealTimeApplication(applicationFullPath, downloadSteerer as ISteerer, clibAccessManagement, out result);
											switch (lastDownloadResult)
											{
											// Verification runs right after a successful load so
											// the member states update before the transaction
											// finishes.
											case PNGDownloadResult.Success:
												((MPVerificationHelper)base.VerificationHelper).Verify(clibAccessManagement, () => false);
												if (lastDownloadResult == PNGDownloadResult.Success)
												{
													base.MessageWrapper.Submit(NewMessageWithModuleName(new InfoDownloadSucceeded(applicationFullPath), base.PoName));
												}
												finishTransactionFunctor(GetAffectedPlatforms(TransactionType.LoadApplication), applicationFullPath);
												break;
											case PNGDownloadResult.Aborted:
												cancelTransactionFunctor(GetAffectedPlatforms(TransactionType.LoadApplication), null);
												break;
											case PNGDownloadResult.Failure:
												base.MessageWrapper.SubmitAndForget(NewMessageWithModuleName(new ErrorDownloadFailed(applicationFullPath), base.PoName));
												cancelTransactionFunctor(GetAffectedPlatforms(TransactionType.LoadApplication), null);
												break;
											// An AlreadyLoaded answer from the download is handled
											// like success: the members are verified and the
											// transaction is finished, but with the already-loaded
											// message.
											case PNGDownloadResult.AlreadyLoaded:
												((MPVerificationHelper)base.VerificationHelper).Verify(clibAccessManagement, () => false);
												base.MessageWrapper.Submit(NewMessageWithModuleName(new InfoDownloadAlreadyLoaded2(applicationFullPath, base.PoName), base.PoName));
												finishTransactionFunctor(GetAffectedPlatforms(TransactionType.LoadApplication), applicationFullPath);
												break;
											}
										}
										finally
										{
											Cursor.Current = Cursors.Default;
										}
									}
								}
							}
						}
						catch (ClibAccessException ex)
						{
							base.MessageWrapper.SubmitAndForget(NewMessageWithModuleName(new ClibError(ex.DspErrorCode), base.PoName));
						}
					}
				}
			}
			finally
			{
				// There is no outer handler in this method, so a ClibAccessException raised while
				// the factory or session is created reaches the caller after this finally runs.
				if (clibAccessManagement is IDisposable disposable)
				{
					disposable.Dispose();
				}
				clibAccessManagement = null;
			}
			// result is null on each early exit. Otherwise it holds the last application reported
			// by AlreadyLoaded or by the download.
			return result;
		}

		protected override PlatformNodesBuilder NewPlatformNodesBuilder()
		{
			// Uses the same MPPlatformNodes resource that PlatformNodes returns.
			return new PlatformNodesBuilder(this, base.FeatureManager, base.XmlParserInternal, Resources.MPPlatformNodes);
		}

		public override IRealTimeApplications RTApplications
		{
			get
			{
				return base.RTApplications;
			}
			set
			{
				// The application list can be read through the base but not replaced, and setting
				// it throws NotImplementedException.
				throw new NotImplementedException();
			}
		}

		protected override HardwareNodesBuilder NewHardwareNodesBuilder(Func<string, string> uniqueStringGetter, Func<HardareNodeModifyReason, IHardwareNode, object, bool> modifyHandler)
		{
			// The builder must be an MPHardwareNodesBuilder, because grafting, removal and
			// application-node refresh cast HardwareNodesBuilderInternal to that type.
			return new MPHardwareNodesBuilder(this, base.XmlParserInternal, uniqueStringGetter, modifyHandler, HardwareNode_PropertiesUpdated);
		}

		private void HardwareNode_PropertiesUpdated(object sender, PropertiesUpdatedEventArgs e)
		{
		}

		/// <summary>
		/// Acts only when detection and plug state disagree. Example: detected while Unplugged
		/// switches to Plugged, raises the plugged event and connects using the reported running
		/// state. Not detected while Plugged switches to Unplugged, raises the unplugged event and
		/// refreshes the application nodes. Matching states do nothing.
		/// </summary>
		protected override void EvaluatePlatformStates(PlatformVerificationEventArgs e, bool quiet)
		{
			if (e.DetectionInfo.Detected && plugState == PlugState.Unplugged)
			{
				plugState = PlugState.Plugged;
				OnPlatformPlugged(this, new EventArgs());
				ConnectToHardware(e.DetectionInfo.RunningState);
			}
			else if (!e.DetectionInfo.Detected && plugState == PlugState.Plugged)
			{
				plugState = PlugState.Unplugged;
				OnPlatformUnplugged(this, new EventArgs());
				RefreshNonControllableApplication();
			}
		}

		public override string PlatformNodes => Resources.MPPlatformNodes;

		/// <summary>
		/// Example: a platform named MP1 displays as MP1 followed by the PlatformTypeString
		/// resource in square brackets.
		/// </summary>
		protected override string DisplayNameInternal => PlatformNameInternal + " [" + Resources.PlatformTypeString + "]";

		public override void CheckError(IDictionary<string, object> checkErrorInfo)
		{
		}

		private IEnumerable<string> GetAffectedPlatforms(TransactionType transactionType)
		{
			List<string> list = new List<string>();
			// This platform's own name always comes first in the list.
			list.Add(base.PoName);
			// Loading and stopping touch every member, so those transactions list all member names
			// after this platform's own name. Every other transaction type locks only this
			// platform.
			if (transactionType == TransactionType.LoadApplication || transactionType == TransactionType.StopRtp)
			{
				list.AddRange(from q in members.Platforms
					select q.PoName);
				// Only members bound to one core of a multicore board count here, since those are
				// the ones sharing the board with other registered platforms. A core of -1, or all
				// cores being available, means the member owns the whole board and adds nothing
				// more.
				IEnumerable<IPlatformObject> partialMultiCoreMembers = from x in members.Platforms
					where (x as IPlatformInformation).HasPlatformInformation(PlatformInformation.Core) && (int)(x as IPlatformInformation).GetPlatformInformation(PlatformInformation.Core) != -1
					where !((x as IMCInformation).GetNumberOfAvailableCores() == (x as IMCInformation).GetTotalNumberOfCores())
					select x;
				// A set, so two partial members that map to the same address query it only once.
				HashSet<int> aspPortAdresses = new HashSet<int>();
				foreach (IPlatformInformation item in partialMultiCoreMembers)
				{
					int port = (int)item.GetPlatformInformation(PlatformInformation.Port);
					int currentCore = (int)(item as IMCInformation).GetCurrentCoreNumber();
					int totalCores = (int)(item as IMCInformation).GetTotalNumberOfCores();
					// Example: on a member with 4 cores whose port is 100 and current core is 1,
					// the related address is 100 + 16 * (4 - 2) = 132. Every registered platform
					// on port 132 then joins the transaction too.
					aspPortAdresses.Add(port + 16 * (totalCores - (currentCore + 1)));
				}
				// Registered platforms are filtered by Port, so each registered platform on a
				// computed address joins. Names are added without checking for repeats.
				IEnumerable<IPlatformObject> registeredPlatforms = (base.FeatureManager.Coordinator.PlatformObjectManager as IPlatformObjectManager2).GetRegisteredPlatforms((IPlatformObject x) => (x as IPlatformInformation).HasPlatformInformation(PlatformInformation.Port) && aspPortAdresses.Contains((int)(x as IPlatformInformation).GetPlatformInformation(PlatformInformation.Port)));
				list.AddRange(from x in registeredPlatforms
					select x.PoName);
			}
			return list;
		}

		/// <summary>
		/// Does nothing after disposal. When verification is switched off, or the dictionary has no
		/// session entry, the base Verify handles the call.
		/// </summary>
		public override void Verify(IDictionary<string, object> verifyInfo)
		{
			if (base.Disposed)
			{
				return;
			}
			// This path runs only when a ClibAccessManagement entry is given. Without a
			// cancellation functor entry nothing is verified. Any other input goes to the base
			// verification.
			if (base.VerificationHelper.VerificationEnabled && verifyInfo != null && verifyInfo.TryGetValue("ClibAccessManagement", out var value))
			{
				// An entry that is not an IClibAccessManagement ends the call with nothing
				// verified, and the base is not called either.
				if (value is IClibAccessManagement clibAccessManagement)
				{
					Func<bool> cancellationFunctor = () => false;
					if (verifyInfo.TryGetValue("CancellationFuntor", out value))
					{
						// A value that is not a Func<bool> becomes null and is passed to the
						// helper as the cancellation functor.
						cancellationFunctor = value as Func<bool>;
						DetectionInfo lastDetectionInfo = base.VerificationHelper.LastDetectionInfo;
						(base.VerificationHelper as MPVerificationHelper).Verify(clibAccessManagement, cancellationFunctor);
						DetectionInfo currentDetectionInfo = base.VerificationHelper.LastDetectionInfo;
						// When detection changes, member subtrees missing under the MpSystem node
						// are put back. Example: on replug, member roots dropped during the unplug
						// get inserted again.
						if (lastDetectionInfo.Detected != currentDetectionInfo.Detected)
						{
							IHardwareNode mpNode = FindMpNode();
							if (mpNode != null)
							{
								foreach (IPlatformObject member in members)
								{
									if (member is BasePlatformNG)
									{
										IHardwareNode childRoot = FindMemberRootNode(member as IHardwareTree);
										// The root is inserted only if this tree has no node equal
										// to it yet, so repeated detection changes do not insert a
										// subtree twice.
										if (childRoot != null && !FindNodes((IHardwareNode z) => z.Equals(childRoot)).Any())
										{
											base.HardwareNodesBuilderInternal.InsertHardwareNode(childRoot as SimpleHardwareNode, mpNode as SimpleHardwareNode);
										}
									}
								}
							}
						}
					}
				}
			}
			else
			{
				base.Verify(verifyInfo);
			}
		}

		public bool StopRtp()
		{
			// Opens its own StopRtp transaction and stops silently.
			return StopRtp(LoadOption.Silent, silent: true);
		}

		public bool StopRtpTransactionless()
		{
			// The functors grant every request and every start, and do nothing on finish or
			// cancel. The stop then runs without transaction bookkeeping, while the rest of
			// StopRtpInternal behaves as usual.
			return StopRtpInternal(LoadOption.Silent, silent: true, (IEnumerable<string> b) => true, (IEnumerable<string> b, object e) => true, delegate(IEnumerable<string> b, object e)
			{
			}, delegate(IEnumerable<string> b, object e)
			{
			});
		}

		/// <summary>
		/// Wraps StopRtpInternal in a StopRtp transaction owned by a TransactionHelperAdvanced that
		/// is disposed afterwards. It returns true only on a successful stop.
		/// </summary>
		private bool StopRtp(LoadOption options, bool silent)
		{
			bool result = false;
			using (TransactionHelperAdvanced transactionHelperAdvanced = new TransactionHelperAdvanced(base.FeatureManager as ITransactionState, TransactionType.StopRtp, base.MessageWrapper, silent))
			{
				result = StopRtpInternal(LoadOption.Silent, silent, transactionHelperAdvanced.RequestTransaction, transactionHelperAdvanced.StartTransaction, transactionHelperAdvanced.FinishTransaction, transactionHelperAdvanced.CancelTransaction);
			}
			return result;
		}

		/// <summary>
		/// Stops the member applications through MPDownloadManager over one driver session. The
		/// wait cursor is shown for the whole call and reset in the outer finally.
		/// </summary>
		private bool StopRtpInternal(LoadOption options, bool silent, Func<IEnumerable<string>, bool> requestTransactionFunctor, Func<IEnumerable<string>, object, bool> startTransactionFunctor, Action<IEnumerable<string>, object> finishTransactionFunctor, Action<IEnumerable<string>, object> cancelTransactionFunctor)
		{
			// With no plugged member this returns false at once, without a message or a
			// transaction.
			if (!CheckBoardStates(checkPlugState: true, checkRunningState: false))
			{
				return false;
			}
			PNGDownloadResult stopResult = PNGDownloadResult.Success;
			IClibAccessManagement clibAccessManagement = null;
			Cursor.Current = Cursors.WaitCursor;
			try
			{
				// Every message of the stop is grouped in a context labelled with the owner
				// platform's name.
				using (base.MessageWrapper.CreateContext(NewMessageWithModuleName(new InfoStopRtp(base.PoName), base.OwnerPlatform.PoName)))
				{
					// The start is attempted only after the request is granted. If either is
					// refused, nothing runs and no finish is called.
					if (requestTransactionFunctor(GetAffectedPlatforms(TransactionType.StopRtp)) && startTransactionFunctor(GetAffectedPlatforms(TransactionType.StopRtp), null))
					{
						try
						{
							if ((base.FeatureManager as IObjectFactory).CreateFromQualifiedName<IClibAccessWrapperFactory>(ObjectFactoryTypeNames.ClibAccessWrapperFactory, false, null) is IClibAccessWrapperFactory clibAccessWrapperFactory)
							{
								ConnectionType providedConnectionType = (ConnectionType)GetPlatformInformation(PlatformInformation.ProvidedConnection);
								clibAccessManagement = clibAccessWrapperFactory.Create();
								if (clibAccessManagement != null)
								{
									try
									{
										clibAccessManagement.Initialize("StopRtp", providedConnectionType);
										BaseDownloadSteererNG downloadSteerer;
										if (!base.AutomationCallRunning)
										{
											downloadSteerer = new InteractiveDownloadSteerer2(base.MessageWrapper, options);
										}
										else
										{
											downloadSteerer = new AutomationDownloadSteerer2(base.MessageWrapper, options);
										}
										downloadSteerer.PlatformObjectGetterFunctor = (string name) => this;
										downloadSteerer.PlatformName = base.PoName;
										// The steerer is chosen by AutomationCallRunning and
										// carries the options given to this method.
										stopResult = (base.DownloadManager as MPDownloadManager).StopRtp(downloadSteerer, clibAccessManagement);
										if (stopResult == PNGDownloadResult.Success)
										{
											base.MessageWrapper.Submit(NewMessageWithModuleName(new InfoStopRtpSucceeded(base.PoName), base.PoName));
											// Application nodes under MpSystem are refreshed only
											// after a successful stop.
											RefreshNonControllableApplication();
										}
										else if (stopResult == PNGDownloadResult.Failure)
										{
											base.MessageWrapper.Submit(NewMessageWithModuleName(new ErrorStopRtp(base.PoName), base.PoName));
										}
									}
									catch (ClibAccessException ex)
									{
										// A driver error is reported without waiting and leaves
										// stopResult at its previous value.
										base.MessageWrapper.SubmitAndForget(NewMessageWithModuleName(new ClibError(ex.DspErrorCode), base.PoName));
									}
								}
							}
						}
						finally
						{
							// The transaction always finishes, and a verification runs afterwards,
							// whatever the stop result or driver errors were.
							finishTransactionFunctor(GetAffectedPlatforms(TransactionType.StopRtp), null);
							(base.VerificationHelper as MPVerificationHelper).Verify(clibAccessManagement, () => false);
						}
					}
				}
			}
			finally
			{
				if (clibAccessManagement is IDisposable disposable)
				{
					disposable.Dispose();
				}
				clibAccessManagement = null;
				Cursor.Current = Cursors.Default;
			}
			// An Aborted stop returns false but sends no error message.
			return stopResult == PNGDownloadResult.Success;
		}

		private bool CheckBoardStates(bool checkPlugState, bool checkRunningState)
		{
			IEnumerable<IPlatformInformation> memberInformation = members.Platforms.Cast<IPlatformInformation>();
			// This passes when at least one member is plugged, not all of them. With no members,
			// the plug check fails.
			if (checkPlugState && !memberInformation.Any((IPlatformInformation x) => (bool)x.GetPlatformInformation(PlatformInformation.IsPlugged)))
			{
				return false;
			}
			// With the running check on, at least one member must be Ready or Unknown. The callers
			// in this class pass false.
			if (checkRunningState && !memberInformation.Any(delegate(IPlatformInformation x)
			{
				ProcessorState processorState = (ProcessorState)x.GetPlatformInformation(PlatformInformation.ProcessorState);
				return processorState == ProcessorState.Ready || processorState == ProcessorState.Unknown;
			}))
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// Example: processor names A, B, A, an empty name and A give the list A, A. Each repeat
		/// after the first is listed, and null or empty names are ignored. The set uses the default
		/// string comparer, so "a" and "A" count as different names.
		/// </summary>
		private IEnumerable<string> CheckProcessorNames()
		{
			List<string> duplicateNames = new List<string>();
			List<string> processorNames = new List<string>();
			HashSet<string> uniqueNames = new HashSet<string>();
			members.Platforms.Cast<IPlatformInformation>().ToList().ForEach(delegate(IPlatformInformation info)
			{
				processorNames.Add(info.GetPlatformInformation(PlatformInformation.ProcessorName) as string);
			});
			foreach (string item in processorNames)
			{
				if (!string.IsNullOrEmpty(item) && !uniqueNames.Add(item))
				{
					duplicateNames.Add(item);
				}
			}
			return duplicateNames;
		}

		/// <summary>
		/// A member counts as running when its processor state is Ready or Unknown. One such member
		/// makes the result true, and no members make it false.
		/// </summary>
		private bool CheckIfApplicationIsRunning()
		{
			return members.Platforms.Cast<IPlatformInformation>().Any(delegate(IPlatformInformation x)
			{
				ProcessorState processorState = (ProcessorState)x.GetPlatformInformation(PlatformInformation.ProcessorState);
				return processorState == ProcessorState.Ready || processorState == ProcessorState.Unknown;
			});
		}

		/// <summary>
		/// Commands on the MpSystem node are handled here, and any other node is routed to the
		/// ProcessorBoard above it. A source that is not a hardware node gives null.
		/// </summary>
		public override object InvokeMenuCommand(object source, int commandId)
		{
			object result = null;
			if (source is IHardwareNode hardwareNode)
			{
				if (hardwareNode.HardwareType == "MpSystem")
				{
					IRealTimeApplication application = null;
					IXGridProvider xGridProvider;
					IFlashManagementProvider flashManagementProvider;
					switch (commandId)
					{
					// Commands 1 and 3 load interactively and pass no path, so the user is asked
					// for the file. They use LoadOption.None and LoadOption.Reload respectively.
					case 1:
						LoadRealTimeApplication(null, new InteractiveDownloadSteerer2(base.MessageWrapper, LoadOption.None), out application);
						break;
					case 3:
						LoadRealTimeApplication(null, new InteractiveDownloadSteerer2(base.MessageWrapper, LoadOption.Reload), out application);
						break;
					case 6:
						StopRtp(LoadOption.None, silent: false);
						break;
					case 7:
						// Command 7 reloads the first application the download manager lists, with
						// LoadOption.None, and refreshes the application nodes. When none is
						// loaded, it reports that no file was given.
						application = base.DownloadManager.GetLoadedApplications().FirstOrDefault();
						if (application != null)
						{
							LoadRealTimeApplication(application.FullPath, new InteractiveDownloadSteerer2(base.MessageWrapper, LoadOption.None), out application);
							RefreshNonControllableApplication();
						}
						else
						{
							base.TLSMessageWrapper.Submit(NewMessageWithModuleName(new ErrorNoAppFileSpecified(), base.PoName));
						}
						break;
					// Commands 10 and 11 go to the XGridProvider and FlashManagementProvider
					// features and do nothing when the feature is missing.
					case 10:
						xGridProvider = (base.FeatureManager.GetFeature("XGridProvider") as IXGridProvider);
						if (xGridProvider != null)
						{
							xGridProvider.BringToFront();
						}
						break;
					case 11:
						flashManagementProvider = (base.FeatureManager.GetFeature("FlashManagementProvider") as IFlashManagementProvider);
						if (flashManagementProvider != null)
						{
							flashManagementProvider.ClearFlash(this);
						}
						break;
					case 18:
						// The check builds a new graph each time, even when it fails, so the save
						// runs after any check that got that far. GetMPTopologyFile then decides
						// whether there is anything to write.
						CheckMpTopologyInternal(bForceMessageBox: true);
						if (topologyGraph != null)
						{
							SaveTopologyInfFile();
						}
						break;
					// Any other command on MpSystem goes to the base, and only this branch sets
					// result from a call.
					default:
						result = base.InvokeMenuCommand(source, commandId);
						break;
					}
				}
				else
				{
					// This walks up from the clicked node until it reaches a ProcessorBoard. The
					// command then goes to that board's own tree, because member boards handle
					// their own menus. If no ProcessorBoard is found, the result stays null.
					IHardwareNode parent = hardwareNode.Parent;
					IHardwareNode current = hardwareNode;
					IHardwareNode processorBoard = null;
					// Example: clicking an IOBoard below a ProcessorBoard below MpSystem first
					// moves current to the board, then finds it and stops, so the command goes to
					// that board's tree.
					do
					{
						if (current.HardwareType == "ProcessorBoard")
						{
							processorBoard = current;
							// Setting parent to null ends the do-while loop after this pass. The
							// continue jumps to the loop test, not to the top of the body.
							parent = null;
							continue;
						}
						current = parent;
						parent = parent.Parent;
					}
					while (parent != null);
					// A board tree that does not implement IContextMenuCallback leaves the result
					// null.
					if (processorBoard != null && processorBoard.HardwareTree is IContextMenuCallback contextMenuCallback)
					{
						result = contextMenuCallback.InvokeMenuCommand(source, commandId);
					}
				}
			}
			return result;
		}

		/// <summary>
		/// Does nothing without an MpSystem node or when the builder is not an
		/// MPHardwareNodesBuilder.
		/// </summary>
		public void RefreshNonControllableApplication()
		{
			if (!(FindMpNode() is SimpleHardwareNode hardwareNode))
			{
				return;
			}
			if (!(base.HardwareNodesBuilderInternal is MPHardwareNodesBuilder mPHardwareNodesBuilder))
			{
				return;
			}
			mPHardwareNodesBuilder.RefreshApplicationNodes(hardwareNode);
		}

		/// <summary>
		/// For hardware node sources, commands 1 and 6 are always enabled and the others follow the
		/// base. Non-hardware sources give false.
		/// </summary>
		public override bool GetMenuItemEnabled(object source, int commandId)
		{
			bool result = false;
			if (source is IHardwareNode)
			{
				switch (commandId)
				{
				case 1:
				case 6:
					result = true;
					break;
				default:
					result = base.GetMenuItemEnabled(source, commandId);
					break;
				}
			}
			return result;
		}

		/// <summary>
		/// source must be an IHardwareNode, or the first test throws NullReferenceException.
		/// MpSystem follows the base, a ProcessorBoard asks its own tree, and any other node type
		/// is hidden.
		/// </summary>
		public override bool GetMenuItemVisible(object source, int commandId)
		{
			bool result = false;
			if ((source as IHardwareNode).HardwareType == "MpSystem")
			{
				return base.GetMenuItemVisible(source, commandId);
			}
			if ((source as IHardwareNode).HardwareType == "ProcessorBoard" && (source as IHardwareNode).HardwareTree is IContextMenuCallback contextMenuCallback)
			{
				return contextMenuCallback.GetMenuItemVisible(source, commandId);
			}
			return result;
		}

		/// <summary>
		/// The five fixed entries are always available. GigalinkTopology becomes available once a
		/// topology check has built a graph.
		/// </summary>
		protected override bool HasPlatformInformationInternal(PlatformInformation poInformation)
		{
			bool result = false;
			switch (poInformation)
			{
			default:
				result = base.HasPlatformInformationInternal(poInformation);
				break;
			case PlatformInformation.InterfaceConnection:
			case PlatformInformation.Module:
			case PlatformInformation.ModuleName:
			case PlatformInformation.ProvidedConnection:
			case PlatformInformation.CanCreateIndexBasedProperties:
				result = true;
				break;
			case PlatformInformation.GigalinkTopology:
				result = topologyGraph != null;
				break;
			}
			return result;
		}

		protected override object GetPlatformInformationInternal(PlatformInformation poInformation)
		{
			object result = null;
			switch (poInformation)
			{
			case PlatformInformation.Module:
				result = 6;
				break;
			case PlatformInformation.ModuleName:
				result = Resources.PlatformTypeString;
				break;
			case PlatformInformation.GigalinkTopology:
				// GigalinkTopology yields null until a check has built a graph.
				if (topologyGraph != null)
				{
					result = topologyGraph.GetGridList();
				}
				break;
			case PlatformInformation.ProvidedConnection:
				// Connection details come from the first member. With no members, the default enum
				// value is returned.
				result = ((members != null && members.Count > 0) ? ((IPlatformInformation)members.Platforms.First()).GetPlatformInformation(poInformation) : default(ConnectionType));
				break;
			case PlatformInformation.InterfaceConnection:
				result = ((members != null && members.Count > 0) ? ((IPlatformInformation)members.Platforms.First()).GetPlatformInformation(poInformation) : default(InterfaceConnectionType));
				break;
			case PlatformInformation.CanCreateIndexBasedProperties:
				result = true;
				break;
			default:
				result = base.GetPlatformInformationInternal(poInformation);
				break;
			}
			return result;
		}

		/// <summary>
		/// ConfigurationMode, ConnectionState and IsAutomated from IMPConfiguration throw
		/// NotImplementedException.
		/// </summary>
		int IMPConfiguration.ConfigurationMode
		{
			get
			{
				throw new NotImplementedException();
			}
			set
			{
				throw new NotImplementedException();
			}
		}

		ConnectionState IMPConfiguration.ConnectionState => throw new NotImplementedException();

		/// <summary>
		/// Looks up a member's processor name by position or by platform name. Example: members P1
		/// named CPU_A and P2 named CPU_B give CPU_B for index 1 and for "p2", since name matching
		/// ignores case. A string that matches no member, or a matched member without a processor
		/// name, raises ArgumentOutOfRangeException.
		/// </summary>
		string IMPConfiguration.GetProcessorName(object index)
		{
			if (index is int)
			{
				int position = (int)index;
				if (Platforms.ElementAtOrDefault(position) != null)
				{
					// The explicit cast throws InvalidCastException when the member at that
					// position is not an IMultiprocessorMember.
					IMultiprocessorMember multiprocessorMember = (IMultiprocessorMember)Platforms.ElementAt(position);
					if (multiprocessorMember != null)
					{
						return multiprocessorMember.ProcessorName;
					}
				}
				else
				{
					// An index past the end throws a COMException with the range message. A
					// non-int and non-string index is not supported.
					throw new COMException(global::torneTec.PlatformManagement.PlatformObjects.Properties.Resources.IDS_EXCEPT_PROP_ARGUMENT_OUT_OF_RANGE);
				}
			}
			if (index is string sIndex)
			{
				string processorName = string.Empty;
				if (Platforms.Any((IPlatformObject x) => x.PoName.Equals(sIndex, StringComparison.CurrentCultureIgnoreCase)))
				{
					foreach (IPlatformObject platform in Platforms)
					{
						if (string.Equals(platform.PoName, sIndex, StringComparison.CurrentCultureIgnoreCase) && platform is IMultiprocessorMember multiprocessorMember2)
						{
							processorName = multiprocessorMember2.ProcessorName;
							break;
						}
					}
					if (string.IsNullOrEmpty(processorName))
					{
						throw new ArgumentOutOfRangeException();
					}
					return processorName;
				}
				throw new ArgumentOutOfRangeException();
			}
			throw new NotImplementedException();
		}

		bool IMPConfiguration.IsAutomated => throw new NotImplementedException();

		IPlatformObjectGroup IMPConfiguration.Platforms => members;

		PlatformType IMPConfiguration.SystemType
		{
			get
			{
				// Reports the first member's provided platform type, or Unknown when there are no
				// members. Assigned values are discarded.
				if (members.Count != 0)
				{
					return ((IPlatformObjectBase)members.Item(0)).ProvidedPlatformType;
				}
				return PlatformType.Unknown;
			}
			set
			{
			}
		}

		/// <summary>
		/// While the check is disabled, it reports success without looking at the members. When
		/// enabled, it runs silently without forcing message boxes, and it calls
		/// SaveTopologyInfFile whenever a graph exists, even after a failed check.
		/// </summary>
		bool IMPConfiguration.CheckMpTopology()
		{
			bool result = true;
			if (topologyCheckEnabled)
			{
				result = CheckMpTopologyInternal(bForceMessageBox: false, bSuppressDialog: true);
				if (topologyGraph != null)
				{
					SaveTopologyInfFile();
				}
			}
			return result;
		}

		private bool CheckMpTopologyInternal(bool bForceMessageBox, bool bSuppressDialog = false)
		{
			bool result = true;
			// The callback passed to the context answers true unless bSuppressDialog is set.
			using (base.MessageWrapper.CreateContext(NewMessageWithModuleName(new CheckTopologyStart(base.PoName), base.PoName), false, (bool b, IContext i) => (!bSuppressDialog) ? true : false))
			{
				// A fresh graph is built on each check, so the earlier result is lost even if this
				// check returns early. The resolver turns a board serial number into its processor
				// name, or gives "Unknown" for a board that is not a member.
				topologyGraph = new MPTopologyGraph(delegate(int serial)
				{
					// Matching compares the register info's serial string with the decimal text of
					// serial.
					IPlatformObject platform = Platforms.Where((IPlatformObject x) => ((IPlatformRegister)x).RegisterInfo.SerialNumber == serial.ToString()).FirstOrDefault();
					if (platform is IMultiprocessorMember processorMember)
					{
						return processorMember.ProcessorName;
					}
					return "Unknown";
				});
				// Both sides of this test check for Ready, so only the Ready state ever triggers
				// the warning. The check goes on after the warning is sent.
				if (members.FindAll((IPlatformObjectBase z) => (ProcessorState)(z as IPlatformInformation).GetPlatformInformation(PlatformInformation.ProcessorState) == ProcessorState.Ready || (ProcessorState)(z as IPlatformInformation).GetPlatformInformation(PlatformInformation.ProcessorState) == ProcessorState.Ready).Any())
				{
					base.MessageWrapper.SubmitAndForget(NewMessageWithModuleName(new TopologyCheckRunningApps(), base.PoName));
				}
				foreach (IPlatformObject member in members)
				{
					// The serial number must be a boxed uint. Convert.ToInt32 below throws
					// OverflowException for a serial above int.MaxValue.
					uint serialNumber = (uint)(member as IPlatformInformation).GetPlatformInformation(PlatformInformation.SerialNo);
					IEnumerable<KeyValuePair<int, int>> neighbours = null;
					try
					{
						object neighbourInformation = (member as IPlatformInformation).GetPlatformInformation(PlatformInformation.GigalinkNeighbours);
						if (neighbourInformation is BaseMessage)
						{
							BaseMessage msg = NewMessageWithModuleName(new TopologyCheckSkippedPrecondition(), base.PoName);
							msg.DialogFormat = (bForceMessageBox ? DialogFormat.MsgBoxOk : msg.DialogFormat);
							base.MessageWrapper.SubmitAndForget(msg);
							// If any member answers with a message in place of neighbour data, the
							// whole check is skipped and reported as passed. Members that were
							// already added stay in the new graph.
							return true;
						}
						neighbours = neighbourInformation as IEnumerable<KeyValuePair<int, int>>;
					}
					catch (ClibAccessException ex)
					{
						// A driver error fails the whole check with two messages, and the graph
						// keeps only the members added before it.
						base.MessageWrapper.SubmitAndForget(NewMessageWithModuleName(new ClibError(ex.DspErrorCode), base.PoName));
						BaseMessage errorMessage = NewMessageWithModuleName(new ErrorTopologyCheck(), base.PoName);
						errorMessage.DialogFormat = (bForceMessageBox ? DialogFormat.MsgBoxOk : errorMessage.DialogFormat);
						base.MessageWrapper.SubmitAndForget(errorMessage);
						return false;
					}
					catch (PlatformMessageException)
					{
						BaseMessage preconditionMessage = NewMessageWithModuleName(new TopologyCheckFailedPrecondition(), base.PoName);
						preconditionMessage.DialogFormat = (bForceMessageBox ? DialogFormat.MsgBoxOk : preconditionMessage.DialogFormat);
						base.MessageWrapper.SubmitAndForget(preconditionMessage);
						return false;
					}
					if (neighbours == null)
					{
						// A null neighbour list that does not throw still fails the check without
						// sending any message.
						return false;
					}
					int id = Convert.ToInt32(serialNumber);
					// The member's serial becomes its node id, and its neighbour pairs become that
					// node's port entries.
					topologyGraph.AddMember(id, neighbours);
				}
				// A true result from PerformDFS means some processor is linked to a board that is
				// not a member. In that case the check fails before connectivity is even looked
				// at.
				bool connectedToNonMembers = topologyGraph.PerformDFS();
				// Example trace line for a member with serial 1001 linked only on its second
				// entry: "1001: 0:0 1:1002 2:0 3:0". It lists the neighbour values in entry order.
				Trace.WriteLine("[MPPlatform] gigalink topology as follows:");
				foreach (KeyValuePair<int, MPTopologyNode> topologyMember in topologyGraph.Members)
				{
					// This assumes every node has at least four port entries. With fewer, the
					// indexing below throws.
					int[] ports = topologyMember.Value.Port2Neighbours.Select((KeyValuePair<int, int> x) => x.Value).ToArray();
					Trace.WriteLine(string.Format("[MPPlatform] {0}: 0:{1} 1:{2} 2:{3} 3:{4}", topologyMember.Key, ports[0], ports[1], ports[2], ports[3]));
				}
				if (!connectedToNonMembers)
				{
					// With no links to non-members, the result depends on whether every member is
					// reachable. Success and failure each send one message.
					result = topologyGraph.AllMembersConnected();
					if (!result)
					{
						BaseMessage notConnectedMessage = NewMessageWithModuleName(new TopologyCheckFailedNotConnected(), base.PoName);
						notConnectedMessage.DialogFormat = (bForceMessageBox ? DialogFormat.MsgBoxOk : notConnectedMessage.DialogFormat);
						base.MessageWrapper.SubmitAndForget(notConnectedMessage);
					}
					else
					{
						base.MessageWrapper.SubmitAndForget(NewMessageWithModuleName(new TopologySucceeded(), base.PoName));
					}
				}
				else
				{
					BaseMessage nonMembersMessage = NewMessageWithModuleName(new TopologyCheckFailedNonMembers(), base.PoName);
					nonMembersMessage.DialogFormat = (bForceMessageBox ? DialogFormat.MsgBoxOk : nonMembersMessage.DialogFormat);
					base.MessageWrapper.SubmitAndForget(nonMembersMessage);
					Trace.WriteLine("[MPPlatform] At least one processor is connected to a non mp member.");
					result = false;
				}
			}
			// The MpSystem node rereads GigalinkTopology only on paths that reach the end of the
			// using block, and the early returns inside the member loop skip it. First() throws
			// when no MpSystem node exists.
			List<string> list = new List<string>();
			list.Add("GigalinkTopology");
			((IHardwareProperties)base.Root.HardwareTree.FindNodes((IHardwareNode node) => node.HardwareType == "MpSystem").First()).UpdateProperties(list);
			return result;
		}

		bool IMPConfiguration.TopologyCheckEnabled
		{
			get
			{
				return topologyCheckEnabled;
			}
			set
			{
				topologyCheckEnabled = value;
			}
		}

		/// <summary>
		/// Null until Create has built the member collection, and null again after Dispose. Callers
		/// such as ClearFlash and Register enumerate it without a null check.
		/// </summary>
		public IEnumerable<IPlatformObject> Platforms
		{
			get
			{
				if (members == null)
				{
					return null;
				}
				return members.Platforms;
			}
		}

		/// <summary>
		/// The COM-facing interface gets the collection object itself rather than its Platforms
		/// sequence.
		/// </summary>
		IPlatformCollection IMultiprocessorPlatform.Platforms => members;

		public override void Register(IPlatformRegisterInfo registerInfo)
		{
			if (registerInfo != null)
			{
				foreach (IPlatformRegisterInfo child in registerInfo.Children)
				{
					// Each child registration is matched to a member by serial number written as a
					// decimal string. Then its ProcessorName configuration is applied.
					if (Platforms.FirstOrDefault((IPlatformObject x) => ((uint)(x as IPlatformInformation).GetPlatformInformation(PlatformInformation.SerialNo)).ToString().Equals(child.SerialNumber)) is IMultiprocessorMember multiprocessorMember && ((IDictionary<string, object>)child.Configuration).TryGetValue("ProcessorName", out var value))
					{
						// Example: a member with SerialNo 1001 matches a child whose SerialNumber
						// is exactly "1001". Its ProcessorName becomes the configured value, or
						// null when that value is not a string.
						multiprocessorMember.ProcessorName = (value as string);
					}
				}
			}
			else
			{
				// A null registration clears every member's processor name before the base
				// registration runs.
				foreach (IMultiprocessorMember item in Platforms.Cast<IMultiprocessorMember>())
				{
					item.ProcessorName = string.Empty;
				}
			}
			// The base registration runs in both branches, after the members are updated.
			base.Register(registerInfo);
		}

		protected override void Dispose(bool disposing)
		{
			// The verification helper is destroyed before the members, so no verification touches
			// a disposed member collection.
			if (disposing && !base.Disposed)
			{
				DestroyVerificationHelper();
				DestroyMemberCollection();
				if (automationFacade != null)
				{
					((DisposableClass)automationFacade).Dispose();
					automationFacade = null;
				}
				// The base is disposed only inside the guard, so a second Dispose call does
				// nothing here.
				base.Dispose(disposing);
			}
		}

		/// <summary>
		/// Writes the base hardware, then TopologyCheckEnabled, then one MEMBER element per
		/// ProcessorBoard in this platform's tree. Each MEMBER holds name, type, SubModuleNumber,
		/// the support-info properties and the IOBoards.
		/// </summary>
		public override void SerializeHardware(XmlNode parentNode)
		{
			base.SerializeHardware(parentNode);
			AppendSpecialMpTags(parentNode);
			IEnumerable<IHardwareNode> processorBoards = HardwareTreeInternal.FindNodes((IHardwareNode hwNode) => hwNode.HardwareType == "ProcessorBoard");
			PlatformXmlParser platformXmlParser = new PlatformXmlParser(global::torneTec.PlatformManagement.PlatformObjects.Properties.Resources.SupportInfoFile);
			IEnumerable<SupportInfoProperty> supportInfoProperties = null;
			// processorBoards.First() throws InvalidOperationException when the tree has no
			// ProcessorBoard.
			if (platformXmlParser != null && processorBoards != null)
			{
				// The support info property set is chosen from the first board's DSNumber with
				// "_NG" added. That set is then used for every board.
				string ethName = processorBoards.First().DSNumber + "_NG";
				supportInfoProperties = platformXmlParser.GetSupportInfoProperties(ethName);
			}
			// Without a property set for that name, no MEMBER element is written, although
			// TopologyCheckEnabled already was.
			if (supportInfoProperties == null)
			{
				return;
			}
			foreach (IHardwareNode item in processorBoards)
			{
				XmlNode memberNode = parentNode.OwnerDocument.CreateNode(XmlNodeType.Element, "MEMBER", null);
				// Name and Type are written only when the board's tree has an owning platform.
				// SubModuleNumber and the properties are written either way.
				IPlatformObject owningPlatform = item.HardwareTree.OwnerPlatform;
				if (owningPlatform != null)
				{
					XmlNode childNode = memberNode.OwnerDocument.CreateNode(XmlNodeType.Element, "Name", null);
					childNode.InnerText = ((owningPlatform.PoName != null) ? owningPlatform.PoName.ToString() : string.Empty);
					memberNode.AppendChild(childNode);
					childNode = memberNode.OwnerDocument.CreateNode(XmlNodeType.Element, "Type", null);
					childNode.InnerText = owningPlatform.ProvidedPlatformType.ToString();
					memberNode.AppendChild(childNode);
				}
				// SubModuleNumber comes from this multiprocessor platform's resource, so every
				// MEMBER carries the same value.
				AppendNodesToPlatform(memberNode);
				foreach (SupportInfoProperty supportInfoProperty in supportInfoProperties)
				{
					torneTec.InterfaceDefinitions.PlatformManagement.PlatformInterfaces.IHardwareProperty property = ((IHardwareProperties)item).GetProperty(supportInfoProperty.Name);
					// Properties that the board does not have are left out.
					if (property == null)
					{
						continue;
					}
					if (supportInfoProperty.Name.Equals("VcmModuleVersion"))
					{
						// VcmModuleVersion holds XML, so its inner XML is copied into the output.
						// Example: a child element in the value becomes a child of the
						// VcmModuleVersion node. XmlResolver is set to null so no external
						// entities get resolved.
						XmlTextReader xmlTextReader = new XmlTextReader(new StringReader(property.Value.ToString()));
						if (xmlTextReader == null)
						{
							continue;
						}
						xmlTextReader.XmlResolver = null;
						XmlNode versionNode = new XmlDocument().ReadNode(xmlTextReader);
						if (!string.IsNullOrEmpty(versionNode.InnerXml))
						{
							XmlNode propertyNode = parentNode.OwnerDocument.CreateNode(XmlNodeType.Element, supportInfoProperty.Name, null);
							propertyNode.InnerText = string.Empty;
							propertyNode.InnerXml = versionNode.InnerXml;
							memberNode.AppendChild(propertyNode);
						}
					}
					else if (CheckValueToWriteIntoSupportFile(supportInfoProperty.Name, property.Value))
					{
						// Values other than VcmModuleVersion must pass
						// CheckValueToWriteIntoSupportFile. Each accepted value is wrapped as a
						// new hardware property, formatted with the set's format string through
						// XGridFormatProvider, and trimmed.
						torneTec.InterfaceDefinitions.PlatformManagement.PlatformInterfaces.IHardwareProperty hardwareProperty = HardwarePropertyFactory.GetNew(property.Value, null, null);
						XmlNode propertyNode = parentNode.OwnerDocument.CreateNode(XmlNodeType.Element, supportInfoProperty.Name, null);
						string innerText = string.Format(new XGridFormatProvider(), supportInfoProperty.Format, hardwareProperty);
						propertyNode.InnerText = innerText.Trim();
						memberNode.AppendChild(propertyNode);
					}
				}
				// An IOBoards element is added only when the member's tree contains IOBoard nodes.
				IEnumerable<IHardwareNode> ioBoards = item.HardwareTree.FindNodes((IHardwareNode hwNode) => hwNode.HardwareType == "IOBoard");
				if (ioBoards != null && ioBoards.Count() > 0)
				{
					XmlNode ioBoardsNode = parentNode.OwnerDocument.CreateNode(XmlNodeType.Element, "IOBoards", null);
					SupportInfoSerializer.Serialize(platformXmlParser, ioBoards, ioBoardsNode, false);
					memberNode.AppendChild(ioBoardsNode);
				}
				parentNode.AppendChild(memberNode);
			}
		}

		private void AppendSpecialMpTags(XmlNode mpSpecialNodes)
		{
			XmlNode xmlNode = mpSpecialNodes.OwnerDocument.CreateNode(XmlNodeType.Element, "TopologyCheckEnabled", null);
			// Written as True or False, ahead of the MEMBER elements.
			xmlNode.InnerText = (topologyCheckEnabled ? "True" : "False");
			mpSpecialNodes.AppendChild(xmlNode);
		}

		private void AppendNodesToPlatform(XmlNode mpNode)
		{
			XmlNode xmlNode = mpNode.OwnerDocument.CreateNode(XmlNodeType.Element, "SubModuleNumber", null);
			xmlNode.InnerText = GetSubModuleNumber().ToString();
			mpNode.AppendChild(xmlNode);
		}

		/// <summary>
		/// With no members the loop does not run and the result is true.
		/// </summary>
		public bool ClearFlash(FlashOption options)
		{
			bool result = true;
			foreach (IPlatformObject platform in Platforms)
			{
				// Every member is cleared even after one of them fails. The result is true only if
				// all of them succeed.
				result &= (platform as IFlashSupportingPlatform).ClearFlash(options);
			}
			return result;
		}

		/// <summary>
		/// Taken from the first member only. With no members, First() throws
		/// InvalidOperationException.
		/// </summary>
		public FlashOption Options => (Platforms.First() as IFlashSupportingPlatform).Options;

		public IDictionary<string, string> RTApplicationsInFlash
		{
			get
			{
				Dictionary<string, string> dictionary = new Dictionary<string, string>();
				foreach (IPlatformObject platform in Platforms)
				{
					KeyValuePair<string, string> keyValuePair = (platform as IFlashSupportingPlatform).RTApplicationsInFlash.FirstOrDefault();
					// Each member gives its first flash entry. Members with no entry are skipped,
					// and a later member with the same key replaces the earlier value.
					if (keyValuePair.Key != null)
					{
						dictionary[keyValuePair.Key] = keyValuePair.Value;
					}
				}
				return dictionary;
			}
		}

		public IIniFile GetMPTopologyFile()
		{
			IniFile iniFile = null;
			// A graph that is already present and connected is used again as it stands. Otherwise
			// a silent check runs first, and no file is made if that check fails.
			if ((topologyGraph != null && topologyGraph.AllMembersConnected()) || (CheckMpTopologyInternal(bForceMessageBox: false, bSuppressDialog: true) && topologyGraph != null))
			{
				// SaveTopologyInfFile replaces the Path before each write.
				iniFile = new IniFile("Topology.inf");
				Dictionary<int, string> memberNames = new Dictionary<int, string>();
				Dictionary<int, string> processorNames = new Dictionary<int, string>();
				foreach (IPlatformObject member in members)
				{
					// Members that lack SerialNo or ProcessorName get no section, and ports linked
					// to them are written as NC.
					if (member is IPlatformInformation platformInformation && platformInformation.HasPlatformInformation(PlatformInformation.SerialNo) && platformInformation.HasPlatformInformation(PlatformInformation.ProcessorName))
					{
						object serialNumber = platformInformation.GetPlatformInformation(PlatformInformation.SerialNo);
						// Serial numbers are stored as uint and turned into int keys so they match
						// the ids in the topology graph. Two members with the same serial would
						// make Add throw.
						int key = (int)(uint)serialNumber;
						memberNames.Add(key, member.PoName);
						object processorName = platformInformation.GetPlatformInformation(PlatformInformation.ProcessorName);
						processorNames.Add(key, (string)processorName);
					}
				}
				// Layout example for MP1 with members A and B. Section MPSystems holds System=MP1.
				// Section MP1 holds Type=MULTIPROCESSOR, CheckComPorts=Disabled, SystemMember=A
				// and SystemMember=B. Sections A and B follow, each with ProcessorName and one
				// PortN line per port entry.
				Section section = new Section("MPSystems");
				iniFile.AddSection(section);
				section.AddProperty(new KeyValuePair<string, string>("System", base.PoName));
				section = new Section(base.PoName);
				iniFile.AddSection(section);
				section.AddProperty(new KeyValuePair<string, string>("Type", "MULTIPROCESSOR"));
				section.AddProperty(new KeyValuePair<string, string>("CheckComPorts", "Disabled"));
				foreach (int serial in memberNames.Keys)
				{
					if (memberNames.TryGetValue(serial, out var memberName))
					{
						section.AddProperty(new KeyValuePair<string, string>("SystemMember", memberName));
					}
				}
				foreach (int serial in memberNames.Keys)
				{
					if (!memberNames.TryGetValue(serial, out var memberName))
					{
						continue;
					}
					section = new Section(memberName);
					iniFile.AddSection(section);
					string processorName = string.Empty;
					if (!processorNames.TryGetValue(serial, out processorName))
					{
						continue;
					}
					section.AddProperty(new KeyValuePair<string, string>("ProcessorName", processorName));
					// A member missing from the graph gets a section with only its ProcessorName.
					if (!topologyGraph.Members.TryGetValue(serial, out var topologyNode))
					{
						continue;
					}
					// portIndex counts entries in enumeration order, so the first entry is written
					// as Port0 whatever its key.
					int portIndex = 0;
					int neighbourPort = 0;
					foreach (KeyValuePair<int, int> port2Neighbour in topologyNode.Port2Neighbours)
					{
						string neighbourName = string.Empty;
						// A neighbour value of 0 means the port is not connected, and it is
						// written as "NC". Example: if port 2 links to member "B" on its port 1,
						// the line is Port2=B:1.
						if (port2Neighbour.Value != 0)
						{
							memberNames.TryGetValue(port2Neighbour.Value, out neighbourName);
							// The key is the neighbour's port. If a member's name is not found,
							// the port is also written as "NC".
							neighbourPort = port2Neighbour.Key;
						}
						string text = ((port2Neighbour.Value != 0 && !string.IsNullOrEmpty(neighbourName)) ? (neighbourName + ":" + neighbourPort) : "NC");
						section.AddProperty(new KeyValuePair<string, string>("Port" + portIndex, text));
						portIndex++;
					}
				}
			}
			return iniFile;
		}

		internal bool SaveTopologyInfFile()
		{
			bool result = false;
			// TORNETEC_CONFIG adds a second target folder. It does not replace the folder under
			// application data.
			string configPath = Environment.GetEnvironmentVariable("TORNETEC_CONFIG");
			string path = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
			if (string.IsNullOrEmpty(path))
			{
				// ALLUSERSPROFILE is used only when CommonApplicationData resolves to nothing. In
				// that case the path adds the "Application Data" level by hand.
				path = Environment.GetEnvironmentVariable("ALLUSERSPROFILE");
				if (!string.IsNullOrEmpty(path))
				{
					path += "\\Application Data\\torneTec\\PlatformManagement\\Topology.inf";
				}
			}
			else
			{
				// Example: if the shared data folder is D:\Data, the target is
				// D:\Data\torneTec\PlatformManagement\Topology.inf.
				path += "\\torneTec\\PlatformManagement\\Topology.inf";
			}
			// The file is written to every location that resolves, which can mean both the config
			// folder and the shared application data folder. The result shows whether the last
			// write was attempted, not whether it succeeded.
			if (!string.IsNullOrEmpty(configPath) || !string.IsNullOrEmpty(path))
			{
				try
				{
					// GetMPTopologyFile may run a fresh silent topology check. A null file means
					// that check failed, and then nothing is written and result stays false.
					IIniFile iniFile = GetMPTopologyFile();
					if (iniFile != null)
					{
						if (!string.IsNullOrEmpty(configPath))
						{
							// The file name is appended to the config folder before writing.
							configPath += "\\Topology.inf";
							base.MessageWrapper.Submit(NewMessageWithModuleName(new TopologyInfLocation(configPath), base.PoName));
							iniFile.Path = configPath;
							IniFileWriter.Write(iniFile, false);
							result = iniFile != null;
						}
						if (!string.IsNullOrEmpty(path))
						{
							base.MessageWrapper.Submit(NewMessageWithModuleName(new TopologyInfLocation(path), base.PoName));
							iniFile.Path = path;
							IniFileWriter.Write(iniFile, false);
							result = iniFile != null;
						}
					}
				}
				catch (Exception)
				{
					// Any exception, whether from the check, the file build or a write, is
					// reported once. A write to the config folder that already happened stays
					// done, and result keeps its value.
					base.MessageWrapper.Submit(NewMessageWithModuleName(new ExceptionWhileWritingTopologyInf(), base.PoName));
				}
			}
			else
			{
				// Reached only when neither location resolves.
				base.MessageWrapper.Submit(NewMessageWithModuleName(new TopologyInfSkipped(), base.PoName));
			}
			return result;
		}

		public IDictionary<string, IEnumerable<Pair<string, string>>> GetProcessorNames()
		{
			throw new NotImplementedException();
		}

		/// <summary>
		/// Wraps this platform and the requested names in a ProcessorNameForest and lets the
		/// ProcessorNameEditingProvider feature apply it. It returns false when that feature is
		/// missing.
		/// </summary>
		public bool SetProcessorNames(IDictionary<string, IEnumerable<Pair<string, string>>> processorNames)
		{
			bool result = false;
			if (base.FeatureManager.GetFeature(PlatformManagementConstants.ProcessorNameEditingProvider) is IProcessorNameEditingProvider processorNameEditingProvider)
			{
				ProcessorNameForest forest = new ProcessorNameForest(this, processorNames);
				result = processorNameEditingProvider.ApplyProcessorNames(forest);
			}
			return result;
		}

		/// <summary>
		/// Unlike the two-argument overload, every command on MpSystem goes straight to the base
		/// together with its data.
		/// </summary>
		public override object InvokeMenuCommand(object source, int commandId, object data)
		{
			object result = null;
			if (source is IHardwareNode hardwareNode)
			{
				if (hardwareNode.HardwareType == "MpSystem")
				{
					result = base.InvokeMenuCommand(source, commandId, data);
				}
				else
				{
					// This uses the same upward walk as the two-argument overload, but it hands
					// the command on through IContextMenuCallback2 so that the data can travel
					// with it.
					IHardwareNode parent = hardwareNode.Parent;
					IHardwareNode current = hardwareNode;
					IHardwareNode processorBoard = null;
					do
					{
						if (current.HardwareType == "ProcessorBoard")
						{
							processorBoard = current;
							parent = null;
							continue;
						}
						current = parent;
						parent = parent.Parent;
					}
					while (parent != null);
					// Only a board tree that implements IContextMenuCallback2 receives the
					// command. Otherwise the result is null.
					if (processorBoard != null && processorBoard.HardwareTree is IContextMenuCallback2 contextMenuCallback)
					{
						result = contextMenuCallback.InvokeMenuCommand(source, commandId, data);
					}
				}
			}
			return result;
		}
	}
}
