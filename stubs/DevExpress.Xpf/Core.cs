// Stand-in for DevExpress WPF (not served here): the enums that the callers set on columns.
namespace DevExpress.Xpf.Core
{
  public enum BestFitArea { None, Header, Rows, All }

  public enum BestFitMode { Default, AllRows, VisibleRows, Smart }
}

namespace DevExpress.Data
{
  public enum ColumnSortOrder { None, Ascending, Descending }
}
