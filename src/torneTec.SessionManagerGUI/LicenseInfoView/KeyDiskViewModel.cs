/*
 * Presents key-store items as WPF tree nodes and keeps every node in one static flat Table that
 * the view binds to. Constructing a node from a KeyStoreItem recursively wraps its children, and
 * each child is added to Table and given display text (dongles or release names read from its
 * file) as it is built; the public Add then does the same for the root. The selection state of the
 * nodes drives the other operations: UpdateKeyDiskViewModel syncs the per-key and runtime-license
 * lists, and MergeKeyDisk writes the selected valid entries into a temporary folder and zips it to
 * a target path. The Clear helpers remove a whole tree from Table and from KeyStore.Instance.
 */
using System.ComponentModel;
using System.Windows.Media;
using System.IO;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using torneTec.SessionManagerGUI.LicenseKeyStore;
using System.Linq;
using torneTec.SessionManagerGUI.UserMessages;
using torneTec.SessionManagerGUI.FileAccessor;
using torneTec.SessionManagerGUI.Properties;
using System.IO.Compression;
using System.Windows;
using System.Text;

namespace torneTec.SessionManagerGUI.LicenseInfoView
{
    /// <summary>
    /// Define GUI style representation of a keystore item
    /// </summary>
    public class KeyDiskViewModel : INotifyPropertyChanged
    {
        /// <summary>
        /// Next Id to hand out, starting at 0 and shared by all nodes; Clear does not reset it, so
        /// Ids keep rising across reloads.
        /// </summary>
        private static int ID = 0;

        /// <summary>
        /// Maps a Path to the container node that AddToFolderMap created for it.
        /// </summary>
        private static Dictionary<string, KeyDiskViewModel> folderMap = new Dictionary<string, KeyDiskViewModel>();

        //flat data structure for tree view
        private static ObservableCollection<KeyDiskViewModel> table = new ObservableCollection<KeyDiskViewModel>();

        /// <summary>
        /// Nullable so a node can show a third, undetermined state; InvertSelected leaves null
        /// unchanged.
        /// </summary>
        private bool? isSelected;

        /// <summary>
        /// Replaced by the wrapped children in the item constructor; this initializer covers nodes
        /// built with the parameterless constructor.
        /// </summary>
        private ObservableCollection<KeyDiskViewModel> children = new ObservableCollection<KeyDiskViewModel>();

        private KeyDiskViewModel parent = null;
        /// <summary>
        /// Starts empty; AddDisplayInfo sets it to a joined dongle list, or to "--" when the file
        /// cannot be read.
        /// </summary>
        private string dongles = String.Empty;

        #region c_tor

        /// <summary>
        /// Every constructor chain runs through here, so each node gets its own empty lists, starts
        /// as false (not null) and takes a unique Id.
        /// </summary>
        private KeyDiskViewModel()
        {
            RuntimeInfo = new List<RuntimeLicenseInfo>();
            KeyInfo = new List<InstallationKeyInfo>();

            this.IsSelected = false;
            this.Id = ID++;
        }

        public KeyDiskViewModel(KeyStoreItem item)
            : this(item, null)
        {
        }

        /// <summary>
        /// Builds the subtree depth first. Each child's constructor adds its own children to Table
        /// before this node adds its direct children, so Table receives descendants bottom-up, and
        /// the root is added only by the caller. Example: root R with child C and grandchild G
        /// gives Table the order G, C, R.
        /// </summary>
        private KeyDiskViewModel(KeyStoreItem item, KeyDiskViewModel parent)
            : this()
        {
            this.Item = item;
            this.Parent = parent;

            // Every child node is built here with this node as Parent, so Parent is already set
            // when AddToTable copies display values upward.
            children = new ObservableCollection<KeyDiskViewModel>((from child in item.Children select new KeyDiskViewModel(child, this)).ToList());

            foreach (KeyDiskViewModel current in this.Children)
            {
                AddToTable(current);
            }
        }

        #endregion

        #region static accessor functions

        public static ObservableCollection<KeyDiskViewModel> Table { get { return KeyDiskViewModel.table; } }

