/*
 * Base class for a shop floor that shows hat shelves and the costumes placed on them.
 * GenerateHatsOnFloor rebuilds hatShelfList with one shelf for each index below
 * currentNumberOfShelf, and each shelf gets its matching costume if that costume is unlocked.
 * UpdateHatsOnFloor later fills shelves whose costume has been unlocked since. Index i ties
 * together hatShelfTransform, hatShelfPrefabList, costumeInThisLevel and hatShelfList, so these
 * arrays must line up. Selling, upgrades, awards and timing are left to the abstract members.
 */
using UnityEngine;
using static Shop;
using System.Collections.Generic;
using DG.Tweening;

public abstract class FloorController : MonoBehaviour {

	public Transform playerTransform;

	public ShopState currentShopState;

	public string floorName;

	public ShopFloor shopFloor;

	public bool upgradeRequirementsMet {
		get;
		set;
	}

	public bool ableToUpgrade {
		get;
		set;
	}

	public int maxStarLevel {
		get;
		set;
	}

	public int hatsRequirementToOpenFloor = 1;

	public bool isFloorAccessible {
		get;
		set;
	}

	public int numberOfTimesFloorOpened {
		get;
		set;
	}

	public Transform[] hatShelfTransform;
	protected List<HatShelfController> hatShelfList;


	public CostumeInfo[] costumeInThisLevel;

	public HatShelfController[] hatShelfPrefabList;

	protected int currentNumberOfShelf;

	public GameObject smokePuffInteriorPrefab;

	public int floorLevel;

	void Awake(){
		// The player anchor's mesh, if it has one, is hidden at runtime before subclass setup runs
		// through ExtraMethodOnAwake.
		if(playerTransform.GetComponent<MeshRenderer>() != null){
			playerTransform.GetComponent<MeshRenderer>().enabled = false;
		}
		ExtraMethodOnAwake();
	}

	protected abstract void ExtraMethodOnAwake();

	protected abstract void UpdateNumberOfShelf();

	public virtual void MaxUpgrade(){}

	public void FocusOnItem(int index){
		hatShelfList[index].SetCameraToFocusOnHat();

	}

	/// <summary>
	/// Returns the costumes for the shelves now shown, in shelf order, so costumeInThisLevel needs
	/// at least currentNumberOfShelf entries.
	/// </summary>
	public List<CostumeInfo> GetCostumeList(){
		List<CostumeInfo> costumeList = new List<CostumeInfo>();

		for(int i = 0;i < currentNumberOfShelf;i++){
			costumeList.Add(costumeInThisLevel[i]);
		}

		return costumeList;
	}



	/// <summary>
	/// Killing first stops rapid repeats from stacking; the slot scales to 1.3 and back to 1,
	/// taking 0.15 seconds each way.
	/// </summary>
	public void AnimateHatIndex(int index){

		hatShelfList[index].hatSlotTransform.DOKill();
		hatShelfList[index].hatSlotTransform.DOScale(Vector3.one * 1.3f,0.15f).OnComplete(()=>{
			hatShelfList[index].hatSlotTransform.DOScale(Vector3.one * 1,0.15f);
		});


	}

	public void UpdateHatsOnFloor(){
		for(int i = 0;i < currentNumberOfShelf;i++){
				// hasCostumeOnIt keeps a shelf from getting a second copy of its costume when this
				// runs again.
				if(!hatShelfList[i].hasCostumeOnIt && CostumeManager.IsCostumeUnlocked(costumeInThisLevel[i].costumeID)){
					Instantiate(costumeInThisLevel[i].gameObject,hatShelfList[i].hatSlotTransform);
					hatShelfList[i].index = i;
					hatShelfList[i].shouldAnimateWhenShopOpen = true;
					hatShelfList[i].hasCostumeOnIt = true;
				}
		}
	}


	public bool IsCostumeUnlocked(int index){
		return CostumeManager.IsCostumeUnlocked(costumeInThisLevel[index].costumeID);
	}

	protected void SpawnShelfForIndex(int index, bool shouldAnimate){
		HatShelfController hatShelf = Instantiate(hatShelfPrefabList[index],hatShelfTransform[index]);

		hatShelf.hasCostumeOnIt = false;
		if(CostumeManager.IsCostumeUnlocked(costumeInThisLevel[index].costumeID)){
			Instantiate(costumeInThisLevel[index].gameObject,hatShelf.hatSlotTransform);
			hatShelf.index = index;
			hatShelf.shouldAnimateWhenShopOpen = true;
			hatShelf.hasCostumeOnIt = true;
		}


		// When animated, the shelf grows from zero after 0.75 seconds, with a smoke puff and a
		// poof sound at the start, overshoots to 1.3, then settles at 1.
		if(shouldAnimate){
			hatShelf.transform.localScale = Vector3.zero;
			hatShelf.transform.DOScale(Vector3.one * 1.3f,0.5f).SetDelay(0.75f).OnStart(()=>{
				Instantiate(smokePuffInteriorPrefab,hatShelfTransform[index]);
				SoundManager.PlaySFXInArray(SoundManager.instance.poofSFX,transform.position);
			}).OnComplete(()=>{
				hatShelf.transform.DOScale(Vector3.one,0.25f).SetEase(Ease.OutBack);
			});
		}
		
		// hatShelfList must already exist here; GenerateHatsOnFloor creates it before spawning.
		hatShelfList.Add(hatShelf);
	}

	public void RespawnHats(){

		// Destroy takes effect at the end of the frame, and GenerateHatsOnFloor replaces the list,
		// so the old shelves are never reused.
		for(int i = 0;i < hatShelfList.Count;i++){
			Destroy(hatShelfList[i].gameObject);
		}

		GenerateHatsOnFloor();
	}

	protected void GenerateHatsOnFloor(){
		hatShelfList = new List<HatShelfController>();

		for(int i = 0;i < currentNumberOfShelf;i++){
			SpawnShelfForIndex(i,false);
		}
	}

	public abstract float GetShopTimeRemaining();
	public abstract void UpdateUpradeRequirementMet();
	public abstract void UpdateShopStates();
	public abstract void UpgradeCostume(int index);
	public abstract int GetIncomeDoubler();
	public abstract int GetTotalHatsSold();
	public abstract int GetAwardAmount();
	public abstract int GetAwardMultiplier();
	public abstract void MultiplyAward(int multiply);
	public abstract void SpeedUpSellingTimeBy(int seconds);
	public abstract Benefit.Type GetNextUpgradeBenefitType();
	public abstract void UpgradeFloorWithItems(bool shouldAnimateItems = false);
	public abstract void CollectAward();
	public abstract void StartSellingProcessFor(int amountOfCostume, int coinAwardAmount);
	public abstract UpgradeList.CostType GetUpgradeCostType();
	public abstract int GetUpgradeCost();
	public abstract Benefit[] GetUpgradeBenefitList();
	public abstract Requirement[] GetUpgradeRequirementList();
	public abstract float GetBaseSellingTime();
}
