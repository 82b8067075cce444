/*
 * Sorts an inclusive range low..high of an array in place, using quicksort with a median-of-three
 * pivot and insertion sort for small ranges. The parallel variant runs both partitions through
 * Parallel.Invoke until maxDepth is used up, then hands off to the sequential HybridQuickSort.
 * Equal elements may change their order.
 */
using System.Threading.Tasks;

namespace torneTec.Common.GUI.VirtualTreeListControlInterfaces.Utils
{
    /// <summary>
    /// Provides sort algorithms
    /// </summary>
    public static class Sorter
    {
        internal delegate int SortCompareHandler<in T>(T value1, T value2);

        internal static void HybridQuickSortParallel<T>(T[] array, int low, int high, SortCompareHandler<T> compareMethod, int maxDepth)
        {
            // length is one less than the element count, so a value below 1 means at most one
            // element, and below 32 means up to 32 elements.
            int length = high - low;
            if (length < 1) return;

            if (length < 32)
            {
                // Insertion sort shifts only strictly greater elements right, then drops the value
                // into the gap.
                for (int j = low + 1; j <= high; j++)
                {
                    int i = j;
                    var value = array[j];
                    while (i > low && compareMethod(array[i - 1], value) > 0)
                    {
                        array[i] = array[i - 1];
                        i--;
                    }
                    array[i] = value;
                }
                return;
            }

            // Adding half the distance to low keeps the value in range. For example, low 10 and
            // high 50 give middle 30.
            int middle = low + (length >> 1);
            T pivot;

            // These three compare-swaps leave array[low] <= array[middle] <= array[high], so the
            // pivot is the median of the three.
            if (compareMethod(array[middle], array[low]) < 0)
            {
                T value = array[low];
                array[low] = array[middle];
                array[middle] = value;
            }
            if (compareMethod(array[high], array[low]) < 0)
            {
                T value = array[low];
                array[low] = array[high];
                array[high] = value;
            }
            if (compareMethod(array[high], array[middle]) < 0)
            {
                T value = array[middle];
                array[middle] = array[high];
                array[high] = value;
            }
            pivot = array[middle];

            int left = low;
            int right = high;

            // The scans stop on elements equal to the pivot. When the loop ends, right < left, and
            // [low, right] holds values <= pivot while [left, high] holds values >= pivot.
            while (left <= right)
            {
                while (compareMethod(array[left], pivot) < 0)
                    left++;

                while (compareMethod(array[right], pivot) > 0)
                    right--;

                if (left <= right)
                {
                    T value = array[left];
                    array[left] = array[right];
                    array[right] = value;
                    left++;
                    right--;
                }
            }

            // Runs in parallel only when both parts have at least two elements. Each branch gets
            // the decremented depth, and the two ranges never overlap.
            if (maxDepth > 0 && (low < right) && (left < high))
            {
                maxDepth--;
                Parallel.Invoke(
                    () => HybridQuickSortParallel(array, low, right, compareMethod, maxDepth),
                    () => HybridQuickSortParallel(array, left, high, compareMethod, maxDepth));
            }
            else
            {
                if (low < right)
                    HybridQuickSort(array, low, right, compareMethod);

                if (left < high)
                    HybridQuickSort(array, left, high, compareMethod);
            }
        }

        /// <summary>
        /// This is the same partitioning as the parallel variant, but it recurses on both sides on
        /// the calling thread.
        /// </summary>
        internal static void HybridQuickSort<T>(T[] array, int low, int high, SortCompareHandler<T> compareMethod)
        {
            int length = high - low;
            if (length < 1) return;

            if (length < 32)
            {
                for (int j = low + 1; j <= high; j++)
                {
                    int i = j;
                    var value = array[j];
                    while (i > low && compareMethod(array[i - 1], value) > 0)
                    {
                        array[i] = array[i - 1];
                        i--;
                    }
                    array[i] = value;
                }
                return;
            }

            int middle = low + (length >> 1);
            T pivot;

            if (compareMethod(array[middle], array[low]) < 0)
            {
                T value = array[low];
                array[low] = array[middle];
                array[middle] = value;
            }
            if (compareMethod(array[high], array[low]) < 0)
            {
                T value = array[low];
                array[low] = array[high];
                array[high] = value;
            }
            if (compareMethod(array[high], array[middle]) < 0)
            {
                T value = array[middle];
                array[middle] = array[high];
                array[high] = value;
            }
            pivot = array[middle];

            int left = low;
            int right = high;

            while (left <= right)
            {
                while (compareMethod(array[left], pivot) < 0)
                    left++;

                while (compareMethod(array[right], pivot) > 0)
                    right--;

                if (left <= right)
                {
                    T value = array[left];
                    array[left] = array[right];
                    array[right] = value;
                    left++;
                    right--;
                }
            }

            if (low < right)
                HybridQuickSort(array, low, right, compareMethod);

            if (left < high)
                HybridQuickSort(array, left, high, compareMethod);
        }
    }
}
