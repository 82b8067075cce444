using torneTec.Common.XILAPIInterfaces.Interfaces.Model;
using torneTec.InterfaceDefinitions.PlatformManagement;
using torneTec.InterfaceDefinitions.PlatformManagement.Assignment;
using torneTec.InterfaceDefinitions.PlatformManagement.PlatformInterfaces;
using torneTec.PlatformManagement.PlatformObjects.Utils;
using torneTec.PlatformManagement.Platforms;
using torneTec.PlatformManagement.Platforms.Messages;
using torneTec.PlatformManagement.Properties;
using System;
using System.ComponentModel;

namespace torneTec.PlatformManagement.PlatformObjects.HardwareNodes
{
  /// <summary>
  /// This class provides a specific implementation to build up the hardware node structure for the XIL API.
  /// </summary>
  public class XILHardwareNodesBuilder : HardwareNodesBuilder
  {
    /// <summary>
    /// Constructor for IHardwareNodeBuilder
    /// More than one modify handlers and position update handlers can be registered for each hardware node.
    /// The functions should keep themselves programmed to be re-entrant to ensure 
    /// proper operation when more than one modify handler or position updater is registered for each hardware node.
    /// </summary>
    /// <param name="platform">The associated platform</param>
    /// <param name="xmlParser">XmlParser which parses the node information at the specific xml file</param>
    /// <param name="uniqueStringGetter">Name object generator which returns unique names for hardware node objects.</param>
    /// <param name="modifyHandler">The modify handler which is called if a value has changed.</param>
    /// <param name="propertiesUpdatedHandler">The event handler which is informed if properties are updated.</param>
    public XILHardwareNodesBuilder(IPlatformObject platform, PlatformXmlParser xmlParser, Func<string, string> uniqueStringGetter, Func<HardareNodeModifyReason, IHardwareNode, object, bool> modifyHandler, EventHandler<PropertiesUpdatedEventArgs> propertiesUpdatedHandler):
      base(platform, xmlParser, uniqueStringGetter, modifyHandler, propertiesUpdatedHandler)
    {
    }

    #region IModularHardwareNodesBuilder Member

    /// <summary>
    /// Create the hardware node structure of the XIL API perspective
    /// </summary>
    /// <returns>The root node of the hardware node structure.</returns>
    public override IHardwareNode CreateHardwareNodes()
    {
      SimpleHardwareNode startNode = this.CreateRootNode();
      // The root is expected to have hardware type "Interface", which is what makes CreateSubNodes
      // add the processor board below it.
      this.CreateSubNodes(startNode);

      return startNode;  
    }

    /// <summary>
    /// Refreshes the hardware nodes based on the specified hardware node
    /// </summary>
    /// <param name="startNode">Hardware node with which the refresh starts</param>
    public override void RefreshHardwareNodes(IHardwareNode startNode)
    {
      IHardwareTree hardwareTree = this.OwnerPlatform as IHardwareTree;
      if (hardwareTree != null)
      {
        SimpleHardwareNode hardwareNode = hardwareTree.Root as SimpleHardwareNode;
        if (hardwareNode != null)
        {
          // The tree is rebuilt from the existing root, so the root node identity stays the same
          // while its children are recreated. The startNode argument is ignored.
          hardwareNode.RemoveAll();
          this.CreateSubNodes(hardwareNode);
        }
      }
    }

    #endregion

    #region private methodes

    /// <summary>
    /// Create the simulation node
    /// </summary>
    /// <returns>The simulation node or null if not initilized.</returns>
    internal SimpleHardwareNode CreateSimulationNode()
    {
      // Assumes the owner is a XIL API platform. Any other owner makes the property access below
      // throw.
      XILAPIPlatform ximApi = this.OwnerPlatform as XILAPIPlatform;
      SimpleHardwareNode newNode = null;

      // No simulation node is created until a configuration is loaded and the API state is known.
      // Callers must handle a null result.
      if (ximApi.XILAPIAccessInternal.ApiConfiguration != null &&
        ximApi.XILAPIAccess.State != torneTec.Common.XILAPIInterfaces.Enums.APIState.Unkown)
      {
        newNode = this.NewSimpleHardwareNode("XILAPISimulation", (property) =>
        {
          // The getter re-checks the configuration because it can be unloaded after the node
          // exists. Unknown properties yield an empty string.
          object result = String.Empty;
          switch (property)
          {
            case ("ConfigurationName"):
              result = ximApi.XILAPIAccessInternal.ApiConfiguration != null ? ximApi.XILAPIAccessInternal.ApiConfiguration.FileName : String.Empty;
              break;
            case ("XILAPISimulationState"):
              result = ximApi.XILAPIAccess.State;
              break;
            case ("ConfigurationFullPath"):
              result = ximApi.XILAPIAccessInternal.ApiConfiguration != null ? ximApi.XILAPIAccessInternal.ApiConfiguration.FullPath : String.Empty;
              break;
          }
          return result;
        });
        // The node name is fixed at creation time. A later configuration change only shows up
        // after RefreshHardwareNodes.
        newNode.Name = ximApi.XILAPIAccessInternal.ApiConfiguration.FileName;
      }

      return newNode;
    }

