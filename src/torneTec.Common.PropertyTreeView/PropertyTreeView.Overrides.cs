/*
 * Turns the displayed objects into the forest of generic-object rows that the inner tree view
 * shows, and supplies the type and info texts for a selected row. GetGenericObjectForest chooses
 * between the tree and a too-many-objects message. It builds the unfolded forest from each
 * object's relevant property forest and folds it by name when folding is on. Each row is a
 * property-based generic object whose children and change events come from the property forest, so
 * changes there reach the tree. The rest forwards view settings to the inner tree view, disposes
 * components and lays out the split container with the info box.
 */
using torneTec.Common.BasicDotNetControls;
using torneTec.Common.ExtendedTreeView;
using torneTec.Common.Foundation.BasicDataStructureInterfaces;
using torneTec.Common.Foundation.BasicDataStructures.Enumerable;
using torneTec.Common.Foundation.BasicDataStructures.Forest;
using torneTec.Common.Foundation.BasicDataStructures.GenericObject;
using torneTec.Common.Foundation.BasicDataStructures.Property;
using torneTec.Common.Foundation.BasicDataStructures.Containers;
using torneTec.Common.Foundation.BasicDataStructures.Transaction;
using torneTec.Common.Foundation.FundamentalTypes;
using torneTec.Common.Foundation.GUIInterfaces;
using torneTec.Common.PropertyTreeView.Interfaces;
using torneTec.Common.TreeView;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;

namespace torneTec.Common.PropertyTreeView
{
    partial class PropertyTreeView<T>
    {
        #region generic object forest stuff

        /// <summary>
        /// Returns the forest of generic objects for the displayed objects.
        /// </summary>
        /// <param name="forceDisplay">If true the objects are displayed even if there are more than the maximum number.</param>
        private IForest<IGenericObject> GetGenericObjectForest(bool forceDisplay)
        {
            // With no displayed objects, the visibility of the tree and the message is left as it
            // was and an empty forest is returned.
            if (m_DisplayedObjects != null)
            {
                // Example: with the maximum at 100, 150 objects show the message unless
                // forceDisplay is set, which the message control's click passes.
                if ((m_DisplayedObjects.Count <= MaximumNumberOfDisplayedObjects) || (forceDisplay))
                {
                    ShowTreeView(true, null);
                    // The unfolded forest is built first in every case here; folding wraps it
                    // rather than replacing it.
                    IForest<IGenericObject> forest = GetGenericObjectUnfoldedForest();
                    if (m_FoldProperties)
                    {
                        return FoldGenericObjectForest(forest);
                    }
                    else
                    {
                        return forest;
                    }

                }
                else
                {
                    string element;
                    element = "Currently " + m_DisplayedObjects.Count + " elements are selected.\r\n\r\n";
                    element += "More than " + MaximumNumberOfDisplayedObjects +
                        " elements are not displayed by default because this could take a lot of time and memory.\r\n\r\n";
                    element += "Click in the control to see the properties of the elements.";
                    ShowTreeView(false, element);
                }
            }
            // Reached both with no displayed objects and in the too-many case; the tree then gets
            // a forest built without a top-nodes functor.
            return new FunctorBasedForest<IGenericObject>(null);
        }