        /// <summary>
        /// Adding also computes Dongles or Releases at once, which reads the node's file from disk.
        /// </summary>
        private static void AddToTable(KeyDiskViewModel kdvm)
        {
            KeyDiskViewModel.table.Add(kdvm);
            AddDisplayInfo(kdvm);
        }

        /// <summary>
        /// The first node seen for a Path gets a new parameterless container, which is put into
        /// Table and folderMap. Later nodes with the same Path join that container. The container
        /// wraps no KeyStoreItem.
        /// </summary>
        private static void AddToFolderMap(KeyDiskViewModel kdvm)
        {
            KeyDiskViewModel internalContainer = null;
            if (KeyDiskViewModel.folderMap.ContainsKey(kdvm.Path))
            {
                internalContainer = KeyDiskViewModel.folderMap[kdvm.Path];
                EstablishParenChildRelationship(internalContainer, kdvm);
            }
            else
            {
                internalContainer = new KeyDiskViewModel();
                KeyDiskViewModel.table.Add(internalContainer);
                KeyDiskViewModel.folderMap[kdvm.Path] = internalContainer;
                EstablishParenChildRelationship(internalContainer, kdvm);
            }
        }

        /// <summary>
        /// Sets both sides of the link; the child is not added to Table here.
        /// </summary>
        private static void EstablishParenChildRelationship(KeyDiskViewModel parent, KeyDiskViewModel child)
        {
            child.Parent = parent;
            parent.Children.Add(child);
        }

        private static bool IsDefinedInFolderMap(KeyDiskViewModel kdvm)
        {
            return KeyDiskViewModel.folderMap.ContainsKey(kdvm.Path);
        }

        /// <summary>
        /// True for any node that sits in a tree, whether as a child or as a parent with children.
        /// </summary>
        private static bool IsPartOfContainer(KeyDiskViewModel kdvm)
        {
            return kdvm.HasParent || kdvm.HasChildren;
        }



        /// <summary>
        /// Helper to clear content of GUI table and reference KeyStore instance to clear it as well
        /// </summary>
        public static void Clear()
        {
            // folderMap, InstallationKeyInfo.Table and the Id counter are left as they are.
            KeyStore.Instance.Clear();
            KeyDiskViewModel.table.Clear();
        }

        public static void Add(KeyStoreItem item)
        {
            // The root goes into Table after its descendants, which were added while it was being
            // constructed.
            AddToTable(new KeyDiskViewModel(item));

        }

