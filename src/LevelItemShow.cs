/*
 * Fills one recycled scroll row: with n slots, row r shows levels r*n+1 to r*n+n. For example, row
 * 2 with 3 slots shows 7–9.
 */
using UnityEngine;
using OneP.InfinityScrollView;

public class LevelItemShow : InfinityBaseItem {

	public levelItem[] allItems;

	void Start(){
	
	}

	override public void Reload(InfinityScrollView _infinity, int _index){
		base.Reload (_infinity, _index);

		for(int i = 0;i < allItems.Length;i++){
			allItems [i].SetItem (_index*allItems.Length+(i+1));
		}
	}

	void Update(){
	
	}
}
