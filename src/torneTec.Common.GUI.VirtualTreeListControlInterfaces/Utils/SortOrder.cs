/*
 * Sort directions, where None stands for no sorting.
 */
namespace torneTec.Common.GUI.VirtualTreeListControlInterfaces.Utils
{
    public enum SortOrder
    {
        None,
        Ascending,
        Descending
    }
}
