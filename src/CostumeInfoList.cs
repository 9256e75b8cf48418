/*
 * Rebuilds its costume list by looking up each input entry's ID in CostumeManager, keeping the
 * input's length and order.
 */
using UnityEngine;

public class CostumeInfoList : MonoBehaviour {

	public CostumeInfo[] costumeInfoList;

	public void GenerateCostumeInfoWithList(CostumeInfo[] inputList) {
		costumeInfoList = new CostumeInfo[inputList.Length];

		for (int i = 0; i < inputList.Length; i++) {
			costumeInfoList [i] = CostumeManager.GetCostumeInfo (inputList [i].costumeID);
		}
	}
}