        /// <summary>
        /// Any existing file at path is deleted first, with its attributes reset to Normal so a
        /// read-only file can be removed; if that fails, the user is told and false is returned
        /// without building anything. Otherwise a uniquely named folder under the system temp path
        /// collects keys.dsp and License.dsp, and that folder is zipped to path only when at least
        /// one part was written and both writers succeeded. A true result with both parts empty
        /// means no file exists at path.
        /// </summary>
        public static bool MergeKeyDisk(string path)
        {
            FileInfo fi = new FileInfo(path);
            bool result = true;
            try
            {
                if (fi.Exists)
                {
                    // Resetting the attributes here keeps Delete from failing on a read-only file.
                    fi.Attributes = FileAttributes.Normal;
                    fi.Delete();
                }
            }
            catch (Exception e1)
            {
                result = false;
                MessageHandler.Instance.WriteExceptionToLog(String.Format("Failed to delete already existing keydisk file. {0}", path), e1, false);
                MessageHandler.Instance.WriteToLogAndDisplay(string.Format(Resources.LicView_MergeWriteFailed, path), Resources.IM_CaptionInstallationManager, MessageBoxButton.OK, MessageBoxImage.Error, true);
            }
            if (result)
            {
                try
                {
                    DirectoryInfo diDest = fi.Directory;

                    System.IO.DirectoryInfo diTempRoot = new DirectoryInfo(System.IO.Path.GetTempPath());
                    DirectoryInfo diTemp = diTempRoot.CreateSubdirectory(Guid.NewGuid().ToString());

                    bool keyFileEmpty;
                    // Using &= (not &&) runs both merges even when the first fails, so each
                    // failure is logged; result stays true only if both succeed.
                    result &= MergeKeyFile(diTemp, diDest, out keyFileEmpty);

                    bool runtimeFileEmpty;
                    result &= MergeLicenseFile(diTemp, diDest, out runtimeFileEmpty);

                    //there are not valid license files at all
                    if (keyFileEmpty && runtimeFileEmpty)
                    {
                        MessageHandler.Instance.WriteToLogAndDisplay(Resources.LicView_NoneSelected, Resources.IM_CaptionInstallationManager, MessageBoxButton.OK, MessageBoxImage.Information, false);
                    }
                    //there is at least one installation key file 
                    else if (runtimeFileEmpty)
                    {
                        MessageHandler.Instance.WriteToLogAndDisplay(Resources.LicView_NoRtLicSelected, Resources.IM_CaptionInstallationManager, MessageBoxButton.OK, MessageBoxImage.Information, false);
                    }
                    else if (keyFileEmpty)
                    {
                        MessageHandler.Instance.WriteToLogAndDisplay(Resources.LicView_NoInstKeyLicSelected, Resources.IM_CaptionInstallationManager, MessageBoxButton.OK, MessageBoxImage.Information, false);
                    }

                    if (result)
                    {
                        //we can store a valid file
                        if (!keyFileEmpty || !runtimeFileEmpty)
                        {
                            // The zip step needs a path with no existing file, which the deletion
                            // above provides.
                            result &= PackFile(path, diTemp, diDest);

                        }

                        if (!result)
                        {
                            MessageHandler.Instance.WriteToLogAndDisplay(Resources.LicView_MergeWriteFileFailed_1, Resources.IM_CaptionInstallationManager, MessageBoxButton.OK, MessageBoxImage.Error, true);
                        }
                    }
                    else
                    {
                        MessageHandler.Instance.WriteToLogAndDisplay(Resources.LicView_MergeWriteFileFailed_2, Resources.IM_CaptionInstallationManager, MessageBoxButton.OK, MessageBoxImage.Error, true);
                    }

                    // Deletes the temp folder and everything in it after the zip, if any, has been
                    // written.
                    diTemp.Delete(true);
                }
                catch (Exception e2)
                {
                    // Any exception from creating the temp folder, merging or zipping ends up here
                    // and makes the method return false.
                    MessageHandler.Instance.WriteExceptionToLog("Failed to create new KeyDisk.", e2, true);
                    MessageHandler.Instance.WriteToLogAndDisplay(Resources.LicView_MergeWriteFileFailed_3, Resources.IM_CaptionInstallationManager, MessageBoxButton.OK, MessageBoxImage.Error, true);
                    result = false;
                }
            }
            return result;
        }

        /// <summary>
        /// ZipFile.CreateFromDirectory throws if the archive file already exists. This overload
        /// leaves out the base folder, so keys.dsp and License.dsp sit at the root of the archive.
        /// </summary>
        private static bool PackFile(string keyFile, DirectoryInfo diTemp, DirectoryInfo diDest)
        {
            bool result = true;

            try
            {
                ZipFile.CreateFromDirectory(diTemp.FullName, keyFile);
            }
            catch (Exception e1)
            {
                MessageHandler.Instance.WriteExceptionToLog("Failed to zip keydisk files.", e1, true);
                result = false;
            }

            return result;
        }

