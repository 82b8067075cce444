using torneTec.Common.Foundation.BasicDataStructureInterfaces;
using torneTec.Common.Foundation.FundamentalTypes;
using torneTec.Common.Foundation.GUIDataStructures;
using torneTec.Common.Foundation.GUIDataStructures.Misc;
using torneTec.Common.Foundation.GUIDataStructures.Menus;
using torneTec.Common.Foundation.GUIInterfaces;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using torneTec.Common.TreeView;
using static torneTec.Common.TreeView.HacksForDevExpress;

namespace torneTec.Common.ExtendedTreeView
{
    /// <summary>
    /// Control supporting the display of trees inside a GUI and enabling the user to interact with the visualized trees.
    /// </summary>
    /// <typeparam name="T">Type of element within trees..</typeparam>
    public class ExtendedTreeView<T> : UserControl, IHierarchyVisualization<T>, IColumnVisualization<T>, IIconHierarchyVisualization<T>, IViewControllerVisualization, IViewControllerProvider, ISelectionVisualization<T>, ISelectionProvider<T>, IHelpFunctorSupporter, ITreeViewsOwner, IDebug
    {
        /// <summary>
        /// Creates a <see cref="ExtendedTreeView{T}"/> with given.
        /// <see cref="IProperty{TArg, TValue}"/>,
        /// <see cref="Functor{TArg1, TArg2, TResult}"/> and
        /// <see cref="Functor{TArg1, TArg2, TResult}"/>.
        /// </summary>
        /// <param name="visModSettings">The VisualisationModifierSettings.</param>
        /// <param name="visModRepresentation">The VisualisationModifierRepresentation.</param>
        /// <param name="visModComparer">The VisualisationModifierLesserComparer.</param>
        /// <returns>A <see cref="ExtendedTreeView{T}"/> with given.
        /// <see cref="IProperty{TArg, TValue}"/>,
        /// <see cref="Functor{TArg1, TArg2, TResult}"/> and
        /// <see cref="Functor{TArg1, TArg2, TResult}"/>.</returns>
        /// <remarks>
        /// The finish initialization of the tree view will be done at the end of the configuration of the tree view.
        /// The VisModRepresentation functor is a function that determines what kind of visualization (type of component) should be used
        /// initially in the ExtendedTreeView based on the visModSettings. This is a setup at initialization. For a simple selection the value works fine. 
        /// Later if you have a more complex visualization which depends on the choice made by the user, think on the VisualizationModifierSettings 
        /// as a property which each time you set (for instance you attach an PropertyEditorProxy to the VisualizationModifierSettings property)
        /// you can define the next visualization.
        /// </remarks>
        public static ExtendedTreeView<T> Create(IProperty<string, object> visModSettings, Functor<IProperty<string, object>, string, IControlSelector> visModRepresentation, Functor<string, string, bool> visModComparer)
        {
            // The settings, representation and comparer must all be set before
            // FinishInitialization, because that method reads them to build the controls.
            ExtendedTreeView<T> ex = new ExtendedTreeView<T> { VisualizationModifierSettings = visModSettings, VisualizationModifierRepresentation = visModRepresentation, VisualizationModifierLesserComparer = visModComparer };
            ex.FinishInitialization();
            return ex;
        }

        /// <summary>
        /// The TreeView which enables interaction with users.
        /// </summary>
        private torneTec.Common.TreeView.TreeView<T> treeView;
        /// <summary>
        /// Property used to control the TreeView via visual controls.
        /// </summary>
        private IProperty<string, object> visualizationModifierSettings;
        /// <summary>
        /// Determines whether one Visualization come before an other one.
        /// </summary>
        private Functor<string, string, bool> visualizationModifierLesserComparer;
        /// <summary>
        /// Determines what view control to choose for changing the visualization.
        /// </summary>
        private Functor<IProperty<string, object>, string, IControlSelector> visualizationModifierRepresentation;
        private const int ConstantHeight = 25;
        private IList<string> visualizationsWithMenuEntries = new List<string>();
        private MenuStrip mainMenu;
        private const int MenuItemMaxCount = 5;
        /// <summary>
        /// x position for the next control.
        /// </summary>
        private int controlXPosition = 2;
        /// <summary>
        /// y position for the next control.
        /// </summary>
        private int controlYPosition = 2;
        /// <summary>
        /// space between two controls.
        /// </summary>
        private int controlSpace = 5;
        private Panel mainPanel;
        private IContainer components;

