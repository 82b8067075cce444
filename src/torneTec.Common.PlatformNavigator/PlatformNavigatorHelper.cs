using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using torneTec.Common.Foundation.BasicDataStructureInterfaces;
using torneTec.Common.Foundation.BasicDataStructures;
using torneTec.Common.Foundation.BasicDataStructures.Containers;
using torneTec.Common.Foundation.BasicDataStructures.Enumerable;
using torneTec.Common.Foundation.BasicDataStructures.Forest;
using torneTec.Common.Foundation.BasicDataStructures.ITypeImpl;
using torneTec.Common.Foundation.BasicDataStructures.Property;
using torneTec.Common.Foundation.FundamentalTypes;
using torneTec.Common.PlatformNavigator.Properties;
using torneTec.Common.TreeView;
using torneTec.InterfaceDefinitions.PlatformManagement;
using torneTec.InterfaceDefinitions.PlatformManagement.Internal;
using Image = System.Drawing.Image;

namespace torneTec.Common.PlatformNavigator {
    /// <summary> EqualityComparer for PlatformNodes. </summary>
    public sealed class DSEqualityComparer : IEqualityComparer<object> {
        /// <summary> Returns, if two object are equal by means of IPlatformNode. </summary>
        /// <param name="x"> object as first operator </param>
        /// <param name="y"> object as second operator </param>
        /// <returns> true if the Id and the parent are equal; otherwise false </returns>
        public bool Equals(object x, object y) {
            // Both operands may be a platform node or a collection whose first element stands for
            // the node; anything else yields null here.
            IPlatformNode nX = GetPlatformNode(x);
            IPlatformNode nY = GetPlatformNode(y);

            // If either side is not a platform node, this falls back to reference equality on the
            // raw objects.
            if (nX == null || nY == null)
                return x == y;
            // Nodes match only when their ids match and their parents have the same id, so one id
            // under two different parents counts as two distinct nodes.
            if (nX.Id != nY.Id)
                return false;

            if ((nX.Parent != null) && (nY.Parent != null))
                return (nX.Parent.Id == nY.Parent.Id);
            // Reached when at least one parent is null; two root nodes compare equal here, while a
            // root node and a child never do.
            return Equals(nX.Parent, nY.Parent);
        }

        /// <summary> Creates a hash code for the object. </summary>
        /// <param name="obj"> arbitrary object </param>
        /// <returns> hash code for the object </returns>
        public int GetHashCode(object obj) {
            IPlatformNode n = GetPlatformNode(obj);
            // The hash uses only the id, which agrees with Equals: equal nodes always share an id.
            if (n != null)
                return n.Id;
            // use default hash functionality
            return obj == null ? 0 : obj.GetHashCode();
        }

        /// <summary>
        /// Only the first element of a collection is inspected; if it is not a platform node, the
        /// result is null even when later elements are.
        /// </summary>
        private static IPlatformNode GetPlatformNode(object o) {
            IPlatformNode n = o as IPlatformNode;
            if (n == null) {

                IEnumerable<object> nc = o as IEnumerable<object>;
                if (nc != null) {
                    foreach (object x in nc) {
                        n = x as IPlatformNode;
                        break;
                    }
                }

            }
            return n;
        }
    }


    /// <summary>
    /// All informations for the setup of an Functor belongs to this class
    /// </summary>
    public sealed class DSFunctor {
        private Set<Pair<Image, string>> membershipValues;
        private SimpleType membershipType;
        private bool m_AllowColumnMove = true;