        /// <summary>
        /// Takes every runtime-file node in Table that is valid and selected (== true, so null is
        /// excluded). From each, it keeps the license lines of RuntimeLicenseInfo entries that are
        /// selected, active and not expired, and writes them one per line to License.dsp in diTemp.
        /// With no lines, no file is written and isEmpty becomes true; on an exception isEmpty
        /// stays false and the result is false.
        /// </summary>
        private static bool MergeLicenseFile(DirectoryInfo diTemp, DirectoryInfo diDest, out bool isEmpty)
        {
            bool result = true;
            isEmpty = false;
            try
            {
                List<string> content = new List<string>();


                foreach (KeyDiskViewModel kdvm in KeyDiskViewModel.Table)
                {
                    // Selection is checked on every node in Table, child nodes included, since
                    // Table is flat.
                    if (kdvm.Item.Kind == FileKind.RuntimeFile && kdvm.IsSelected == true && kdvm.Item.Valid)
                    {
                        foreach (RuntimeLicenseInfo rli in kdvm.RuntimeInfo)
                        {
                            if (rli.IsSelected && rli.Item.IsActive && !rli.IsExpired)
                            {
                                content.Add(rli.Item.LicenseFileLine);
                            }
                        }
                    }
                }

                if (content.Count > 0)
                {
                    FileInfo fLicense = new FileInfo(System.IO.Path.Combine(diTemp.FullName, "License.dsp"));

                    using (StreamWriter sw = fLicense.CreateText())
                    {
                        foreach (string s in content)
                        {
                            sw.WriteLine(s);
                        }
                        sw.Close();
                    }
                }
                else
                {
                    isEmpty = true;
                    MessageHandler.Instance.WriteToLog(String.Format("Omitted writing runtime licenses file as it is empty."));
                }
            }
            catch (Exception e1)
            {
                MessageHandler.Instance.WriteExceptionToLog(String.Format("Failed writing runtime license file (license.dsp): {0}", diTemp.FullName), e1, true);
                result = false;
            }

            return result;
        }

        /// <summary>
        /// Gathers the local paths of the selected, valid key-file nodes and hands them all to one
        /// InstallationKeyFileAccessor, which loads them together and saves the merged content as
        /// keys.dsp. A failed Load writes nothing and returns false; no selected files gives
        /// isEmpty true and no file.
        /// </summary>
        private static bool MergeKeyFile(DirectoryInfo diTemp, DirectoryInfo diDest, out bool isEmpty)
        {
            bool result = true;
            isEmpty = false;
            try
            {
                List<string> content = new List<string>();

                foreach (KeyDiskViewModel kdvm in KeyDiskViewModel.Table)
                {
                    if (kdvm.Item.Kind == FileKind.KeyFile && kdvm.IsSelected == true && kdvm.Item.Valid)
                    {
                        content.Add(kdvm.Item.LocalFullPath.FullName);
                    }
                }

                if (content.Count > 0)
                {
                    InstallationKeyFileAccessor ifa = new InstallationKeyFileAccessor();
                    // Load receives the whole list at once, so the saved keys.dsp holds the
                    // combined keys of every listed file.
                    if (ifa.Load(content))
                    {
                        ifa.SaveAs(System.IO.Path.Combine(diTemp.FullName, "keys.dsp"));
                    }
                    else
                    {
                        MessageHandler.Instance.WriteToLog(String.Format("Failed writing keydisk file: '{0}'", diTemp.FullName), true);
                        result = false;
                    }
                }
                else
                {
                    isEmpty = true;
                    MessageHandler.Instance.WriteToLog(String.Format("Omitted writing keydisk file as it is empty."));
                }
            }
            catch (Exception e1)
            {
                MessageHandler.Instance.WriteExceptionToLog(String.Format("Failes writing keydisk file (keys.dsp): {0}", diTemp.FullName), e1, true);
                result = false;
            }
            return result;
        }

        #endregion

        #region DataBindingProperties

        /// <summary>
        /// The tree node reference madel to wrap up single item information
        /// </summary>
        public KeyStoreItem Item { get; set; }

        public string FileName { get { return this.Item.FileName; } }

        public string Path { get { return this.Item.Path; } }

        public FileKind Kind { get { return this.Item.Kind; } }

        /// <summary>
        /// Changes only the in-memory KeyStoreItem and notifies only on a real change;
        /// SaveChangesToDisk must be called to persist it.
        /// </summary>
        public string Annotation
        {
            get
            {
                return Item.Annotation;
            }
            set
            {
                if (Item.Annotation != value)
                {
                    Item.Annotation = value;
                    OnPropertyChanged("Annotation");
                }
            }
        }

        public DateTime Date { get { return this.Item.Date; } }

        public Guid UniqueID { get; set; }

        public bool Valid { get { return this.Item.Valid; } }