        /// <summary>
        /// The TreeView which enables interaction with users. 
        /// </summary>
        /// <value>
        /// The TreeView which enables interaction with users. 
        /// </value>
        public torneTec.Common.TreeView.TreeView<T> TreeView
        {
            get => treeView;
            internal set => treeView = value;
        }

        /// <summary>
        /// The forest to display. If you set this property a function call to SetColumns is necessary to determine what properties of the tree are displayed.
        /// </summary>
        /// <value>
        /// The forest to display.
        /// </value>
        public IForest<T> Forest
        {
            set => treeView.Forest = value;
        }

        /// <summary>
        /// A functor which defines which nodes shall be initially expanded (e.g. expanded after the assignment of a new forest).
        /// </summary>
        /// <value>
        /// A functor which defines which nodes shall be initially expanded (e.g. expanded after the assignment of a new forest).
        /// </value>
        /// <remarks>By default this member is <c>null</c> meaning that all nodes are initially collapsed. If you assign
        /// a non-<c>null</c> functor then the TreeView creates again an <see cref="ILevelledForest{T}"/> implementation based
        /// on the current <see cref="Forest"/> assignment. At the assignment time this member has been already assigned.</remarks>
        public Functor<Pair<int, T>, bool> InitiallyExpanded { get => treeView.InitiallyExpanded; set => treeView.InitiallyExpanded = value; }

        /// <summary>
        /// Assigns a <see cref="ISeqForest{T}"/> object (wraps the Forest).
        /// </summary>
        /// <param name="seqForest"></param>
        public void SetSeqForest(ISeqForest<T> seqForest) => treeView.SetSeqForest(seqForest);

        /// <summary>
        /// a derived representation of the Forest.
        /// </summary>
        public torneTec.Common.Foundation.BasicDataStructureInterfaces.ILevelledForest<T> LevelledForest
        {
            get { return this.treeView.LevelledForest; }
            set { this.treeView.LevelledForest = value; }
        }

        /// <summary>
        /// Sets initial expand functor.
        /// </summary>
        /// <param name="f">The functor to be set.</param>
        public void SetInitiallyExpanded(Functor<T, bool> f) => treeView.SetInitiallyExpanded(f);

        /// <summary>
        /// the IEqualityComparer of the Forest.
        /// </summary>
        /// <value>
        /// The <see cref="IEqualityComparer{T}" /> of the underlying Forest.
        /// </value>  
        public IEqualityComparer<T> ElementEqualityComparer
        {
            get { return treeView.ElementEqualityComparer; }
            set { treeView.ElementEqualityComparer = value; }
        }

        /// <summary>
        /// the columns.
        /// </summary>
        /// <value>
        ///the columns.
        /// </value>
        public IForest<IColumn<T>> Columns
        {
            get { return treeView.Columns; }
            set { treeView.Columns = value; }
        }

        /// <summary>
        /// Unsets special columns.
        /// </summary>
        /// <param name="columns">The columns to be set.</param>
        /// <remarks>
        /// Sets <see cref="Columns"/> as sequence of symbol columns.
        /// As for each symbol <paramref name="columns"/> - if present - should contain a column converting that symbol to string.
        /// If not present the symbol's string representation is calculated through <see cref="Intermediate"/> class.
        /// </remarks>
        public void SetColumns(IEnumerable<IColumn<T>> columns) => treeView.SetColumns(columns);

        /// <summary>
        /// Sets type icon property.
        /// </summary>
        /// <param name="p">The property determining the icon displayed.</param>
        public void SetTypeIconProperty(IProperty<T, object> p) => treeView.SetTypeIconProperty(p);