        /// <summary>  Constructor of class DSFunctor </summary>
        public DSFunctor() {
            membershipValues = new Set<Pair<Image, string>>();

            // The values functor wraps the live membership set, so icons collected later by the
            // membership getter are also offered as combo box values.
            Functor<IEnumerable<object>> valuesFunctor = new Functor<IEnumerable<object>>(() => WrapTypelessEnumerable<object>.Create(membershipValues));
            Functor<object, string> valueToStringFunctor = new Functor<object, string>(obj => {
                Pair<Image, string> pair = obj as Pair<Image, string>;
                // The combo box caption is the pair's string; values that are not pairs have no
                // caption.
                return (pair != (Pair<Image, string>)null) ? pair.Second : null;
            });
            membershipType = new SimpleType {
                ValuesFunctor = valuesFunctor,
                ValueToStringFunctor = valueToStringFunctor
            };
            // The same image combo box is registered for both flag values of the standard map, so
            // membership cells look the same in either case.
            TreeViewBase.AddRepositoryItemToStandardMap1(membershipType, true, RepositoryItemHelper.CreateRepositoryItemImageComboBox(membershipType, (obj, type) => {
                return ((Pair<Image, string>)obj).First;
            }, "near"));
            TreeViewBase.AddRepositoryItemToStandardMap1(membershipType, false, RepositoryItemHelper.CreateRepositoryItemImageComboBox(membershipType, (obj, type) => {
                return ((Pair<Image, string>)obj).First;
            }, "near"));
        }

        /// <summary> Setup the Property trype node </summary>
        public IProperty<Pair<int, object>, object> PropertyTypeIcon() {
            // Getter input is a pair of tree level and node; the icon is taken from the node, or
            // from the first platform node inside a collection.
            SimpleProperty<Pair<int, object>, object> rProperty = SimpleProperty<Pair<int, object>, object>.CreateWithDictionary();
            Functor<Pair<int, object>, object> fNode = new Functor<Pair<int, object>, object>(pN => {
                if (null != pN) {
                    // check for IPlatformNode object
                    IPlatformNode n = pN.Second as IPlatformNode;
                    if (n != null)
                        return n.GetIcon(IconPurpose.Type);

                    IEnumerable<object> nc = pN.Second as IEnumerable<object>;
                    if (nc != null) {
                        // Unlike the equality comparer, this loop skips elements that are not
                        // platform nodes until it finds one.
                        foreach (object x in nc) {
                            n = x as IPlatformNode;
                            if (n != null)
                                return n.GetIcon(IconPurpose.Type);
                        }
                    }
                }
                return null;
            });
            rProperty.SetGetterFunction(fNode);

            return rProperty;
        }

        /// <summary> Setup the Property type in state read-only node </summary>
        public IProperty<Pair<int, object>, object> PropertyStateIcon() {
            // Same lookup as the type icon, but it returns the state icon.
            SimpleProperty<Pair<int, object>, object> rProperty = SimpleProperty<Pair<int, object>, object>.CreateWithDictionary();
            Functor<Pair<int, object>, object> fNode = new Functor<Pair<int, object>, object>(pN => {
                if (null != pN) {
                    // check for IPlatformNode object
                    IPlatformNode n = pN.Second as IPlatformNode;
                    if (n != null)
                        return n.GetIcon(IconPurpose.State);

                    IEnumerable<object> nc = pN.Second as IEnumerable<object>;
                    if (nc != null) {
                        foreach (object x in nc) {
                            n = x as IPlatformNode;
                            if (n != null)
                                return n.GetIcon(IconPurpose.State);
                        }
                    }
                }
                return null;
            });
            rProperty.SetGetterFunction(fNode);

            return rProperty;
        }

        /// <summary> Sets if the user is allowed to move a column. </summary>
        /// <param name="allowColumnMove">
        /// True if user can move the column normaly, false - user will not be able to move the column
        /// from its position by drag and drop, but can still show or hide it using the Customization
        /// Form if the column has been placed there
        /// </param>
        public void AllowColumnMove(bool allowColumnMove) {
            // Read only when the membership and overlay columns are built, so this must be called
            // before those property methods to take effect.
            m_AllowColumnMove = allowColumnMove;
        }