		/// <summary>
		/// Folds the generic objects of the given forest that belong together.
		/// </summary>
		/// <param name="genObjForest">The forest of generic objects.</param>
		/// <returns>The folded forest.</returns>
		private static IForest<IGenericObject> FoldGenericObjectForest(IForest<IGenericObject> genObjForest)
        {
            // Builds the single row that stands for a group of equal-named nodes gathered by the
            // fold forest; eN is that group, and each query below combines the answers of its
            // members.
            Functor<IEnumerable<IGenericObject>, IGenericObject> topNodesFunctor = delegate (IEnumerable<IGenericObject> eN) 
            { 
                return new SimpleGenericObject()
                { 
                    GetEqualityObjectFunctor = delegate(SimpleGenericObject gO1, string s, IList l)
                    {
                        // The combined object is its own equality object.
                        return gO1;
                    },
                    GetChildrenFunctor = delegate(SimpleGenericObject c, string e, IList f) 
                    {
                        return WrapTypelessEnumerable<IGenericObject>.Create((System.Collections.IEnumerable)eN);
                    },
                    GetPropertyValueFunctor = delegate(SimpleGenericObject gO1, string s, IList l)
                    {
                        // The name is taken from the first member only, since members are grouped
                        // by equal names; an empty group gives null.
                        if(s == "Name")
                        {
                            foreach (IGenericObject genObj in eN)
                            {
                                return genObj.GetPropertyValue("Name");
                            }
                            return null;
                        }

                        // Example: values 5, 5, 5 give 5; values 5, 5, 7 give null when 7 is
                        // reached; null then 5 also gives null.
                        object value = null;
                        bool firstValue = true;
                        foreach(IGenericObject gO in eN)
                        {
                            object o = gO.GetPropertyValue(s);
                            if (firstValue)
                            {
                                firstValue = false;
                                value = o;
                            }
                            // The values are compared by value, so equal boxed values from
                            // different objects give the shared value. The first value, even
                            // null, is the one every later value must match.
                            else if (!Object.Equals(value, o))
                            {
                                return null;
                            }
                        }
                        return value;
                    },
                    GetPropertyIsSettableFunctor = delegate (SimpleGenericObject gO1, string s, IList l)
                    {
                        // all is combined with & starting from True and any with | starting from
                        // False; when they end equal, that common value is returned, otherwise
                        // Unknown. An empty group leaves all True and any False, which gives
                        // Unknown.
                        Bool3 all = Bool3.True;
                        Bool3 any = Bool3.False;
                        foreach (IGenericObject gO in eN)
                        {
                            Bool3 isGettable = gO.GetPropertyIsSettable(s);
                            all = all & isGettable;
                            any = any | isGettable;
                        }
                        if (all == any)
                        {
                            return all;
                        }
                        return Bool3.Unknown;

                    },
                    GetPropertyTypeFunctor = delegate (SimpleGenericObject gO1, string s, IList l)
                    {
                        // The type is shared only if every member reports an equal type, otherwise
                        // null; an empty group also gives null.
                        IType type = null;
                        bool first = true;
                        foreach (IGenericObject gO in eN)
                        {
                            if (first)
                            {
                                first = false;
                                type = gO.GetPropertyType(s);
                            }
                            else
                            {
                                IType type2 = gO.GetPropertyType(s);
                                if (!Object.Equals(type, type2))
                                {
                                    return null;
                                }

                            }
                        }
                        return type;
                    }
                }; 
            };

            // Fold children are each node's "Unfold" children, the same name the FoldProperty
            // columns unfold with.
            Functor<IGenericObject, IEnumerable<IGenericObject>> getChildrenFunctor = delegate (IGenericObject gO1) { return WrapTypelessEnumerable<IGenericObject>.Create((IEnumerable)gO1.GetChildren("Unfold")); };



            // Nodes whose Name values are equal under MyEqualityComparer are merged by
            // topNodesFunctor into one row, so a property common to several displayed objects
            // appears once.
            var foldForest = new FoldForest<IGenericObject, IGenericObject>(genObjForest,
                new MyEqualityComparer(),
                topNodesFunctor, getChildrenFunctor);

            Comparison<IGenericObject> comparer = delegate (IGenericObject x1, IGenericObject x2)
            {
                // OrderNumber is a double from the column property functor, 0 when the property
                // gives none, so rows sort by it in ascending order.
                double orderNumber1 = (double)x1.GetPropertyValue("OrderNumber");
                double orderNumber2 = (double)x2.GetPropertyValue("OrderNumber");
                return Comparer<double>.Default.Compare(orderNumber1, orderNumber2);
            };
			foldForest.SetOrderComparer(comparer);
            return new CacheForest<IGenericObject>(foldForest);
        }

