/*
 * Callback signature reporting a status text for the item identified by a Guid.
 */
using System;

namespace torneTec.PlatformManagement.BasicControls.Controls.UpdateFirmware
{
    public delegate void StatusListenerDelegate(Guid itemID, string status);
}