        /// <summary> Setup the Name Property </summary>
        public SimpleProperty<object, object> PropertyDisplayName() {
            SimpleProperty<object, object> rProperty = SimpleProperty<object, object>.CreateWithDictionary();
            Functor<object, object> fNode = new Functor<object, object>(pN => {
                // check for IPlatformNode object
                IPlatformNode n = pN as IPlatformNode;
                if (n != null)
                    return n.DisplayText;

                IEnumerable<object> nc = pN as IEnumerable<object>;
                if (nc != null) {
                    foreach (object x in nc) {
                        n = x as IPlatformNode;
                        if (n != null)
                            return n.DisplayText;
                    }
                }
                return null;
            });

            rProperty.SetGetterFunction(fNode);
            // The name column is fixed in place: it cannot be moved, sorted or hidden through the
            // customization form.
            rProperty.SetAdditionalInformation("Caption", Resources.IDS_COLNAME);
            rProperty.SetAdditionalInformation("MinWidth", 35);
            rProperty.SetAdditionalInformation("Width", 82);
            rProperty.SetAdditionalInformation("AllowMoveToCustomizationForm", false);
            rProperty.SetAdditionalInformation("ShowInCustomizationForm", false);
            rProperty.SetAdditionalInformation("AllowSort", false);
            rProperty.SetAdditionalInformation("AllowMove", false);

            return rProperty;
        }

        /// <summary> Setup the Membership Property </summary>
        public SimpleProperty<object, object> PropertyMembership() {
            SimpleProperty<object, object> rProperty = SimpleProperty<object, object>.CreateWithDictionary();
            Functor<object, object> fNode = new Functor<object, object>(pN => {
                if (pN != null) {
                    object membershipIcon = null;
                    // check for IPlatformNode object
                    IPlatformNode n = pN as IPlatformNode;
                    // The node's own membership icon takes precedence; the collection is searched
                    // only when it is null.
                    if (n != null) {
                        membershipIcon = n.GetIcon(IconPurpose.Membership);
                    }
                    if (membershipIcon == null) {
                        IEnumerable<object> nc = pN as IEnumerable<object>;
                        if (nc != null) {
                            foreach (object x in nc) {
                                n = x as IPlatformNode;
                                if (n != null) {
                                    membershipIcon = n.GetIcon(IconPurpose.Membership);
                                    break;
                                }
                            }
                        }
                    }
                    // Every value read is recorded in the shared membership set, and the type
                    // raises a change event so the combo box value list is refreshed.
                    membershipValues.Add(membershipIcon as Pair<Image, string>);
                    membershipType.RaiseEvent(null);
                    // A membership value that is not an image and caption pair is shown as null.
                    return membershipIcon as Pair<Image, string>;
                }
                return null;
            });

            Functor<object, IType> valueTypeFunctor = new Functor<object, IType>(e => {
                return membershipType;
            });
            // The membership column is read-only: the setter never applies a value, and settable
            // always reports false.
            Functor<Pair<object, object>, bool> setterFunctor = new Functor<Pair<object, object>, bool>(p => {
                return false;
            });
            Functor<object, Bool3> settableFunctor = new Functor<object, Bool3>(obj => {
                return Bool3.False;
            });
            rProperty.SetGetterFunction(fNode);
            rProperty.SetValueTypeFunction(valueTypeFunctor);
            rProperty.SetSetterFunction(setterFunctor);
            rProperty.SetSettableFunction(settableFunctor);
            rProperty.SetAdditionalInformation("Caption", Resources.IDS_COLEXPERIMENT);
            rProperty.SetAdditionalInformation("AllowMoveToCustomizationForm", true);
            rProperty.SetAdditionalInformation("ShowInCustomizationForm", true);
            rProperty.SetAdditionalInformation("AllowSort", false);
            // Uses the column-move flag as it stands when this method is called; later calls to
            // AllowColumnMove do not change this property.
            rProperty.SetAdditionalInformation("AllowMove", m_AllowColumnMove);
            rProperty.SetAdditionalInformation("MinWidth", 65);
            rProperty.SetAdditionalInformation("FixedWidth", false);

            return rProperty;
        }

