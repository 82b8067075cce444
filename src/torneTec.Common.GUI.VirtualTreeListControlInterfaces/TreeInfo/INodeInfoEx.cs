using System.Collections.Generic;

namespace torneTec.Common.GUI.VirtualTreeListControlInterfaces.TreeInfo
{
    /// <summary>
    /// A row of the tree list with its item; implemented by <see cref="NodeInfo{T}"/>.
    /// </summary>
    public interface INodeInfoEx<T> : INodeInfo
    {
        T Tag { get; }

        List<T> GetPath();

        int GetUpdatedIndex(List<T> pathToNode = null);

        void ExpandPath(bool selectFirstNode = false);

        INodeInfoEx<T> GetFirstReachableParent();
    }
}