        /// <summary>
        /// The state icon property.
        /// </summary>
        /// <value>
        /// The <see cref="IProperty{TArg, TResult}" /> which determines which icons are to be displayed
        /// before the <see cref="IForest{T}"/> element attribute value.
        /// </value>
        public void SetStateIconProperty(IProperty<T, object> p) => treeView.SetStateIconProperty(p);

        /// <summary>
        /// Determines if auto width of columns is automatically, if more space is obviously needed.
        /// </summary>
        /// <value>
        /// If auto width of columns is automatically, if more space is obviously needed.
        /// </value>
        public bool ColumnAutoWidth { get => treeView.ColumnAutoWidth; set => treeView.ColumnAutoWidth = value; }

        /// <summary>
        /// Minimum width of columns.
        /// </summary>
        /// <value>
        /// The minimum 
        /// width of columns.
        /// </value>
        public int ColumnMinWidth { get => treeView.ColumnMinWidth; set => treeView.ColumnMinWidth = value; }
        
        /// <summary>
        /// Determines if indicator should be shown obviously.
        /// </summary>
        /// <value>
        /// If the indicator should be shown obviously.
        /// </value>
        /// <remarks>At present it is impossible to disable the indicator.</remarks>
        public bool ShowIndicator { get => treeView.ShowIndicator; set => treeView.ShowIndicator = value; }
        
        /// <summary>
        /// Determines if vertical should be shown.
        /// </summary>
        /// <value>
        /// If vertical lines should be shown.
        /// </value>
        public bool ShowVerticalLines { get => treeView.ShowVerticalLines; set => treeView.ShowVerticalLines = value; }
        
        /// <summary>
        /// Determines if horizontal lines should be shown.
        /// </summary>
        /// <value>
        /// If horizontal lines should be shown.
        /// </value>
        public bool ShowHorizontalLines { get => treeView.ShowHorizontalLines; set => treeView.ShowHorizontalLines = value; }

        /// <summary>
        /// Sets a simple state icon function.
        /// </summary>
        /// <param name="f">The function to be set.</param>
        public void SetStateIconSimple(Functor<T, object> f) => treeView.SetStateIconSimple(f);

        /// <summary>
        /// Sets a simple state icon function.
        /// </summary>
        /// <param name="f">The function to be set.</param>
        public void SetStateIconSimple(IFunction<T, object> f) => treeView.SetStateIconSimple(f);

        /// <summary>
        /// Sets a simple state icon function.
        /// </summary>
        /// <param name="prop">The property to be set.</param>
        public void SetStateIconSimple(IProperty<T, object> prop) => treeView.SetStateIconSimple(prop);

        /// <summary>
        /// Sets a simple type icon function using a property.
        /// </summary>
        /// <param name="f">The function to be set.</param>
        public void SetTypeIconSimple(Functor<T, object> f) => treeView.SetTypeIconSimple(f);

        /// <summary>
        /// Sets a simple type icon function using a property.
        /// </summary>
        /// <param name="f">The function to be set.</param>
        public void SetTypeIconSimple(IFunction<T, object> f) => treeView.SetTypeIconSimple(f);

        /// <summary>
        /// Sets a simple type icon function using a property.
        /// </summary>
        /// <param name="prop">The property to be set.</param>
        public void SetTypeIconSimple(IProperty<T, object> prop) => treeView.SetTypeIconSimple(prop);

        /// <summary>
        /// The state icon property.
        /// </summary>
        public IProperty<Pair<int, T>, object> StateIcon { get => treeView.StateIcon; set => treeView.StateIcon = value; }

        /// <summary>
        /// The type icon property.
        /// </summary>
        public IProperty<Pair<int, T>, object> TypeIcon { get => treeView.TypeIcon; set => treeView.TypeIcon = value; }

        public IViewController ViewController
        {
            get => treeView.ViewController;
            set => treeView.ViewController = value;
        }