        /// <summary> Setup the Overlay Property </summary>
        public SimpleProperty<object, object> PropertyOverlay() {
            SimpleProperty<object, object> rProperty = SimpleProperty<object, object>.CreateWithDictionary();
            Functor<object, object> fNode = new Functor<object, object>(pN => {
                if (pN != null) {
                    // check for IPlatformNode object
                    IPlatformNode n = pN as IPlatformNode;
                    if (n != null) {
                        // The overlay column shows the state icon, the same one the state icon
                        // property returns.
                        return n.GetIcon(IconPurpose.State);
                    }
                    IEnumerable<object> nc = pN as IEnumerable<object>;
                    if (nc != null) {
                        foreach (object x in nc) {
                            n = x as IPlatformNode;
                            if (n != null) {
                                return n.GetIcon(IconPurpose.State);
                            }
                        }
                    }
                }
                return null;
            });
            Functor<object, IType> valueTypeFunctor = new Functor<object, IType>(e => {
                // The value type is always the shared image type, so cells render as images.
                return ITypeServicePoint.imageType;
            });
            rProperty.SetGetterFunction(fNode);
            rProperty.SetValueTypeFunction(valueTypeFunctor);

            rProperty.SetAdditionalInformation("Caption", Resources.IDS_COLOVERLAY);
            rProperty.SetAdditionalInformation("AllowMoveToCustomizationForm", true);
            rProperty.SetAdditionalInformation("ShowInCustomizationForm", true);
            rProperty.SetAdditionalInformation("AllowSort", false);
            rProperty.SetAdditionalInformation("AllowMove", m_AllowColumnMove);
            rProperty.SetAdditionalInformation("Width", 40);
            // Fixed at 40 pixels, unlike the membership column, which may be resized down to a
            // minimum of 65.
            rProperty.SetAdditionalInformation("FixedWidth", true);
            return rProperty;
        }

        /// <summary>
        /// Set the Expanded nodes.
        /// A node without an own expansion state is expanded if its level is below 3.
        /// </summary>
        /// <returns>bool if the node will be Expanded (true) or backup (false) </returns>
        public bool Expanded(Pair<int, object> pN) {
            if (null != pN) {
                IPlatformNode n = pN.Second as IPlatformNode;
                // An explicit expansion state on the node always wins over the level rule below.
                if (n != null && n.IsExpanded != null) {
                    return n.IsExpanded.Value;
                }
                IEnumerable<object> nc = pN.Second as IEnumerable<object>;
                if (nc != null) {
                    foreach (object x in nc) {
                        n = x as IPlatformNode;
                        if (n != null && n.IsExpanded != null) {
                            return n.IsExpanded.Value;
                        }
                    }
                }
            }
            // Without an explicit state, the levels 0, 1 and 2 start expanded; level 3 and deeper
            // start collapsed.
            return (pN.First < 3);
        }
    }

    /// <summary> A simple forest based on an internal tree view that gets populated from IPlatformTree objects. </summary>
    internal sealed class NavigatorForest : BasicForest<object> {
        /// <summary>
        /// functor that fetches an IPlatformObject instance that corresponds to the platform in the proper workspace;
        /// is need to get the ChildNodesSorter for a node (it is stored there)
        /// </summary>
        private readonly Functor<string/*platformName*/, IPlatformObject/*typically a Platform*/> platformObjGetter;

        /// <summary> Creates nav forest. </summary>
        /// <param name="platformObjGetter">
        /// functor that fetches an IPlatformObject instance that corresponds to the platform in the
        /// proper workspace; is need to get the ChildNodesSorter for a node (it is stored there)
        /// </param>
        public NavigatorForest(Functor<string/*platformName*/, IPlatformObject/*typically a Platform*/> platformObjGetter) {
            // May be null; every platform lookup then yields null and the default ordering is
            // used.
            this.platformObjGetter = platformObjGetter;
        }

        /// <summary> Returns the children of a node, sorted by the platform's child node sorter if there is one. </summary>
        public override IEnumerable<object> Children(object t) {

            IPlatformNode node = t as IPlatformNode;
            // Objects that are not platform nodes never have children in this forest.
            if (node == null)
                return new EmptyEnumerable<object>();

            string platName = node.PlatformName;
            // also all children can come from another PlatformData source!
            IPlatformNodes nodes = GetPlatformObject(platName) as IPlatformNodes;
            if (nodes != null && nodes.ChildNodesSorter != null)
                return WrapTypelessEnumerable<object>.Create(nodes.ChildNodesSorter(node, node.Children.ToList()));

            return WrapTypelessEnumerable<object>.Create(node);
        }

