/*
 * Callback type that receives the new pinned state as a single boolean.
 */
namespace torneTec.Visualization.Layouter
{
    internal delegate void PinnedStateChangedEventHandler(bool bState);
}
