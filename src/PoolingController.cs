/*
 * Keeps reusable inactive copies of one prefab. StartPoolingObject must run first to set the
 * prefab and fill the list. GetPooledObject then hands out an inactive copy, and grows the list by
 * one when every copy is active.
 */
using System.Collections.Generic;
using UnityEngine;

public class PoolingController : MonoBehaviour {

	public List<GameObject> pooledObjList; 
	private GameObject pooledObj; 

	public void StartPoolingObject (GameObject obj, int amountToPool) {
		pooledObjList = new List <GameObject> (); 
		pooledObj = obj; 
		for (int i = 0; i < amountToPool; i++) {
			GameObject tempObj = Instantiate (pooledObj); 
			tempObj.SetActive (false); 
			pooledObjList.Add (tempObj); 
		}
	}

	public GameObject GetPooledObject () {
		for (int i = 0; i < pooledObjList.Count; i++) {
			if (!pooledObjList[i].activeInHierarchy) {
				// Unparents the copy, keeping its local transform values as world values. The copy
				// is returned still inactive for the caller to enable.
				pooledObjList [i].transform.SetParent (null, false); 
				pooledObjList [i].SetActive (false); 
				return pooledObjList [i]; 
			}
		}
		GameObject tempObj = Instantiate (pooledObj); 
		tempObj.SetActive (false); 
		pooledObjList.Add (tempObj); 
		return tempObj; 
	}
}
