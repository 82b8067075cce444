using System;
using System.Runtime.InteropServices;
using System.ComponentModel;

namespace torneTec.PlatformManagement.Automation.BaseInterfaces
{
    /// <summary>
    /// IPmEditableBoardNameOwningHardwareElement Interface
    /// </summary>
    [ComVisible(false)]
    [Description("IPmEditableBoardNameOwningHardwareElement Interface")]
    public interface IPmEditableBoardNameOwningHardwareElement
    {
        /// <summary>
        /// Gets the board name.
        /// </summary>
        /// <value>The name of the board.</value>
        String BoardName { [Description("Gets the board name.")] get; }

        /// <summary>
        /// Sets the name of the board.
        /// </summary>
        /// <param name="Name">The name.</param>
        void SetBoardName(String Name);
        
    }
}
