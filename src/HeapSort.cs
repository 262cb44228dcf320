/// <summary>
/// Sorts an array of achievement progress values in place, smallest first, with a heap sort.
/// </summary>
public class HeapSort
{
    public void PerformHeapSort(float[] array)
    {
        int count = array.Length;
        // Builds a max-heap by sifting down each parent from the last one, count / 2 - 1 (2 for
        // six items), to the root. Arrays of zero or one items skip both loops.
        for (int i = count / 2 - 1; i >= 0; i--)
        {
            Heapify(array, count, i);
        }
        // Each pass moves the current maximum to index end, then restores the heap over the first
        // end items only.
        for (int end = count - 1; end > 0; end--)
        {
            float temp = array[0];
            array[0] = array[end];
            array[end] = temp;
            Heapify(array, end, 0);
        }
    }

    /// <summary>
    /// Sifts the value at root down, swapping with its larger child, until neither child within the
    /// first count items is larger.
    /// </summary>
    void Heapify(float[] array, int count, int root)
    {
        while (true)
        {
            int largest = root;
            int left = 2 * root + 1;
            int right = left + 1;
            if (left < count && array[left] > array[largest])
                largest = left;
            if (right < count && array[right] > array[largest])
                largest = right;
            if (largest == root)
                return;
            float temp = array[root];
            array[root] = array[largest];
            array[largest] = temp;
            root = largest;
        }
    }
}
