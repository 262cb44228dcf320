/*
 * Copies a two-dimensional int array into a list of wrapped lists, because JsonUtility cannot
 * store multidimensional arrays or nested lists directly.
 */
using UnityEngine;
using System.Collections.Generic;
[System.Serializable]
public class teamWrapper
{
    [System.Serializable]
	public struct listWrapper
    {
		public List<int> inner;
	}
	
	public List<listWrapper> outer;
	
	/// <summary>
	/// Reads x rows and y columns, which must not exceed the array's bounds. Example: a 2 by 3
	/// array gives two outer entries, each holding its row's 3 values in order.
	/// </summary>
	public teamWrapper(int[,] arrayObj,int x,int y)
    {
        outer = new List<listWrapper>();
		for (int i = 0; i < x; i++)
        {
			listWrapper inner = new listWrapper();
			List<int> InnerList = new List<int>();
			for(int j = 0;j < y ;j++)
				InnerList.Add(arrayObj[i,j]);
			inner.inner = InnerList;
			outer.Add(inner);
		}
    }
}
