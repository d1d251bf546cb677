/*
 * Static helpers for grids built as an ArrayList of ArrayLists, for shuffling, for random integers
 * and for a time-based counter.
 */
using UnityEngine;
using System.Collections;

public class publicMethods {
	//取2维数组的值,因为ArrayList的结构是ArryList内部套ArrayList来实现2数组
	public publicMethods() {
		
	}
	
	//获取数组ArrayList[5][5]的值
	public static int Get2AryInt(ArrayList tmpAry, int rowIndex, int colIndex,bool check,int def) {
		// With check, an out-of-range row or column returns def instead of indexing; without it
		// the caller must pass valid indices. Cells must hold boxed ints for the cast.
		if (check) {
			if ((rowIndex < 0) || (rowIndex >= tmpAry.Count)) {
				return def;
			}
			var tmp = tmpAry [rowIndex] as ArrayList;
			if ((colIndex < 0) || (colIndex >= tmp.Count)) {
				return def;
			}
			return (int)tmp [colIndex];
		} else {
			var tmp = tmpAry [rowIndex] as ArrayList;
			return (int)tmp [colIndex];
		}							
	}
	
	
	//赋值
	public static void Set2AryInt(ArrayList tmpAry, int rowIndex, int colIndex, int Value,bool check) {
		// With check, out-of-range indices make the call a silent no-op.
		if (check) {
			if ((rowIndex < 0) || (rowIndex >= tmpAry.Count)) {
				return;
			}
			var tmp = tmpAry [rowIndex] as ArrayList;
			if ((colIndex < 0) || (colIndex >= tmp.Count)) {
				return;
			}
			tmp [colIndex] = Value;
		} else {
			var tmp = tmpAry [rowIndex] as ArrayList;
			tmp [colIndex] = Value;
		}
	}
	
	/// <summary>
	/// Each pass draws a random remaining element and removes it from TmpAry, so the input ends
	/// empty and the result holds the same items in shuffled order.
	/// </summary>
	public static ArrayList RandomArray(ArrayList TmpAry) {
		var result = new ArrayList ();
		for (int i = TmpAry.Count; i>0; i--) {
			int k = TmpAry.Count;
			int index = Random.Range(0,k);
			result.Add(TmpAry[index]);
			TmpAry.RemoveAt(index);
		}
		return result;
	}
	
	public static int getRandom(int min,int max){
		// Random.Range with int arguments excludes its upper bound, so the result lies in [min,
		// max): getRandom(3,6) gives 3, 4 or 5.
		return min+Mathf.FloorToInt(Random.Range(0,max-min));
	}
	
	public static int GetTimes() {
		System.DateTime dt = System.DateTime.Now;
		// Day of month is not included: at 1:02:03 in month 2 this gives 3+120+3600+2*2592000 =
		// 5187723.
		return dt.Second+dt.Minute*60+dt.Hour*3600+dt.Month*30*24*3600;
	}
}