        /// <summary>
        /// A new image is built on every read. Piz and Zip files share one icon, and Unknown or any
        /// other kind falls back to the error icon.
        /// </summary>
        public ImageSource Image
        {
            get
            {
                switch (this.Item.Kind)
                {
                    case FileKind.KeyFile:
                        return CreateImageSource("Setup_Install");
                    case FileKind.PizFile:
                        return CreateImageSource("SecurityLock");
                    case FileKind.ZipFile:
                        return CreateImageSource("SecurityLock");
                    case FileKind.RuntimeFile:
                        return CreateImageSource("Keys");
                    case FileKind.Unknown:
                        return CreateImageSource("error");
                    default:
                        return CreateImageSource("error");
                }
            }
        }

        private static ImageSource CreateImageSource(string image)
        {
            // WPF pack URI to a PNG resource in the InstallationManager assembly; the "as" cast
            // yields null if the converter returns something that is not an ImageSource.
            string path = String.Format("pack://application:,,,/InstallationManager;component/Resources/{0}.png", image);
            ImageSource imageSource = new ImageSourceConverter().ConvertFromString(path) as ImageSource;
            return imageSource;
        }

        /// <summary>
        /// Filled by RuntimeLicenseInfo.Add for this node and cleared by RuntimeLicenseInfo.Remove.
        /// </summary>
        internal IList<RuntimeLicenseInfo> RuntimeInfo { get; private set; }

        /// <summary>
        /// Filled by InstallationKeyInfo.Add for this node and cleared by
        /// InstallationKeyInfo.Remove; CollectInformationAboutMergedKeyDisk reads release names
        /// from it.
        /// </summary>
        internal IList<InstallationKeyInfo> KeyInfo { get; private set; }


        #endregion

        public int Id { get; private set; }
        /// <summary>
        /// -1 marks a root, since real Ids start at 0.
        /// </summary>
        public int ParentId { get { return this.Parent == null ? -1 : Parent.Id; } }
        public ObservableCollection<KeyDiskViewModel> Children { get { return children; } }
        public bool IsRoot { get { return this.Parent == null; } }

        /// <summary>
        /// Flips true and false on this node, then recurses into every descendant in pre-order,
        /// while null stays null. Only IsSelected changes here; the KeyInfo and RuntimeInfo lists
        /// are not touched. Example: a parent true with children true and null becomes false, and
        /// its children become false and null. The node's new state is returned.
        /// </summary>
        public static bool? InvertSelected(KeyDiskViewModel current)
        {
            //invert yourself first
            if (current.Children.Count == 0)
            {
                if (current.IsSelected.HasValue)
                {
                    current.IsSelected = current.IsSelected == null ? null : new Nullable<bool>(!current.IsSelected.Value);
                }
            }
            else
            {
                if (current.IsSelected.HasValue)
                {
                    current.IsSelected = current.IsSelected == null ? null : new Nullable<bool>(!current.IsSelected.Value);
                }
                foreach (KeyDiskViewModel child in current.Children)
                {
                    KeyDiskViewModel.InvertSelected(child);
                }
            }
            return current.IsSelected;
        }

        public bool? IsSelected
        {
            get
            {
                return this.isSelected;
            }

            set
            {
                // Notifies only on a real change, so setting the same value again raises nothing.
                if (value != this.isSelected)
                {
                    this.isSelected = value;
                    this.OnPropertyChanged("IsSelected");
                }
            }
        }

        /// <summary>
        /// The setter raises no notification; HasParent, IsRoot, ParentId, IsSelectionEditable and
        /// CanBeRemoved all derive from this value.
        /// </summary>
        public KeyDiskViewModel Parent
        {
            get
            {
                return this.parent;
            }

            set
            {
                this.parent = value;
            }
        }

        public bool HasParent
        {
            get
            {
                return Parent != null;
            }
        }

        /// <summary>
        /// Stored on the KeyStoreItem; notifies only when the value actually changes.
        /// </summary>
        public bool Removed
        {
            get
            {
                return Item.Removed;
            }
            set
            {
                if (value != Item.Removed)
                {
                    Item.Removed = value;
                    OnPropertyChanged(nameof(Removed));
                }
            }
        }

        /// <summary>
        /// Only root nodes can have their selection edited or be removed.
        /// </summary>
        public bool IsSelectionEditable { get { return !this.HasParent; } }

