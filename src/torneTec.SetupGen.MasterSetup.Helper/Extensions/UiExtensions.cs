using System.Collections.Generic;
using System.IO;
using System.Windows;
using System.Windows.Media;
using Microsoft.Win32;

namespace torneTec.SetupGen.MasterSetup.Helper.Extensions
{
    /// <summary>
    /// The visual tree searches, file and folder dialogs and the tray icon text of the master setup's windows.
    /// </summary>
    public static class UiExtensions
    {
        /// <summary>The first descendant of that type, depth first; null when there is none.</summary>
        public static T GetChild<T>(this DependencyObject parent) where T : DependencyObject
        {
            var all = parent.GetAllChilds<T>();
            return all.Count > 0 ? all[0] : null;
        }

        /// <summary>All descendants of that type, depth first.</summary>
        public static List<T> GetAllChilds<T>(this DependencyObject parent) where T : DependencyObject
        {
            var result = new List<T>();
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(parent); i++)
            {
                var child = VisualTreeHelper.GetChild(parent, i);
                if (child is T found)
                {
                    result.Add(found);
                }

                result.AddRange(child.GetAllChilds<T>());
            }

            return result;
        }

        /// <summary>The descendant of that type and name; null when there is none.</summary>
        public static T FindChild<T>(this DependencyObject parent, string name) where T : FrameworkElement
        {
            return parent.GetAllChilds<T>().Find(c => c.Name == name);
        }

        /// <summary>
        /// Asks where to save the file, starting with this one; the chosen file, or null when the
        /// user cancels.
        /// </summary>
        public static FileInfo OpenSaveFileDialog(this FileInfo file, string filter)
        {
            var dialog = new SaveFileDialog { Filter = filter, FileName = file.Name, InitialDirectory = file.DirectoryName, OverwritePrompt = true };
            return dialog.ShowDialog() == true ? new FileInfo(dialog.FileName) : null;
        }

        /// <summary>Asks for a folder, starting in this one; false when the user cancels.</summary>
        public static bool OpenFolderDialog(this DirectoryInfo folder, out string path, bool showNewFolderButton)
        {
            using (var dialog = new System.Windows.Forms.FolderBrowserDialog { SelectedPath = folder.FullName, ShowNewFolderButton = showNewFolderButton })
            {
                bool chosen = dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK;
                path = chosen ? dialog.SelectedPath : folder.FullName;
                return chosen;
            }
        }

        /// <summary>
        /// Sets the tray icon's tool tip, which Windows Forms limits to 63 characters: a longer
        /// text is cut.
        /// </summary>
        public static void SetLongText(this System.Windows.Forms.NotifyIcon notifyIcon, string text)
        {
            notifyIcon.Text = text.Length > 63 ? text.Substring(0, 60) + "..." : text;
        }
    }
}