        public IViewControllerDragDrop ViewControllerDragDrop { get => treeView.ViewControllerDragDrop; set => treeView.ViewControllerDragDrop = value; }
        public IViewControllerKey ViewControllerKey { get => treeView.ViewControllerKey; set => treeView.ViewControllerKey = value; }
        public IViewControllerMouse ViewControllerMouse { get => treeView.ViewControllerMouse; set => treeView.ViewControllerMouse = value; }

        /// <inheritdoc/>
        /// <remarks>
        /// Use this member to assign a change set for method <see cref="torneTec.Common.Foundation.GUIDataStructures.SelectionChangeExtended{T}.Handler(IHierarchyVisualization{T}, SelectionChangedEventArgs, IChangeSet{T})"/>
        /// as active selection change handler of this instance (see <see cref="ISelectionVisualization{T}.SelectionSpecification"/>).
        /// </remarks>
        public IChangeSet<T> SelectionChangeSet { get => treeView.SelectionChangeSet; set => treeView.SelectionChangeSet = value; }
        /// <inheritdoc/>
        public IReadSet<T> SelectionReadSet { get => treeView.SelectionReadSet; set => treeView.SelectionReadSet = value; }
        public IProperty<string, object> VisualizationModifierSettings
        {
            get => visualizationModifierSettings;
            set => visualizationModifierSettings = value;
        }

        public Functor<string, string, bool> VisualizationModifierLesserComparer
        {
            get => visualizationModifierLesserComparer;
            set => visualizationModifierLesserComparer = value;
        }

        public Functor<IProperty<string, object>, string, IControlSelector> VisualizationModifierRepresentation
        {
            get => visualizationModifierRepresentation;
            set => visualizationModifierRepresentation = value;
        }

        public IProperty<Pair<int, T>, VoidFunctor<IAppearance>> RowAppearance { get => treeView.RowAppearance; set => treeView.RowAppearance = value; }

        public int ControlSpace { get => controlSpace; set => controlSpace = value; }