        public bool CanBeRemoved { get { return this.Parent == null; } }

        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null) PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Persists this node's item through the KeyStore singleton, such as after an Annotation
        /// change.
        /// </summary>
        internal void SaveChangesToDisk()
        {
            KeyStore.Instance.SaveToFile(this.Item);
        }

        #region removal of containers

        /// <summary>
        /// Post-order walk: a child's descendants are added before the child itself, and the
        /// starting node is never added. Example: R with child C and grandchild G gives [G, C].
        /// </summary>
        internal static void CollectForClear(KeyDiskViewModel kdvm, List<KeyDiskViewModel> toRemove)
        {
            foreach (KeyDiskViewModel child in kdvm.Children)
            {
                CollectForClear(child, toRemove);
                toRemove.Add(child);
            }
        }

        /// <summary>
        /// Starts from the root of the given node's tree, so any node in it yields the whole tree:
        /// the root first, then the descendants in post-order. Example: passing G from R, C, G
        /// gives [R, G, C].
        /// </summary>
        internal static List<KeyDiskViewModel> CollectTreeNodes(KeyDiskViewModel kdvm)
        {
            if (kdvm == null)
            {
                return new List<KeyDiskViewModel>();
            }
            KeyDiskViewModel node = KeyDiskViewModel.GetRoot(kdvm);
            List<KeyDiskViewModel> toRemove = new List<KeyDiskViewModel>();
            toRemove.Add(node);
            CollectForClear(node, toRemove);
            return toRemove;
        }

        /// <summary>
        /// Removes every node of kdvm's tree from Table and clears its item in KeyStore. Nodes
        /// already missing from Table are skipped, so a repeated call does nothing more. Children
        /// lists and Parent links stay intact.
        /// </summary>
        internal static void Clear(KeyDiskViewModel kdvm)
        {
            if (kdvm == null)
            {
                return;
            }

            List<KeyDiskViewModel> toRemove = KeyDiskViewModel.CollectTreeNodes(kdvm);
            foreach (KeyDiskViewModel node in toRemove)
            {
                if (KeyDiskViewModel.table.Contains(node))
                {
                    KeyStore.Instance.Clear(node.Item);
                    KeyDiskViewModel.table.Remove(node);
                }
            }
        }

        /// <summary>
        /// Follows Parent links upward; a root returns itself.
        /// </summary>
        private static KeyDiskViewModel GetRoot(KeyDiskViewModel kdvm)
        {
            KeyDiskViewModel result = kdvm;
            while (result.Parent != null)
                result = result.Parent;
            return result;
        }

        #endregion

        /// <summary>
        /// Computes the tri-state value of a select-all control over the root nodes in Table. The
        /// node being changed counts with newValue instead of its current IsSelected, and any value
        /// other than true counts as unchecked. The loop stops once both flags are false. Example:
        /// current set to true while the other roots are true and false gives null. With no roots,
        /// the result is true.
        /// </summary>
        internal static bool? UpdateSelectAllKeyDisks(KeyDiskViewModel current, bool? oldValue, bool? newValue)
        {
            bool allChecked = true;
            bool allUnchecked = true;
            foreach (KeyDiskViewModel kdvm in KeyDiskViewModel.Table)
            {
                if (kdvm.Parent == null)
                {
                    if (current == kdvm)
                    {
                        if (newValue == true)
                        {
                            allUnchecked = false;
                        }
                        else
                        {
                            allChecked = false;
                        }
                    }
                    else
                    {
                        if (kdvm.IsSelected == true)
                        {
                            allUnchecked = false;
                        }
                        else
                        {
                            allChecked = false;
                        }
                    }
                    if ((!allChecked) && (!allUnchecked))
                    {
                        break;
                    }
                }
            }

            if ((!allChecked) && (!allUnchecked))
            {
                return null;
            }
            else if (allChecked)
            {
                return true;
            }
            else if (allUnchecked)
            {
                return false;
            }

            return null;
        }

