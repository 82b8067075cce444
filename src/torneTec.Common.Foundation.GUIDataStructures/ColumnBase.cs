namespace torneTec.Common.Foundation.GUIDataStructures.Column
{
    /// <summary>What the columns share: the width a column has unless one is set.</summary>
    public abstract class ColumnBase<T>
    {
        /// <summary>The width of a column whose width is not set (as PropertyColumn's).</summary>
        public const int DefaultWidth = 100;
    }
}
