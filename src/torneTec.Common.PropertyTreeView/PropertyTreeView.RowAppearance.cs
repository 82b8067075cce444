/*
 * Supplies the tree view with a per-row appearance callback that draws category rows in bold with
 * a back colour and greys out read-only value rows.
 */
using torneTec.Common.Foundation.BasicDataStructureInterfaces;
using torneTec.Common.Foundation.BasicDataStructures.Enumerable;
using torneTec.Common.Foundation.BasicDataStructures.Property;
using torneTec.Common.Foundation.BasicDataStructures.Transaction;
using torneTec.Common.Foundation.GUIDataStructures.Misc;
using torneTec.Common.Foundation.GUIInterfaces;
using torneTec.Common.PropertyTreeView.Interfaces;
using torneTec.Common.TreeView;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace torneTec.Common.PropertyTreeView
{
	/// <summary>Row appearance of the property tree view.</summary>
	public partial class PropertyTreeView<T>
    {
        private IProperty<IEnumerable<IGenericObject>, VoidFunctor<IAppearance, IGenericObject, IColumn<IGenericObject>, bool>> GetExtendedRowAppearanceProperty()
        {
            // The property is created with a dictionary and gets GetExtendedRowAppearance as its
            // getter, which yields a callback for an enumerable of rows.
            SimpleProperty<IEnumerable<IGenericObject>, VoidFunctor<IAppearance, IGenericObject, IColumn<IGenericObject>, bool>> property =
                SimpleProperty<IEnumerable<IGenericObject>, VoidFunctor<IAppearance, IGenericObject, IColumn<IGenericObject>, bool>>.CreateWithDictionary();
            property.SetGetterFunction(GetExtendedRowAppearance);
            return property;
        }

        // Category nodes are shown bold (and with the category back colour if not selected); read-only values are shown gray.
        private VoidFunctor<IAppearance, IGenericObject, IColumn<IGenericObject>, bool> GetExtendedRowAppearance(IEnumerable<IGenericObject> p)
        {
            // Only the first row of p is used; an empty enumerable gives null, so there is no
            // callback.
            IGenericObject gO = CompareEnumerables.AccessIndex(p, 0);
            if (gO == null)
            {
                return null;
            }
            return delegate(IAppearance app1, IGenericObject gO1, IColumn<IGenericObject> col1, bool slcted1)
            {
                if (slcted1)
                {
                    // A row is a category when it is not a leaf of the displayed forest; a
                    // selected category only gets the bold font, and its back colour is left
                    // unchanged.
                    if (!m_DecoratorForest.IsLeaf(gO1))
                    {
                        // The bold font is built once from the first font seen and kept in the
                        // static field, so all instances and later rows share it.
                        Font selectedFont = defaultCategoryFont;
                        if (selectedFont == null)
                        {
                            selectedFont = new Font(app1.Font, FontStyle.Bold);
                            defaultCategoryFont = selectedFont;
                        }
                        app1.Font = selectedFont;
                    }
                    return;
                }
                if (!m_DecoratorForest.IsLeaf(gO1))
                {
                    app1.BackColor = DefaultCategoryBackColor;
                    Font categoryFont = defaultCategoryFont;
                    if (categoryFont == null)
                    {
                        categoryFont = new Font(app1.Font, FontStyle.Bold);
                        defaultCategoryFont = categoryFont;
                    }
                    app1.Font = categoryFont;
                    return;
                }
                // The second top column, "Value" as built by GenericObjectPropertyColumns, decides
                // editability; with no such column the row counts as read-only and is grey.
                IColumn<IGenericObject> valueColumn = CompareEnumerables.AccessIndex<IColumn<IGenericObject>>(m_Columns.TopNodes, 1, null);
                bool readOnly = true;
                if (valueColumn != null)
                {
                    // Editability is asked for gO, the first row of p, not for gO1.
                    readOnly = !valueColumn.IsEditable(new[] { gO });
                }
                if (readOnly)
                {
                    app1.ForeColor = Color.Gray;
                }
            };
        }
    }
}
