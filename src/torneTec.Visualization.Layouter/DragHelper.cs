/*
 * Forwards drag-image calls to the comctl32 image list drag functions and records the drag state
 * in static properties, so other code can read the image list, hot spot, lock window and last
 * point on any runtime. Callers follow the native order: BeginDrag, DragEnter, any number of
 * DragMove, DragLeave, then EndDrag. Each wrapper updates its state first and calls native code
 * only when not running under Mono, returning true otherwise. All state is static and shared by
 * every caller.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;

namespace torneTec.Visualization.Layouter
{
    /// <summary>
    /// Wrapper of the comctl32 image list drag functions that show the drag image over a window.
    /// comctl32 does not exist under Mono: there the calls only keep the drag-image state and
    /// draw nothing.
    /// </summary>
    internal static class DragHelper
    {
        #region imports
        [DllImport("comctl32.dll", EntryPoint = "ImageList_BeginDrag")]
        private static extern bool NativeBeginDrag(IntPtr himlTrack, int iTrack, int dxHotspot, int dyHotspot);

        [DllImport("comctl32.dll", EntryPoint = "ImageList_DragEnter")]
        private static extern bool NativeDragEnter(IntPtr hwndLock, int x, int y);

        [DllImport("comctl32.dll", EntryPoint = "ImageList_DragMove")]
        private static extern bool NativeDragMove(int x, int y);

        [DllImport("comctl32.dll", EntryPoint = "ImageList_DragLeave")]
        private static extern bool NativeDragLeave(IntPtr hwndLock);

        [DllImport("comctl32.dll", EntryPoint = "ImageList_EndDrag")]
        private static extern void NativeEndDrag();

        [DllImport("comctl32.dll", EntryPoint = "ImageList_DragShowNolock")]
        private static extern bool NativeDragShowNolock(bool fShow);
        #endregion

        /// <summary>
        /// Evaluated once at type initialization; under Mono the type Mono.Runtime resolves, making
        /// this false.
        /// </summary>
        private static readonly bool NativeAvailable = Type.GetType("Mono.Runtime") == null;

        /// <summary>
        /// 1 while the drag image is to be shown, 0 while it is hidden.
        /// </summary>
        internal static int showDragImage;

        internal static bool Dragging { get; private set; }
        internal static IntPtr ImageList { get; private set; }
        internal static Point HotSpot { get; private set; }
        internal static IntPtr LockWindow { get; private set; }
        internal static Point Location { get; private set; }

        internal static bool ShowDragImage
        {
            get
            {
                return showDragImage != 0;
            }
            set
            {
                showDragImage = value ? 1 : 0;
                // Without an active drag only the flag is stored; BeginDrag does not pass it on to
                // native code later.
                if (NativeAvailable && Dragging)
                {
                    NativeDragShowNolock(value);
                }
            }
        }

        internal static bool ImageList_BeginDrag(IntPtr himlTrack, int iTrack, int dxHotspot, int dyHotspot)
        {
            // State is set before the native call, so it describes the drag even when comctl32
            // returns false.
            Dragging = true;
            ImageList = himlTrack;
            HotSpot = new Point(dxHotspot, dyHotspot);
            return NativeAvailable ? NativeBeginDrag(himlTrack, iTrack, dxHotspot, dyHotspot) : true;
        }

        internal static bool ImageList_DragEnter(IntPtr hwndLock, int x, int y)
        {
            LockWindow = hwndLock;
            Location = new Point(x, y);
            return NativeAvailable ? NativeDragEnter(hwndLock, x, y) : true;
        }

        internal static bool ImageList_DragMove(int x, int y)
        {
            Location = new Point(x, y);
            return NativeAvailable ? NativeDragMove(x, y) : true;
        }

        internal static bool ImageList_DragLeave(IntPtr hwndLock)
        {
            LockWindow = IntPtr.Zero;
            return NativeAvailable ? NativeDragLeave(hwndLock) : true;
        }

        internal static void ImageList_EndDrag()
        {
            // The handles are cleared, but HotSpot and Location keep their values from the
            // finished drag.
            Dragging = false;
            ImageList = IntPtr.Zero;
            LockWindow = IntPtr.Zero;
            if (NativeAvailable)
            {
                NativeEndDrag();
            }
        }
    }
}
