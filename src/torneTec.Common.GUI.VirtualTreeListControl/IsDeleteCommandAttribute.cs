/*
 * Marker attribute with no members; only its presence carries meaning.
 */
using System;

namespace torneTec.Common.GUI.VirtualTreeListControl
{
    public class IsDeleteCommandAttribute : Attribute
    { }
}