        /// <summary> Event handler. Called from views when sorting for a certain criterium is requested. </summary>
        /// <param name="eN"> Nodes to sort. Actually, we expect a list of Sets here, one set for each sibling </param>
        /// <returns> Sorted nodes. </returns>
        public IEnumerable<object> SortSibling(IEnumerable<object> eN) {

            // if there are more entries, it means that children of multiple parents want to have a certain order!
            // currently we really only expect that siblings want to be sorted, not arbitrary nodes!
            if (eN.Count() > 1) {
                // Only the case where every entry is a set holding exactly one node is treated as
                // a plain sibling list; if any set holds more or fewer nodes, the fallback below
                // is used instead.
                if (eN.Count() == eN.Where(obj => {
                    Set<object> s = (Set<object>)obj;
                    if (s.Count == 1)
                        return true;
                    return false;
                }).Count()) {
                    // ok, all is as expected!
                    IPlatformNode parent = (IPlatformNode)((Set<object>)eN.FirstOrDefault()).FirstOrDefault();

                    // see if this node has a special child node sorting in the IPlatformData container
                    IPlatformNodes nodes = GetPlatformObject(parent.PlatformName) as IPlatformNodes;
                    // Without platform data for that platform the input is returned in its
                    // original order.
                    if (nodes == null)
                        return eN;

                    if (nodes.ChildNodesSorter != null) {
                        // Each single-node set is unwrapped to its node, so the platform sorter
                        // sees a flat sequence of siblings in their current order.
                        IEnumerable<object> nested = eN.Select(o => ((IEnumerable<object>)o).FirstOrDefault());
                        // The first sibling is passed where the sorter expects a parent node; the
                        // whole sibling sequence is the list to order.
                        IEnumerable<IPlatformNode> sortednested = nodes.ChildNodesSorter((IPlatformNode)nested.FirstOrDefault(), nested.Cast<IPlatformNode>());
                        List<Set<object>> retNested = new List<Set<object>>();
                        // each node in the list must be inserted back in its own set
                        foreach (object oN in sortednested) {
                            Set<object> setN = new Set<object>();
                            setN.Add(oN);
                            retNested.Add(setN);
                        }

                        return retNested.Cast<object>();
                    }

                }
                // ok, fallback here
                List<Set<object>> ret = new List<Set<object>>();
                foreach (Set<object> set in eN) {
                    IPlatformNode n = (IPlatformNode)set.First();

                    // see if this node has a special child node sorting in the IPlatformData container
                    IPlatformNodes nodes = GetPlatformObject(n.PlatformName) as IPlatformNodes;
                    // If any set's platform has no platform data, the whole input is returned
                    // unchanged, dropping any sets already collected.
                    if (nodes == null)
                        return eN;

                    Set<object> sN = new Set<object>();
                    IOrderedEnumerable<object> oObj = set.OrderBy(o => ((IPlatformNode)o).DisplayText);
                    // The ordered sequence is added to the new set node by node.
                    foreach (object o in oObj)
                        sN.Add(o);
                    ret.Add(sN);
                }

                IOrderedEnumerable<Set<object>> xSN = ret.OrderBy(o => ((IPlatformNode)o.FirstOrDefault()).DisplayText);
                return xSN.Cast<object>();
            }
            // A single entry, or none, is returned unchanged because there is nothing to order.
            return eN;
        }

        /// <summary> Returns root of system tree. </summary>
        public object GetSystemRoot(IForest<object> forest) {
            object systemRoot = null;
            // Only the first top node decides which platform's system root is returned; null
            // results at any step along the way yield null.
            object platNode = forest.TopNodes.FirstOrDefault();
            if (platNode != null) {
                IPlatformNode p = platNode as IPlatformNode;
                if (p != null) {
                    IPlatformNodes platformData = GetPlatformObject(p.PlatformName) as IPlatformNodes;
                    if (platformData != null) {
                        IPlatformTree tree = platformData.PlatformTree;
                        if (tree != null) {
                            systemRoot = tree.SystemRoot;
                        }
                    }
                }
            }
            return systemRoot;
        }

        private IPlatformObject GetPlatformObject(string pfname) {
            // Returns null when no getter was supplied, which callers treat as having no platform
            // data.
            if (platformObjGetter != null)
                return platformObjGetter(pfname);

            return null;
        }
    }
}
