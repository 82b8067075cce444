using System;
using System.Linq;

namespace torneTec.Common.GUI.VirtualTreeListControlInterfaces.ContextMenuModel
{
    /// <summary>
    /// A context menu command made of delegates, each called with one row. Given several rows
    /// (an object[]), it is supported and can execute when it can for one of them, and runs on
    /// each that it can execute for. Without a delegate, a command can execute and is supported.
    /// </summary>
    public class DelegateCommand : ITreeMultiCommand
    {
        private readonly Action<object, object> execute;
        private readonly Func<object, object, bool> canExecute;
        private readonly Func<object, object, bool> isSupported;

        public DelegateCommand(Action<object, object> execute, Func<object, object, bool> canExecute = null,
            Func<object, object, bool> isSupported = null)
        {
            this.execute = execute;
            this.canExecute = canExecute;
            this.isSupported = isSupported;
        }

        public bool IsSupported(object sender, object node)
        {
            return Nodes(node).Any(n => isSupported == null || isSupported(sender, n));
        }

        public bool CanExecute(object sender, object node)
        {
            return Nodes(node).Any(n => canExecute == null || canExecute(sender, n));
        }

        public bool IsChecked(object sender, object node)
        {
            return false;
        }

        public void Execute(object sender, object node)
        {
            foreach (var n in Nodes(node).ToList())
            {
                if (canExecute == null || canExecute(sender, n))
                {
                    execute?.Invoke(sender, n);
                }
            }
        }

        private static object[] Nodes(object node)
        {
            return node as object[] ?? new[] { node };
        }
    }
}