        /// <summary>
        /// For all treeview nodes whose selection differs from the given value, set the selection and
        /// add or remove installation key information or runtime license information accordingly
        /// </summary>
        internal static void UpdateKeyDiskViewModel(bool? checkAll)
        {
            // A null checkAll leaves every node unchanged.
            if (checkAll.HasValue)
            {
                bool flag = checkAll.Value;

                foreach (KeyDiskViewModel kdvm in KeyDiskViewModel.Table)
                {
                    // Compares the field, so a node holding null differs from both true and false
                    // and is always updated.
                    if (kdvm.isSelected != flag)
                    {
                        switch (kdvm.Item.Kind)
                        {
                            // Key and runtime nodes also rebuild or drop their derived info lists.
                            // Zip and Piz nodes only change selection, and other kinds keep their
                            // state.
                            case FileKind.KeyFile:
                                kdvm.IsSelected = flag;
                                if (flag)
                                {
                                    InstallationKeyInfo.Add(kdvm);
                                }
                                else
                                {
                                    InstallationKeyInfo.Remove(kdvm);
                                }
                                break;
                            case FileKind.RuntimeFile:
                                kdvm.IsSelected = flag;
                                if (flag)
                                {
                                    RuntimeLicenseInfo.Add(kdvm);
                                }
                                else
                                {
                                    RuntimeLicenseInfo.Remove(kdvm);
                                }
                                break;
                            case FileKind.ZipFile:
                            case FileKind.PizFile:
                                kdvm.IsSelected = flag;
                                break;
                            default:
                                break;
                        }
                    }
                }
            }
            return;
        }

        /// <summary>
        /// Covers every node whose selection is exactly true, child nodes included, and saves each
        /// one to disk at once.
        /// </summary>
        internal static void SetAnnotationForSelected(string annotation)
        {
            foreach (KeyDiskViewModel kdvm in Table)
            {
                if (kdvm.IsSelected == true)
                {
                    kdvm.Annotation = annotation;
                    kdvm.SaveChangesToDisk();
                }
            }
        }

        public string Dongles
        {
            get { return dongles; }
            set
            {
                if (dongles != value)
                {
                    dongles = value;
                    OnPropertyChanged(nameof(Dongles));
                }
            }
        }

        /// <summary>
        /// Use value to determine how to add release info
        /// Use value to determin how to add donlges
        /// 
        /// </summary>
        /// <param name="kdvm"></param>
        internal static void AddDisplayInfo(KeyDiskViewModel kdvm)
        {
            if (kdvm.Kind == FileKind.RuntimeFile)
            {
                RuntimeLicenseFileAccessor rfa = new RuntimeLicenseFileAccessor();
                if (rfa.TryLoad(kdvm.Item.LocalFullPath.FullName) == false)
                {
                    kdvm.Dongles = "--";
                    return;
                }
                StringBuilder sbDongles = new StringBuilder();
                List<string> dongleList = rfa.GetDongles();
                if (dongleList.Count <= 0)
                {
                    kdvm.Dongles = string.Empty;
                    return;
                }
                dongleList.Sort();
                for (int i = 0; i < dongleList.Count; i++)
                {
                    if (i != 0)
                    {
                        sbDongles.Append(", ");
                    }
                    sbDongles.Append(dongleList[i]);
                }
                kdvm.Dongles = sbDongles.ToString();
                if (kdvm.Parent == null)
                {
                    kdvm.Releases = "--";
                    return;
                }
                // Children are added to Table before their parent, so a parent ends up with the
                // value of its last processed child of this kind.
                kdvm.Parent.Dongles = kdvm.Dongles;
            }
            else if (kdvm.Kind == FileKind.KeyFile)
            {
                InstallationKeyFileAccessor rak = new InstallationKeyFileAccessor();
                if (rak.TryLoad(kdvm.Item.LocalFullPath.FullName) == true)
                {
                    IList<KeyFileItem> itemList = rak.KeyFileItems;
                    List<string> relesePlusInfo = new List<string>();
                    foreach (KeyFileItem item in itemList)
                    {
                        string releaseName = ReleasesAccessor.Instance.GetReleaseByCDBuildNumberAndVersion(item.CdBuildNumber.ToString(), item.CdVersion);
                        // Duplicates are checked by release name, so several keys from the same
                        // release add one entry.
                        if (!string.IsNullOrWhiteSpace(releaseName) && (!relesePlusInfo.Contains(releaseName)))
                        {
                            relesePlusInfo.Add(releaseName);
                        }
                    }
                    relesePlusInfo.Sort();
                    StringBuilder sbReleases = new StringBuilder();
                    for (int i = 0; i < relesePlusInfo.Count; i++)
                    {
                        if (i != 0)
                        {
                            sbReleases.Append(", ");
                        }
                        sbReleases.Append(relesePlusInfo[i]);
                    }
                    kdvm.Releases = sbReleases.ToString();
                }
                else
                {
                    kdvm.Releases = "--";
                }
                if (kdvm.Parent == null)
                {
                    kdvm.Dongles = "--";
                }
                else
                {
                    kdvm.Parent.Releases = kdvm.Releases;
                }
            }
            else if (kdvm.Kind == FileKind.Unknown)
            {
                kdvm.Releases = string.Format("invalid file: '{0}'", kdvm.FileName);
            }
        }