        /// <summary>
        /// Creates the forest of generic objects for the relevant properties of all displayed objects.
        /// </summary>
        /// <returns>
        /// IForest holding the elements.
        /// </returns>
        IForest<IGenericObject> GetGenericObjectUnfoldedForest()
        {
            // Combines two forests: the generic-object forest over the rows, and a top-nodes
            // forest listing the top properties of every displayed object. Example: two displayed
            // objects with three top properties each give six top rows before folding.
            CombineForestsForest<IGenericObject> result = new CombineForestsForest<IGenericObject>();
            // Named "Main", the only name for which the row children functor below returns
            // children.
            var  genericObjectForest = new GenericObjectForest<IGenericObject>("Main");
            result.AddForest(genericObjectForest);
            
            // We remember the relevant property forest of each displayed object.
            var relevantPropertyForests = new List<Pair<T, IForest<IProperty<T, object>>>>();
            // Each object's relevant property forest is read once, inside a read transaction on
            // the displayed set when it supports one and a fresh SimpleTransaction otherwise. A
            // later change to which forest an object has is seen only after ResetForest.
            using (var transaction = new ReadTransactionScope(m_DisplayedObjects as ITransaction ?? new SimpleTransaction()))
            {
                foreach (var selObj in m_DisplayedObjects)
                {
                    relevantPropertyForests.Add(FTuple.Get(selObj, m_RelevantPropertyProperty.GetterFunction.Apply(selObj)));
                }
            }

            // Create top nodes forest for given property forest.
            var topNodesForest = new FunctorBasedForest<IGenericObject>(
                delegate()
                {
                    // We store all the enumerables in a list.
                    List<IEnumerable<IGenericObject>> enumerablesList = new List<IEnumerable<IGenericObject>>();

                    // For each pair of selected object and relevant property forest..
                    foreach (var propForestPair in relevantPropertyForests)
                    {
                        // ... we take the top node of this forest ...
                        IEnumerable<IProperty<T, object>> topNodes = propForestPair.Second.TopNodes;

                        // ... and connect it with the object itself.
                        FunctorApplyEnumerable<IProperty<T, object>, IGenericObject> propEnumerable = new FunctorApplyEnumerable<IProperty<T, object>, IGenericObject>(
                            GenericObjectFunctor1(propForestPair.First, propForestPair.Second), topNodes);


                        // Add this enumerable to the list.
                        enumerablesList.Add(propEnumerable);
                    }

                    // The all these enumerables are now joined and at last returned.
                    return new JoinEnumerables<IGenericObject>(enumerablesList);
                });

            // Changes of the relevant property forests are forwarded to the top nodes forest.


            VoidFunctor<object, ForestChangedEventArgs<IProperty<T, object>>> fC = delegate
                                                (object sender, ForestChangedEventArgs<IProperty<T, object>> eA)
            {
                // Any change in any object's property forest re-raises the top-nodes event, so the
                // whole top level is enumerated again.
                topNodesForest.RaiseEvent();
            };
            
            // Subscriptions exist only while the forest's change event is connected; the same fC
            // instance is removed on unconnect, so both handlers must keep using it.
            topNodesForest.ChangedWrapper.ConnectFunctor =
            delegate(object obj)
            {
                foreach (var prop1 in relevantPropertyForests)
                {
                    prop1.Second.Changed += fC;
                }
            };
            topNodesForest.ChangedWrapper.UnConnectFunctor =
            delegate(object obj)
            {
                foreach (var prop1 in relevantPropertyForests)
                {
                    prop1.Second.Changed -= fC;
                }
            };
            
            result.AddForest(topNodesForest);
			
            return result;
        }

        Functor<IProperty<T, object>, IGenericObject> GenericObjectFunctor1(
            T selObj, IForest<IProperty<T, object>> propForest)
        {
            // A new decorator is made on each call, that is, each time the top nodes are
            // enumerated; every row the returned functor makes, descendants included, shares it
            // for children and change events.
            var decoratorForest = new DecoratorForest<IProperty<T, object>>(propForest);
            return GenericObjectFunctor(selObj, decoratorForest);
        }

