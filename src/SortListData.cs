/*
 * Keyed item; Compare returns the sign of mKey versus key and can be overridden.
 */
using UnityEngine;

public class SortListData{

	public int mKey;

	public virtual int Compare(int key){

		if (mKey > key) {
			return 1;
		} else if (mKey < key) {
			return -1;	
		}
		return 0;
	
	}


}
