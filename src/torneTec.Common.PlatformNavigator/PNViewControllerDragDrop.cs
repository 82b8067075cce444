/*
 * Decides whether files dragged over the platform tree may be dropped on a node, and then delivers
 * them. DragOver shows Copy only when the first item under the cursor is a platform node whose
 * source hardware type is ProcessorBoard or MpSystem, the data is a file list and drops are
 * enabled. In that case it also records the key state. DragDrop repeats those checks and uses the
 * recorded key state to pick a handler. A left-button drag calls the constructor's functor, and a
 * right-button drag calls RightMouseKeyDropOnFunctor with the drop point. It then clears the
 * recorded state.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;

using torneTec.Common.TreeView;
using torneTec.Common.Foundation.GUIInterfaces;
using torneTec.Common.Foundation.GUIDataStructures;
using torneTec.Common.Foundation.BasicDataStructures.Containers;
using torneTec.Common.Foundation.BasicDataStructureInterfaces;
using torneTec.InterfaceDefinitions.PlatformManagement.Internal;
using torneTec.InterfaceDefinitions.PlatformManagement.PlatformInterfaces;

namespace torneTec.Common.PlatformNavigator
{
    internal class PNViewControllerDragDrop : IViewControllerDragDrop
    {
        /// <summary>
        /// This holds the KeyState from the last DragOver that qualified for Copy. It stays 0 when
        /// no such DragOver happened, and then DragDrop calls no functor.
        /// </summary>
        private int lastDetectedKeyState = 0;
        /// <summary>
        /// Bit masks for DragEventArgs.KeyState: 1 is the left mouse button and 2 is the right
        /// mouse button.
        /// </summary>
        private int LEFT_MOUSE_KEY = 1; 
        private int RIGHT_MOUSE_KEY = 2;
        /// <summary>
        /// Called for left-button drops with the target node and the dropped file paths.
        /// </summary>
        private Action<IPlatformNode, string[]> dropOnFunctor;
        internal PNViewControllerDragDrop(Action<IPlatformNode, string[]> dropOnFunctor)
        {
            this.dropOnFunctor = dropOnFunctor;
        }

        #region IViewControllerDragDrop Members

        /// <summary>
        /// When true, DragOver never offers Copy and DragDrop calls no functor.
        /// </summary>
        internal bool DragDropDisabled { get; set; }

        public void DragOver(object sender, ViewControllerEventArgs eA)
        {
            TreeView<object>? t = sender as TreeView<object>;
            DragEventArgs? de = eA.OriginalEventArgs as DragEventArgs;
            if ((null != t) && (null != de))
            {
                // Scroll is the default, so any target or data that fails the checks below gets no
                // Copy feedback.
                de.Effect = DragDropEffects.Scroll;
                IDropOnDescription<object>? dropOnDesc = eA.Info!.Query("AtPoint", "DropOnDescription") as IDropOnDescription<object>;
                if (dropOnDesc != null)
                {
                    object? obj = null;
                    if (dropOnDesc.HasDropOn(ref obj) && (null != obj))
                    {
                        Set<object>? set = obj as Set<object>;
                        if (null != set)
                        {
                            // Only the first element of the drop-on set is considered.
                            IPlatformNode? pnode = set.FirstOrDefault() as IPlatformNode;
                            if (null != pnode)
                            {
                                IHardwareNode? pnodeHardwareNode = pnode.Source as IHardwareNode;
                                // With conversion allowed, a file drag yields a string array of
                                // paths.
                                Object? filesToDropObj = (Object)de.Data!.GetData("FileDrop", true);
                                // Only these two hardware types accept dropped files.
                                if (pnodeHardwareNode!.HardwareType == "ProcessorBoard" || pnodeHardwareNode.HardwareType == "MpSystem")
                                {
                                    if (filesToDropObj is String[] && !DragDropDisabled)
                                    {
                                        // The key state is recorded here because DragDrop fires
                                        // after the mouse button is released, when KeyState no
                                        // longer shows which button was dragging.
                                        lastDetectedKeyState = de.KeyState;
                                        if ((de.AllowedEffect & DragDropEffects.Copy) == DragDropEffects.Copy)
                                        {
                                            de.Effect = DragDropEffects.Copy;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The getter is private, so only this class can invoke it. It receives the files, the
        /// node, and the drop point in screen coordinates.
        /// </summary>
        internal Action<string[], IPlatformNode, Point>? RightMouseKeyDropOnFunctor { private get; set; }
        public void DragDrop(object sender, ViewControllerEventArgs eA)
        {
            TreeView<object>? t = sender as TreeView<object>;
            DragEventArgs? de = eA.OriginalEventArgs as DragEventArgs;
            if ((null != t) && (null != de))
            {

                IDropOnDescription<object>? dropOnDesc = eA.Info!.Query("AtPoint", "DropOnDescription") as IDropOnDescription<object>;
                if (dropOnDesc != null)
                {
                    object? obj = null;
                    if (dropOnDesc.HasDropOn(ref obj) && (null != obj))
                    {
                        Set<object>? set = obj as Set<object>;
                        if (null != set)
                        {
                            IPlatformNode? pnode = set.FirstOrDefault() as IPlatformNode;
                            if (null != pnode)
                            {
                                // Copy must be among the source's allowed effects before any
                                // handler is considered.
                                if ((de.AllowedEffect & DragDropEffects.Copy) == DragDropEffects.Copy)
                                {
                                    Object? filesToDropObj = (Object)de.Data!.GetData("FileDrop", true);
                                    IHardwareNode ptype = (pnode.Source as IHardwareNode)!;
                                    if (ptype.HardwareType == "ProcessorBoard" || ptype.HardwareType == "MpSystem")
                                    {
                                        if (filesToDropObj is String[] && !DragDropDisabled)
                                        {
                                            // The left button takes precedence: with key state 3
                                            // (both buttons), only dropOnFunctor runs.
                                            if ((lastDetectedKeyState & LEFT_MOUSE_KEY) == LEFT_MOUSE_KEY && dropOnFunctor != null)
                                            {
                                                dropOnFunctor(pnode, (String[])filesToDropObj);
                                            }
                                            else if ((lastDetectedKeyState& RIGHT_MOUSE_KEY) == RIGHT_MOUSE_KEY && RightMouseKeyDropOnFunctor != null)
                                            {
                                                RightMouseKeyDropOnFunctor((String[])filesToDropObj, pnode, new Point(de.X, de.Y));
                                            }
                                        }
                                    }
                                }
                                // The state is reset whenever a platform node was the target, even
                                // if no functor ran, so the next drop cannot reuse a stale value.
                                this.lastDetectedKeyState = 0;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// This and the following interface members do nothing. All behaviour lives in DragOver and
        /// DragDrop.
        /// </summary>
        public void DragEnter(object sender, ViewControllerEventArgs eA)
        {
            
        }

        public void DragLeave(object sender, ViewControllerEventArgs eA)
        {
        }

        public void GiveFeedbackDrag(object sender, ViewControllerEventArgs eA)
        {
        }

        public void QueryContinueDrag(object sender, ViewControllerEventArgs eA)
        {
        }

        public void StartDrag(object sender, ViewControllerEventArgs eA)
        {
        }

        #endregion
    }
}