    /// <summary>
    /// Create the processor node
    /// </summary>
    /// <returns>The processor node</returns>
    protected override SimpleHardwareNode CreateProcessorNode()
    {
      XILAPIPlatform ximApi = this.OwnerPlatform as XILAPIPlatform;
      AdvancedHardwareNode<IPlatformObject> hardwareNode =   AdvancedHardwareNodeFactory<IPlatformObject>.GetNew(this.NewId(), this.OwnerPlatform as IHardwareTree, this.modifyHandler, (prop) =>
      {
        // Unknown properties yield null here, unlike the simulation node, which yields an empty
        // string.
        object result = null;
        IPlatformInformation platformInformation = this.OwnerPlatform as IPlatformInformation;
        try
        {
          // Missing API info or platform information raises a NullReferenceException. It is caught
          // below, so the property reads as null instead of failing the tree.
          if (ximApi != null)
          {
            switch (prop)
            {
              case ("Description"):
                result = platformInformation.GetPlatformInformation(PlatformInformation.Description);
                break;
              case ("NetClient"):
                result = platformInformation.GetPlatformInformation(PlatformInformation.NetClient);
                break;
              case ("ApplicationFullPath"):
                result = ximApi.XILAPIAccess.ApiConfiguration == null ? String.Empty : ximApi.XILAPIAccess.ApiConfiguration.FullPath;
                break;
              case ("ApplicationName"):
                result = ximApi.XILAPIAccess.ApiConfiguration == null ? String.Empty : ximApi.XILAPIAccess.ApiConfiguration.FileName;
                break;
              case ("PlatformType"):
              // Both keys report the same localized platform type text.
              case("MainboardType"):
                result = Resources.PlatformType_XIL_API;
                break;
              case ("PlatformName"):
                result = this.OwnerPlatform.PoName;
                break;
              case ("DisplayName"):
                result = this.OwnerPlatform.PoDisplayName;
                break;
              case ("XILAPIVendorName"):
                result = ximApi.XILAPIAccess.ApiInfo.MAPortIdentifier.VendorName;
                break;
              case ("XILAPIProductName"):
                result = ximApi.XILAPIAccess.ApiInfo.MAPortIdentifier.ProductName;
                break;
              case ("XILAPIVersion"):
                result = ximApi.XILAPIAccess.ApiInfo.MAPortIdentifier.Version;
                break;
              case ("XILAPIProductVersion"):
                result = ximApi.XILAPIAccess.ApiInfo.MAPortIdentifier.ProductVersion;
                break;
            }
          }
        }
        catch (NullReferenceException)
        { 
          // platform can be null 
        }
        return result;
      }, this.propertiesUpdatedHandler, this.OwnerPlatform);
      hardwareNode.DSNumber = "XILAPI";
      return hardwareNode;
    }

    /// <summary>
    /// Create the sub node for the given parent
    /// </summary>
    protected override void CreateSubNodes(SimpleHardwareNode parent)
    {
      SimpleHardwareNode processorNode = null;
      // Recursion stops at "ProcessorBoard". Its only child is the optional simulation node, and
      // other hardware types get no children.
      switch (parent.HardwareType)
      {
        case ("Interface"):
          processorNode = this.CreateProcessorNode();
          // The type must be set before the recursive call, because the switch dispatches on it.
          processorNode.HardwareType = "ProcessorBoard";
          this.InsertHardwareNode(processorNode, parent);
          this.CreateSubNodes(processorNode);
          break;
        case ("ProcessorBoard"):
          SimpleHardwareNode simulationNode = this.CreateSimulationNode();
          if (simulationNode != null)
          {
            simulationNode.HardwareType = "XILAPISimulation";
            this.InsertHardwareNode(simulationNode, parent);
          }
          break;
      }
    }

    #endregion

    #region IDisposable implementation

    /// <summary>
    /// Releases the resources of the builder.
    /// </summary>
    protected override void Dispose(Boolean disposing)
    {
      base.Dispose(disposing);
    }

    #endregion
  }
}
