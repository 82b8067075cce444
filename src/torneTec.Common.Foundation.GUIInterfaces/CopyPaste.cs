/*
 * Stores a set of values on a data object as a list under its own format and as newline-joined
 * text, and reads them back, preferring that list over Unicode text over plain text.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace torneTec.Common.Foundation.GUIInterfaces
{
    /// <summary>Data objects of the values of a set: the values themselves, and their text.</summary>
    public static class CopyPaste
    {
        const string Format = "torneTec.Values";

        public static void AddDataToDataObject(DataObject dO, IEnumerable values)
        {
            var list = values == null ? new List<object>() : values.Cast<object>().ToList();
            // autoConvert false keeps the list from being offered under other formats; the text is
            // set separately below.
            dO.SetData(Format, false, list);
            // Null values become empty lines, so {1, null, "a"} gives three lines: "1", "", "a".
            dO.SetText(string.Join(Environment.NewLine, list.Select(v => v == null ? "" : v.ToString())));
        }

        /// <summary>The values of the data object: its value list, else its text.</summary>
        public static object GetDataFromDataObject(IDataObject dO)
        {
            if (dO == null)
            {
                return null;
            }
            if (dO.GetDataPresent(Format))
            {
                return dO.GetData(Format);
            }
            return dO.GetDataPresent(DataFormats.UnicodeText) ? dO.GetData(DataFormats.UnicodeText) : dO.GetData(DataFormats.Text);
        }

        public static IDataObject GetDataObjectFromClipboard()
        {
            try
            {
                return Clipboard.GetDataObject();
            }
            catch (System.Runtime.InteropServices.ExternalException)
            {
                // The clipboard could not be read; callers get null, as GetDataFromDataObject does
                // for null input.
                return null;
            }
        }
    }
}