        Functor<IProperty<T, object>, IGenericObject> GenericObjectFunctor(
            T selObj, IForest<IProperty<T, object>> propForest)
        {
            return delegate (IProperty<T, object> prop)
            {
				// The column property functor maps column names such as "Name", "Value" or
				// "InfoText" to the properties this row exposes for this object and property.
				Functor<string, IProperty<T, object>> colPropFunctor = m_ColumnPropertyFunctor(selObj, prop);
				var genObj = new PropertyBasedGenericObject<T, object>(colPropFunctor, selObj);
				genObj.IsValidFunctor = this.ValueIsValidFunctor;
				// Only the "Main" query yields children: the property's children in propForest,
				// each wrapped by a fresh call of this same functor, so child rows are recreated
				// on each enumeration.
				genObj.ChildrenFunctor = delegate(IGenericObject gO, string name, IList addArgs)
                {
                    if (name == "Main")
                    {
                        return new FunctorApplyEnumerable<IProperty<T, object>, object>(
                             delegate(IProperty<T, object> prop1) { return GenericObjectFunctor(selObj, propForest).Invoke(prop1); },
                             propForest.Children(prop));
                    }
                    // Any other name gives an empty enumerable from this functor.
                    return new EmptyEnumerable<object>();
                };
                VoidFunctor<object, ForestChangedEventArgs<IProperty<T, object>>> fC = delegate
                                                    (object c, ForestChangedEventArgs<IProperty<T, object>> e)
                {
                    genObj.RaiseEvent();
                };

                // As with the top nodes, the row listens to its property forest only while its own
                // change event is connected, and re-raises every forest change.
                genObj.ChangedWrapper.ConnectFunctor =
                    delegate(object c)
                    {
                        propForest.Changed += fC;
                    };
                genObj.ChangedWrapper.UnConnectFunctor =
                delegate(object c)
                {
                    propForest.Changed -= fC;
                };
                return genObj;
            }
            ;
        }

        #endregion

		private string GetTypeText(IGenericObject selObj)
		{
			if (selObj != null)
			{
				if (m_CurrentValueColumn != null)
				{
					// Returns null when nothing is selected, when there is no value column, or
					// when the column reports no type for the row.
					IType iType = m_CurrentValueColumn.ValueType(selObj);
					if (iType == null)
					{
						return null;
					}
					string mainText = m_ITypeIType.ValueToString(iType);

					string unit = iType.Unit;

					if (!string.IsNullOrEmpty(unit))
					{
						// Example: a type with unit "mm" gives its type text followed by "   Unit:
						// mm"; an empty or null unit adds nothing.
						mainText = mainText + "   Unit: " + unit;
					}

					return mainText;
				}
			}
			return null;
		}

		private string GetInfoText(IGenericObject selObj)
		{
			if (selObj != null)
			{
				// InfoText comes from the info box contents functor; a value that is not a string
				// gives null.
				String extendedInfoString = selObj.GetPropertyValue("InfoText") as String;
				return extendedInfoString;
			}
			return null;
		}
    }


	/// <summary>
	/// Implements a Property tree view which is a tree view of properties.
	/// </summary>
	public partial class PropertyTreeView<T>
	{
		#region additional properties of the view of the controller

		/// <summary>
		///  A property of properties containing several pieces of information about visualizations,
		///  forwarded to the internal tree view.
		/// </summary>
		/// <value>
		/// A property of properties containing several pieces of information about visualizations.
		/// </value>
		public override IProperty<String, object> VisualizationModifierSettings
		{
			// These settings are kept only by the inner tree view; this control stores nothing of
			// its own for them.
			get { return m_TreeView.VisualizationModifierSettings; }
			set { m_TreeView.VisualizationModifierSettings = value; }
		}
		