        private void HelpRequestEventHandler(object sender, HelpEventArgs eA) {
            this.treeView.HandleHelpRequest(eA);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ExtendedTreeView{T}"/> class.
        /// </summary>
        public ExtendedTreeView()
        {
            // The inner tree view is created before InitializeComponent and is placed
            // ConstantHeight pixels below the top. FinishInitialization adds it to Controls and
            // may move it back to the top.
            treeView = new torneTec.Common.TreeView.TreeView<T>();
            treeView.AccessibleName = "InternalTreeView";
            InitializeComponent();
            treeView.Location = new Point(this.Left, this.Top + ConstantHeight);
            // Help requests for this control are forwarded to the inner tree view through
            // HelpRequestEventHandler.
            torneTec.Common.Foundation.GUIDataStructures.Misc.HelpRequest.RegisterHelpRequestEventHandler(this,
                                                                                                        new HelpEventHandler(HelpRequestEventHandler));
        }

        /// <summary>
        /// Registers supplementary handler to be called when an event is handled within the underlying tree view.
        /// </summary>
        /// <param name="handler">handler to be called when an event is handled.</param>
        public void Register(Functor<Control, ViewControllerEventArgs, bool> handler) =>
            this.TreeView.Register(handler);

        /// <summary>
        /// When the help helper reports that it handled the message, base.WndProc is not called for
        /// it.
        /// </summary>
        protected override void WndProc(ref Message m)
        {
            // check whether help request should be handled
            if(torneTec.Common.Foundation.GUIDataStructures.Misc.HelpRequest.WndProcHandleHelpMessage(this, ref m
                , new HelpEventHandler(HelpRequestEventHandler)
              ))
                      return;

            // pass any other message to base class
            base.WndProc(ref m);
        }

        /// <summary>
        /// Adds the tree view to this control. Its height leaves the top strip free, and its width
        /// is reduced by ControlSpace.
        /// </summary>
        private void SetTreeViewPosition()
        {
            treeView.Size = new Size(this.Width - ControlSpace, this.Height - ConstantHeight);
            this.Controls.Add(treeView);
        }

        /// <summary>
        /// Finishes the initialization after giving the <see cref="IProperty{TArg, TValue}"/>, <see cref="Functor{TArg1, TArg2, TResult}"/> and
        /// <see cref="Functor{TArg1, TArg2, TResult}"/>.
        /// </summary>
        /// <remarks>
        /// The finish initialization of the tree view will be done at the end of the configuration of the tree view.
        /// The VisModRepresentation functor is a function that determines what kind of visualization (type of component) should be used
        /// initially in the ExtendedTreeView based on the VisualizationModifierSettings. This is a setup at initialization. For a simple selection the value works fine. 
        /// Later if you have a more complex visualization which depends on the choice made by the user, think on the VisualizationModifierSettings 
        /// as a property which each time you set (for instance you attach an PropertyEditorProxy to the VisualizationModifierSettings property)
        /// you can define the next visualization.
        /// </remarks>
        public void FinishInitialization()
        {
            // The tree view is first sized to leave a strip of ConstantHeight pixels at the top
            // for the modifier controls or menu. Each early exit below calls ResetTreeViewPosition
            // so the tree takes the whole control again when nothing is placed in that strip.
            SetTreeViewPosition();
            // Any missing piece (settings, getter, its PreSet, or the representation functor)
            // means there are no visualization variants to offer, so the tree keeps the full area.
            if (visualizationModifierSettings == null || visualizationModifierSettings.GetterFunction == null
                || visualizationModifierSettings.GetterFunction.PreSet == null || VisualizationModifierRepresentation == null)
            {
                ResetTreeViewPosition();
                return;
            }
            // The PreSet keys are copied into a list because GetCurrentVisualizationModifierName
            // removes entries from the list it is given.
            IEnumerator<string> enumerator = visualizationModifierSettings.GetterFunction.PreSet.GetEnumerator();
            List<string> allKeys = new List<string>();
            while (enumerator.MoveNext())
                allKeys.Add(enumerator.Current);
            if (0 >= allKeys.Count)
            {
                ResetTreeViewPosition();
                return;
            }
            string currentKey = string.Empty;
            List<SizeF> listControlSize = new List<SizeF>();
            List<string> orderedVisualizationNameList = new List<string>();
            // The keys come back ordered by VisualizationModifierLesserComparer, and controls are
            // placed left to right in that order. Without a comparer they stay in PreSet order.
            orderedVisualizationNameList = GetCurrentVisualizationModifierName(allKeys);
            bool createMenu = false;
            bool hasMenuItem = false;
            for (int i = 0; i < orderedVisualizationNameList.Count; i++)
            {
                currentKey = orderedVisualizationNameList[i];
                // A null selector means this key gets neither a control nor a menu entry.
                IControlSelector controlSelector = VisualizationModifierRepresentation(visualizationModifierSettings, currentKey);
                if (controlSelector != null)
                {
                    hasMenuItem = true;
                    // The space left in the strip is computed before this control is added, so
                    // each control is offered only the width not yet used by earlier ones.
                    SizeF maxSize = GetMaxSize(listControlSize);
                    SizeF prefSize = controlSelector.SizeOfPreferredControl(currentKey, visualizationModifierSettings, maxSize);
                    Control ctrl = controlSelector.CreatePreferredControl(currentKey, visualizationModifierSettings, prefSize);
                    // A selector that returns no control has its key shown in the "Settings" menu
                    // instead.
                    if (ctrl != null)
                    {
                        AddSelectedControl(ctrl);
                        listControlSize.Add(ctrl.Size);
                    }
                    else {
                        visualizationsWithMenuEntries.Add(currentKey);
                        // Only one "Settings" menu is added per call, however many keys end up in
                        // the menu.
                        if (!createMenu)
                        {
                            createMenu = true;
                            // The menu strip is created only once. Later calls reuse it.
                            if (mainMenu == null) {
                                CreateMainMenu(maxSize);
                            }
                            GeneralMenuItem newMenu = new GeneralMenuItem("Settings", "ExtendedTreeView.FinishInitialization", "MyDynamicEnvironment", Array.Empty<string>());
                            // The menu items are built when the dropdown opens, so they reflect
                            // visualizationsWithMenuEntries at that moment, not at creation time.
                            newMenu.DropDownItemsFunctor = gMI1 => {
                                AddMenuItems(gMI1);
                            };
                            MenuHelper.AddMenuItem(mainMenu, newMenu);
                        }
                    }
                }
            }
            // If every selector returned null, nothing occupies the top strip and the tree takes
            // the full area.
            if (!hasMenuItem) {
                ResetTreeViewPosition();
            }
        }

        /// <summary>
        /// Builds the "Settings" dropdown. Each visualization key is preceded by a separator.
        /// </summary>
        private void AddMenuItems(object menu) {
            foreach (string key in this.visualizationsWithMenuEntries) {
                MenuHelper.AddSeparatorItem(menu);
                IControlSelector controlSelector = this.VisualizationModifierRepresentation(VisualizationModifierSettings, key);
                int numberOfEntries = controlSelector.NumberOfMenuItems(key, this.VisualizationModifierSettings);
                // A key gets its own submenu only when it shares the menu with other keys and has
                // more than MenuItemMaxCount (5) entries. For example, with two keys where one has
                // 8 entries and the other 3, the first becomes a submenu and the second is listed
                // inline. A single key is always listed inline, whatever its entry count.
                if (visualizationsWithMenuEntries.Count > 1 && numberOfEntries > MenuItemMaxCount)
                {
                    GeneralMenuItem newMenu = new GeneralMenuItem(key, "ExtendedTreeView.AddMenuItems", "MyDynamicEnvironment", Array.Empty<string>());
                    // The submenu items are also created lazily, when that submenu opens.
                    newMenu.DropDownItemsFunctor = gMI1 => {
                        controlSelector.AddMenuItem(gMI1, true, key, VisualizationModifierSettings);
                    };
                    MenuHelper.AddMenuItem(menu, newMenu);
                }
                else
                {
                    controlSelector.AddMenuItem(menu, true, key, this.VisualizationModifierSettings);
                }
            }
        }

        /// <summary>
        /// Gives the tree view the whole size of this control, at the control's top-left corner.
        /// </summary>
        private void ResetTreeViewPosition() {
            treeView.Size = new Size(this.Width, this.Height);
            treeView.Location = new Point(0, 0);
        }

        /// <summary>
        /// Orders the visualization modifier names in an ordered list of sublists.
        /// The ordering is done first by introducing a lesser order on the visualization order and second by ordering the result into sublists afterwards.
        /// </summary>
        /// <param name="visualizationNameList">List of visualization names to be ordered.</param>
        /// <returns>
        /// A ordered list of sublists. The elements in each sublist are equivalent according to the ordering functor.
        /// </returns>
        private List<string> GetCurrentVisualizationModifierName(List<string> visualizationNameList)
        {
            // Without a comparer no ordering is applied and the list is returned unchanged.
            if (VisualizationModifierLesserComparer == null) {
                return visualizationNameList;
            }
            string currentVisualizationName = "";
            bool sameVisualizationBlock = false;
            List<string> resultVisualizationName = new List<string>();
            List<string> memo = new List<string>();
            while (visualizationNameList.Count != 0)
            {
                currentVisualizationName = visualizationNameList[0];
                for (int i = 1; i < visualizationNameList.Count; i++)
                {
                    string nextVisualizationName = visualizationNameList[i];
                    // A greater name was found, so the names collected as equal to the old
                    // candidate no longer belong with the new one and are discarded.
                    if (VisualizationModifierLesserComparer(currentVisualizationName, nextVisualizationName))
                    {
                        currentVisualizationName = nextVisualizationName;
                        if (sameVisualizationBlock)
                        {
                            memo.Clear();
                            sameVisualizationBlock = false;
                        }
                    }
                    else if (!VisualizationModifierLesserComparer(currentVisualizationName, nextVisualizationName) && !VisualizationModifierLesserComparer(nextVisualizationName, currentVisualizationName))
                    {
                        sameVisualizationBlock = true;
                        memo.Add(nextVisualizationName);
                    }
                }
                if (!string.IsNullOrEmpty(currentVisualizationName))
                {
                    resultVisualizationName.Add(currentVisualizationName);
                    // The candidate and its equivalents are removed from the input so the next
                    // pass looks only at the remaining names.
                    visualizationNameList.Remove(currentVisualizationName);
                    foreach (string mem in memo)
                    {
                        resultVisualizationName.Add(mem);
                        visualizationNameList.Remove(mem);
                    }
                    sameVisualizationBlock = false;
                    memo.Clear();
                }
                else
                {
                    visualizationNameList.Remove(currentVisualizationName);
                    sameVisualizationBlock = false;
                    memo.Clear();
                }
            }
            return resultVisualizationName;
        }

        /// <summary>
        /// Returns the width still free in the top strip, at ConstantHeight. Example: a control 411
        /// wide holding controls 100 and 80 wide leaves 231 x 25. ControlSpace gaps are not
        /// subtracted.
        /// </summary>
        private SizeF GetMaxSize(List<SizeF> listControlSize)
        {
            float totalWidth = 0;
            foreach (SizeF size in listControlSize)
            {
                totalWidth = totalWidth + size.Width;
            }
            return new SizeF(this.Width - totalWidth, ConstantHeight);
        }

        private void AddSelectedControl(Control ctrl)
        {
            // Controls are laid out in one row. The x position advances by the control width plus
            // ControlSpace. Example: starting at 2, a 100-wide control moves the next one to 107.
            ctrl.Location = new Point(controlXPosition, controlYPosition);
            this.Controls.Add(ctrl);
            controlXPosition = controlXPosition + ctrl.Width + ControlSpace;
        }

        /// <summary>
        /// The menu strip sits in a panel placed after the controls already added, and it uses the
        /// control's colors so it blends with the strip. Stretch is off so the strip does not fill
        /// the panel width.
        /// </summary>
        private void CreateMainMenu(SizeF maxSize)
        {
            mainMenu = new MenuStrip();
            mainPanel = new Panel();
            mainMenu.Stretch = false;
            mainMenu.BackColor = this.BackColor;
            mainMenu.ForeColor = this.ForeColor;
            mainPanel.Location = new Point(controlXPosition, controlYPosition);
            mainPanel.Width = Convert.ToInt32(this.Width);
            mainPanel.Height = Convert.ToInt32(maxSize.Height);
            this.Controls.Add(mainPanel);
            mainPanel.Controls.Add(mainMenu);
        }

        /// <summary>
        /// Uses the hash code, so the id is only as stable as GetHashCode.
        /// </summary>
        public object DebugId { get => GetHashCode(); }
        /// <summary>
        /// Assigned values are ignored. The tag always reflects Name.
        /// </summary>
        public object DebugTag { get => Name; set { } }

        /// <summary>
        /// String representation of the instance.
        /// </summary>
        /// <returns>the string representation of the instance.</returns>
        public override string ToString()
        {
            StringBuilder resBuilder = new StringBuilder();
            resBuilder.Append("ExtendedTreeView<" + typeof(T).Name + ">(");
            DebugHelper.AppendDebugInfo(this, resBuilder, true);
            resBuilder.Append(")");
            return resBuilder.ToString();
        }

        /// <summary>
        /// Yields nothing while the inner tree view is null, otherwise exactly that one view.
        /// </summary>
        IEnumerable<TreeViewBase> ITreeViewsOwner.TreeViews() {
            if (null != treeView) {
                yield return treeView;
            }
        }

        protected override void Dispose(bool disposing)
        {
            // Only the components container is disposed here. Child controls are handled by
            // base.Dispose.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Name = "ExtendedTreeView";
            this.Size = new Size(411, 355);
            this.ResumeLayout(false);
        }
    }
}
