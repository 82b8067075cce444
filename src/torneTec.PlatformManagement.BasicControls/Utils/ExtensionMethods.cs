//**********************************************************************************
// ExtensionMethods.cs
//----------------------------------------------------------------------------------
// Some methods which simplifies the handling of the instances.
//**********************************************************************************

using System;
using System.Windows;
using System.Windows.Threading;

namespace torneTec.PlatformManagement.BasicControls.Utils
{
    public static class ExtensionMethods
    {
        /// <summary>
        /// One empty action stored once and shared by every Refresh call.
        /// </summary>
        private static Action EmptyDelegate = delegate() { };

        public static void Refresh(this UIElement uiElement)
        {
            // Invoke is synchronous. It returns only after the dispatcher has run this no-op at
            // Render priority, so operations queued at Render priority or higher are processed
            // first, pending layout and rendering included.
            uiElement.Dispatcher.Invoke(DispatcherPriority.Render, EmptyDelegate);
        }
    }
}