		/// <summary>
		/// The lesser comparer functor of the visualization modifier, forwarded to the internal tree view.
		/// </summary>
		public override Functor<String, String, bool> VisualizationModifierLesserComparer
        {
            get { return m_TreeView.VisualizationModifierLesserComparer; }
            set { m_TreeView.VisualizationModifierLesserComparer = value; }
        }

		/// <summary>
		///  The representation functor of the visualization modifier, forwarded to the internal tree view.
		/// </summary>
		public override Functor<IProperty<String, object>, String, IControlSelector> VisualizationModifierRepresentation
		{
			get { return m_TreeView.VisualizationModifierRepresentation; }
			set { m_TreeView.VisualizationModifierRepresentation = value; }
		}

        /// <summary>
        /// The view controllers are likewise passed straight through to the inner tree view.
        /// </summary>
        public IViewController ViewController
        {
            get
            {
                return m_TreeView.ViewController;
            }
            set
            {
                m_TreeView.ViewController = value;
            }
        }

        public IViewControllerDragDrop ViewControllerDragDrop
        {
            get
            {
                return m_TreeView.ViewControllerDragDrop;
            }
            set
            {
                m_TreeView.ViewControllerDragDrop = value;
            }
        }

        public IViewControllerKey ViewControllerKey
        {
            get
            {
                return m_TreeView.ViewControllerKey;
            }
            set
            {
                m_TreeView.ViewControllerKey = value;
            }
        }

        public IViewControllerMouse ViewControllerMouse
        {
            get
            {
                return m_TreeView.ViewControllerMouse;
            }
            set
            {
                m_TreeView.ViewControllerMouse = value;
            }
        }
		#endregion
	}

	/// <remarks>
	/// Standard dispose method of .NET.
	/// </remarks>
	public partial class PropertyTreeView<T>
        {
            protected override void Dispose(bool disposing)
            {
                if (disposing && (components != null))
                {
                    components.Dispose();
                }
                base.Dispose(disposing);
            }

            #region Component Designer generated code
            /// <summary>
            /// Builds the horizontal split container with the info box filling its lower panel. The
            /// constructor calls this after creating the tree view and the type box, then adds both
            /// to the upper panel. Layout is suspended until all settings are made.
            /// </summary>
            private void InitializeComponent()
            {
                this.textSplitter = new DSSplitContainer();
                this.InfoBox = GenericPropertyTreeViewBaseBase.CreateInfoBoxControl();
                this.textSplitter.Panel2.SuspendLayout();
                this.textSplitter.SuspendLayout();
                this.SuspendLayout();
                // 
                // textSplitter
                // 
                this.textSplitter.Dock = System.Windows.Forms.DockStyle.Fill;
                this.textSplitter.Location = new System.Drawing.Point(0, 0);
                this.textSplitter.Name = "textSplitter";
                this.textSplitter.Orientation = System.Windows.Forms.Orientation.Horizontal;
                // 
                // textSplitter.Panel2
                // 
                this.textSplitter.Panel2.Controls.Add(this.InfoBox);
                this.textSplitter.Size = new System.Drawing.Size(350, 300);
                this.textSplitter.SplitterDistance = 226;
                this.textSplitter.TabIndex = 0;
                // 
                // InfoBox
                //             
                this.InfoBox.Dock = System.Windows.Forms.DockStyle.Fill;
                this.InfoBox.Location = new System.Drawing.Point(0, 0);
                this.InfoBox.Name = "InfoBox";
                this.InfoBox.Size = new System.Drawing.Size(350, 70);
                this.InfoBox.TabIndex = 0;
                this.InfoBox.Text = "";
                // 
                // PropertyTreeView
                // 
                this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
                this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
                this.Controls.Add(this.textSplitter);
                this.Name = "PropertyTreeView";
                this.Size = new System.Drawing.Size(350, 300);
                this.textSplitter.Panel2.ResumeLayout(false);
                this.textSplitter.ResumeLayout(false);
                this.ResumeLayout(false);

            }
            #endregion
        }
}
