/*
 * An abstract base for column filters. It holds a dynamic environment label and requires
 * subclasses to provide the filter mode and the filter settings as description/filter-text pairs,
 * and to clear them. HasFilters is derived from the settings that GetColumnFilterSettings returns.
 */
using System.Collections.Generic;
using System.Linq;

using torneTec.Common.Foundation.BasicDataStructureInterfaces;

namespace torneTec.Common.TreeView
{
   [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1010:CollectionsShouldImplementGenericInterface")]
   public abstract class IndependentColumnFilterBase
   {
      /// <summary>
      /// This default label is used until DynamicEnv is assigned.
      /// </summary>
      private string dynamicEnv = "TreeView.IndependentColumnFilters";



      public string DynamicEnv
      {
         get
         {
            return dynamicEnv;
         }
         set
         {
            dynamicEnv = value;
         }
      }

      public enum FilterMode
      {
         Exact,
         AllFiltered,
         Maximal,
         AdditionalData,
         AndCombination,
      }


      public abstract FilterMode CurrentFilterMode { get; set; }


      /// <summary>
      /// All filter pairs in form of an Enumeration
      /// </summary>
      /// <returns>Description,Filtertext</returns>
      public abstract System.Collections.Generic.IEnumerable<IFunction<string, string>> GetColumnFilterSettings();

      public abstract void SetColumnFilterSettings(System.Collections.Generic.IEnumerable<IFunction<string, string>> settings);

      public abstract void Clear();
      public virtual bool HasFilters
      {
         get
         {
            // HasFilters is true only when the settings enumerable is non-null and yields at least
            // one pair; an empty enumerable gives false. Subclasses may override this check.
            System.Collections.Generic.IEnumerable<IFunction<string, string>> eN = this.GetColumnFilterSettings();
            if (eN == null)
               return false;
            return torneTec.Common.Foundation.BasicDataStructures.Enumerable.CompareEnumerables.HasAtLeastCountValues<IFunction<string, string>>(eN, 1);
         }
      }
   }
}