        /// <summary>
        /// Set by AddDisplayInfo; as an auto-property it raises no PropertyChanged, unlike Dongles.
        /// </summary>
        public string Releases { get; set; }

        public bool HasChildren { get { return this.Children.Count > 0; } }



        /// <summary>
        /// Summarises what a merge of the current selection contains. For each selected, valid root
        /// node it records the path of keys.dsp or license.dsp under the node's Path. For every
        /// selected, valid key node, root or child, it gathers the distinct CDName values in
        /// first-seen order and counts the distinct build numbers other than "0". Names come from
        /// KeyInfo, so only nodes filled by InstallationKeyInfo.Add contribute. Example: keys with
        /// build numbers 12, 12 and 0 give numberOfReleases 1.
        /// </summary>
        internal static void CollectInformationAboutMergedKeyDisk(out int numberOfReleases, out List<string> names, out List<string> runtimeKeyFiles, out List<string> licenseKeyFiles)
        {
            numberOfReleases = 0;
            HashSet<string> numbers = new HashSet<string>();
            HashSet<string> known = new HashSet<string>();
            names = new List<string>();
            runtimeKeyFiles = new List<string>();
            licenseKeyFiles = new List<string>();

            foreach (KeyDiskViewModel item in Table)
            {
                if (item.IsSelected == true && item.Item.Valid)
                {
                    if (!item.HasParent)
                    {
                        if (item.Item.Kind == FileKind.KeyFile)
                        {
                            licenseKeyFiles.Add(item.Path + "\\keys.dsp");
                        }
                        else if (item.Item.Kind == FileKind.RuntimeFile)
                        {
                            runtimeKeyFiles.Add(item.Path + "\\license.dsp");
                        }
                    }
                }
                if (item.Item.Kind == FileKind.KeyFile && item.IsSelected == true && item.Item.Valid)
                {
                    foreach (InstallationKeyInfo iki in item.KeyInfo)
                    {
                        if (!String.IsNullOrWhiteSpace(iki.CDBuildNo))
                        {
                            // The HashSet gives the lookup while the names list keeps first-seen
                            // order.
                            if (!known.Contains(iki.CDName))
                            {
                                known.Add(iki.CDName);
                                names.Add(iki.CDName);
                            }


                            // Build number "0" is left out of the release count, but its CDName is
                            // still listed above.
                            if (iki.CDBuildNo != "0")
                            {
                                if (!numbers.Contains(iki.CDBuildNo))
                                {
                                    numbers.Add(iki.CDBuildNo);
                                    numberOfReleases++;
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns the local path of every valid runtime-file node in Table, whatever its
        /// selection, child nodes included.
        /// </summary>
        internal static List<string> GetLocalRuntimeLicenseFilePaths()
        {
            List<string> sources = new List<string>();
            foreach (KeyDiskViewModel kdvm in Table)
            {
                if (kdvm.Valid && (kdvm.Kind == FileKind.RuntimeFile))
                {
                    sources.Add(kdvm.Item.LocalFullPath.FullName);
                }
            }
            return sources;
        }
    }
}
