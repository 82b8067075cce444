using System;
using System.CodeDom.Compiler;

using System.Runtime.InteropServices;

using torneTec.Common.Types.InterfaceGenerator;

using torneTec.PlatformManagement.Automation.Internal;

namespace torneTec {
   namespace PlatformManagement {
      using Automation;
      namespace Automation {
         /// <summary>
         /// Interface for accessing an application part.
         /// </summary>
         [GeneratedCode("DispatchInterfaceGenerator.exe", "3.0.0.17"),
          ComVisible(true),
          Guid("9B903346-799D-40D3-A407-234A540AD86D"),
          InterfaceType(ComInterfaceType.InterfaceIsIDispatch),
          System.ComponentModel.Description("Interface for accessing an application part.")]
         public interface IPmApplicationPart {
            /// <summary>
            /// Gets the application part ID generated at compile time.
            /// </summary>
            [MethodOrigin(typeof(IPmApplicationPartInternal))]
            string ID {
               [System.ComponentModel.Description("Gets the application part ID generated at compile time.")]
               get;
            }
            /// <summary>
            /// Gets the name of the real-time application.
            /// </summary>
            [MethodOrigin(typeof(IPmApplicationPartInternal))]
             string Name {
               [System.ComponentModel.Description("Gets the name of the real-time application.")]
               get;
            }
            /// <summary>
            /// Gets the run-time ID of the application part generated during application load.
            /// </summary>
            [MethodOrigin(typeof(IPmApplicationPartInternal))]
             uint RuntimeID {
               [System.ComponentModel.Description("Gets the run-time ID of the application part generated during application load.")]
               get;
            }
            /// <summary>
            /// Gets the IP address of the processing unit running the application part.
            /// </summary>
            [MethodOrigin(typeof(IPmApplicationPartInternal))]
             string IPAddress {
               [System.ComponentModel.Description("Gets the IP address of the processing unit running the application part.")]
               get;
            }
            /// <summary>
            /// Gets the state of the real-time application.
            /// </summary>
            [MethodOrigin(typeof(IPmApplicationPartInternal))]
             ApplicationState State {
               [System.ComponentModel.Description("Gets the state of the real-time application.")]
               get;
            }
            /// <summary>
            /// Gets the supported property collection of the realtimeapplication properties.
            /// </summary>
            [MethodOrigin(typeof(IPmApplicationPartInternal))]
             IPmProperties Properties {
               [System.ComponentModel.Description("Gets the supported property collection of the realtimeapplication properties.")]
               get;
            }
         }
      }
   }
}
