/*
 * Runs the pet selection screen. Open builds a list of each pet's level-1 config entry, copies in
 * the levels the player owns and freezes the list into the pets array. It then picks the starting
 * slot from the team pet and places seven icons on a 210-unit carousel. The left and right select
 * buttons tween the icons one slot and start a coroutine that swaps the 3D pet model and
 * re-renders the panel through UpdataPetInfo. UpdataPetInfo also sets the left button's label, and
 * OnClickLeftButton later reads that label to decide between buying and upgrading. Init must run
 * before Open, because it creates petUI, caches the configs and hooks the click handlers.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PetUIMgr : BaseUIMgr
{
	/// <summary>
	/// View holder that Init creates; every widget this class touches is reached through it, so any
	/// method that runs before Init fails on a null reference.
	/// </summary>
	public PetUI petUI;
	/// <summary>
	/// Cached from PetModule in Init; GetPetConfig() is also called directly elsewhere, and
	/// GetPetGiftSuccess treats a null value here as "Init has not run yet" and returns early.
	/// </summary>
	private PetConfig petConfig;
	private PetConstSkillConfig constSkillConfig;
	private PetAddSkillConfig addSkillConfig;
	
	/// <summary>
	/// Used both as an index into pets and as the carousel slot. Slot 0 is the first pet and slot
	/// GetPetsListLength() - 1 is the gift slot, where UpdataPetInfo shows the second info panel
	/// instead of pet data.
	/// </summary>
	private int index;  								// 当前宠物索引
	/// <summary>
	/// Set only by UpdataPetInfo from pets[index], so it holds the shared level-1 config object
	/// whose level field mirrors the owned level.
	/// </summary>
	private PetData petData;   						    // 当前宠物数据
	/// <summary>
	/// Snapshot of petDataList taken in Open and GetPetGiftSuccess; later list changes are not seen
	/// until the next rebuild, and select wrap-around uses its Length.
	/// </summary>
	private PetData[] pets;   						    // 每个搭档数组
	
	/// <summary>
	/// Config row for petData at its current level, via GetPetDataByLevel. The labels, the call
	/// button state, the model swap and the PlayerPrefs value saved on close all read it, so it
	/// must be set before ClosePetUI runs.
	/// </summary>
	private PetData petTempData;						// 当前播放的宠物
	/// <summary>
	/// Team pet id read in Open and ResetPos; ResetPos branches on it to choose the starting slot.
	/// </summary>
	private int id_temp;								// 查看的宠物ID（用于返回时刷新）
	/// <summary>
	/// Skill text built up in UpdataPetInfo and cleared right after it is assigned to the label, so
	/// text from one call never carries over to the next.
	/// </summary>
	private string jineng;
	
	/// <summary>
	/// Transform of Boot/TeamManager found in Init; it is the parent for the PetGift model and the
	/// target passed to ChangeTeamPet.
	/// </summary>
	Transform Formation;
	private MecanimControl mecanimControl;
	/// <summary>
	/// Keyed by config key, but upgrades index it with the pet id, so config keys must equal pet
	/// ids. Open only adds keys that are absent, so entries survive between openings.
	/// </summary>
	private Dictionary<int, PetData> petDataDict = new Dictionary<int, PetData>();	// 外部传入的字典
	/// <summary>
	/// Holds the same level-1 objects as the dictionary and the config. PetData must be a reference
	/// type, since its fields are assigned through the list indexer, so writing level here also
	/// changes the config row and the dictionary entry.
	/// </summary>
	private List<PetData> petDataList = new List<PetData>();						// 要传入的数组
	
	/// <summary>
	/// PetGift model created by UpdataPetInfo when the gift slot is shown and destroyed by the
	/// select buttons, ClosePetUI and GetPetGiftSuccess. A non-null value when Open runs means the
	/// gift slot was the last one shown.
	/// </summary>
	private GameObject petGift;
	/// <summary>
	/// Lock set when a carousel move starts and cleared at the end of its coroutine; select clicks
	/// made while it is true only play the sound.
	/// </summary>
	private bool isChangePet;
	/// <summary>
	/// Set by ResetPos only when the team pet id is one of 20001 to 20006; Open falls back to the
	/// 20001 layout when it stays false.
	/// </summary>
	private bool isChecked;

	/// <summary>
	/// Registers under PetUI.UIName so that UISystem can find this manager and call Init and Open
	/// on it.
	/// </summary>
	public PetUIMgr()
	{
		UISystem.Instance.RegisterUIMgr(PetUI.UIName,this);
	}

	/// <summary>
	/// One-time setup. It creates the view, caches the three configs and the hero's MecanimControl,
	/// finds the formation root and binds the six button handlers. It also resets the tweens on the
	/// two leftButtonXin objects.
	/// </summary>
	public override void Init()
	{

		petUI = new PetUI();
		petConfig = PetModule.Instance.petConfig;
		constSkillConfig = PetModule.Instance.petConstSkillConfig;
		addSkillConfig = PetModule.Instance.petAddSkillConfig;
		mecanimControl = TeamManager.Instance.Character.character.transform.GetComponent(typeof(MecanimControl)) as MecanimControl;
		Formation = GameObject.Find("Boot/TeamManager").transform;
		
		UIEventListener.Get(petUI.leftButton).onClick = OnClickLeftButton;
		UIEventListener.Get(petUI.rightButton).onClick = OnClickRightButton;
		UIEventListener.Get(petUI.leftSelectButton).onClick = OnClickLeftSelectButton;
		UIEventListener.Get(petUI.rightSelectButton).onClick = OnClickRightSelectButton;
		UIEventListener.Get(petUI.callButton).onClick = OnClickCallButton;
		UIEventListener.Get(petUI.getBtn).onClick = OnClickGetButton;
		UISystem.Instance.ResetUITween(petUI.leftButtonXin_01);
		UISystem.Instance.ResetUITween(petUI.leftButtonXin_02);
	}

	/// <summary>
	/// Decides whether the collection counts as complete. With a list length of 7: owning 7 returns
	/// true; owning 6 returns true unless 20003 is among them; owning 5 or fewer returns false.
	/// Every call queries PetModule again, so the result follows purchases made in between.
	/// </summary>
	public bool HaveAllPet()
	{
		// The length comes from the config's pet list and is also the basis of the gift-slot
		// index, GetPetsListLength() - 1.
		int length = PetModule.Instance.GetPetConfig().GetPetsListLength();
		if (PetModule.Instance.GetPetCount() >= length) {
			return true;
		}
		else if (PetModule.Instance.GetPetCount() == length - 1) {
			if (PetModule.Instance.HasPet(20003)) {
				return false;
			}
			else {
				return true;
			}
		}
		else {
			return false;
		}
	}

	public override void Open()
	{
		// 功能按钮
		gFunction.ShowTopStatusUI(petUI.uiRoot.gameObject, EnterRechargeShop.Pet, ClosePetUI, ToRechargeShopEvent);
		
		// Started through Boot.Instance.StartCoroutine, so the panel reset and bounce-in happen on
		// later frames, after the rest of Open has finished.
		Boot.Instance.StartCoroutine(PetAnim());
		
		GameDataManager.Instance.HandleHighScoreView(false);
		// Fetched again instead of reusing the reference from Init; the hero is then switched to
		// Run and the pet's animator pet_state is set to 0.
		mecanimControl = TeamManager.Instance.Character.character.transform.GetComponent(typeof(MecanimControl)) as MecanimControl;
		mecanimControl.Play("Run");
		TeamManager.Instance.Pet.character.GetComponent<Animator>().SetInteger("pet_state", 0);
		GameDataManager.Instance.HandleHighScoreView(false);
		
		// The hero moves to CharacterBackPos while this screen is open; CloseRunIn puts it back at
		// CharacterIdlePos.
		TeamManager.Instance.Character.character.transform.position = GameDataManager.Instance.CharacterBackPos;

		// Cleared before ResetPos runs, so a stale true from an earlier opening cannot skip the
		// 20001 fallback below.
		isChecked = false;
		// Remembers which pet was on the team when the screen opened; the model placement check
		// further down uses it.
		id_temp = TeamManager.Instance.Pet.id;

        // Walks the config in dictionary order; the order of addition fixes each pet's slot in
        // pets and on the carousel.
        foreach (KeyValuePair<int, Dictionary<int, PetData>> pet in petConfig.GetDic())
        {
            if (!petDataDict.ContainsKey(pet.Key))
            {
                // Until the collection counts as complete every pet is added; once HaveAllPet is
                // true, the 20099 entry is skipped.
                if (!HaveAllPet())
                {
                    // Value[1] needs a level-1 row for every config pet, otherwise the indexer
                    // throws.
                    petDataDict.Add(pet.Key, pet.Value[1]);
                    petDataList.Add(pet.Value[1]);
                }
                else
                {
                    if (pet.Value[1].id != 20099)
                    {
                        petDataDict.Add(pet.Key, pet.Value[1]);
                        petDataList.Add(pet.Value[1]);
                    }
                }
            }
            // This level sync sits inside the outer loop, so it runs over the whole list after
            // each key; the last pass covers every entry added.
            for (int i = 0; i < petDataList.Count; i++)
            {
                foreach (Pet item in PetModule.Instance.GetPetDataList())
                {
                    if (petDataList[i].id == item.id)
                    {
                        // The owned level is written to the list entry and to the dictionary
                        // entry, which is the same object, looked up by pet id.
                        petDataList[i].level = item.level;
                        petDataDict[petDataList[i].id].level = item.level;
                        break;
                    }
                }
            }
        }
		
		// 连成数组
		pets = petDataList.ToArray();
		
		// Reopening at the gift slot: the PetGift model still exists and the collection is
		// incomplete. Every icon shifts six slots left (6 × 210 = 1260), so the gift icon sits
		// centred at scale 1.
		if (petGift != null &&  HaveAllPet() == false) {
			UpdataPetInfo(PetModule.Instance.GetPetConfig().GetPetsListLength() - 1);
			SetIconLocalPos(
				new Vector3(-1260f, -25f, 0f), 
				new Vector3(-1050f, -25f, 0f), 
				new Vector3(-840f, -25f, 0f), 
				new Vector3(-630f, -25f, 0f), 
				new Vector3(-420f, -25f, 0f), 
				new Vector3(-210f, -25f, 0f), 
				new Vector3(0f, -8f, 0f));
			SetIconLocalScale(
				new Vector3(0.7f, 0.7f, 0.7f), 
				new Vector3(0.7f, 0.7f, 0.7f), 
				new Vector3(0.7f, 0.7f, 0.7f), 
				new Vector3(0.7f, 0.7f, 0.7f), 
				new Vector3(0.7f, 0.7f, 0.7f), 
				new Vector3(0.7f, 0.7f, 0.7f), 
				new Vector3(1f, 1f, 1f));
			index = PetModule.Instance.GetPetConfig().GetPetsListLength() - 1;
		}
		else {
            // With no pets owned, the 20001 slot is selected and laid out with the first icon
            // centred.
            if (PetModule.Instance.GetPetDataList().Count == 0) {
				UpdataPetInfo(PetModule.Instance.GetPetConfig().GetPetsIndexInUI(20001));
				SetIconLocalPos(
					new Vector3(0f, -18f, 0f), 
					new Vector3(210f, -25f, 0f), 
					new Vector3(420f, -25f, 0f), 
					new Vector3(630f, -25f, 0f), 
					new Vector3(840f, -25f, 0f), 
					new Vector3(1050f, -25f, 0f), 
					new Vector3(1260f, -8f, 0f));
				SetIconLocalScale(
					new Vector3(1f, 1f, 1f), 
					new Vector3(0.7f, 0.7f, 0.7f), 
					new Vector3(0.7f, 0.7f, 0.7f), 
					new Vector3(0.7f, 0.7f, 0.7f), 
					new Vector3(0.7f, 0.7f, 0.7f), 
					new Vector3(0.7f, 0.7f, 0.7f), 
					new Vector3(0.7f, 0.7f, 0.7f));
                index = PetModule.Instance.GetPetConfig().GetPetsIndexInUI(20001);
            }

			// 进入宠物界面时选中当前宠物
			ResetPos();	
			// Fallback for a team pet that ResetPos does not map. The hardcoded layout puts the
			// first icon in the centre, which assumes 20001 sits at slot 0, the same assumption
			// ResetPos makes.
			if (!isChecked)
			{
				UpdataPetInfo(PetModule.Instance.GetPetConfig().GetPetsIndexInUI(20001));
				// When everything is owned the gift icon gets position and scale zero;
				// UpdataPetInfo has also deactivated it.
				if (HaveAllPet()) {
					SetIconLocalPos(
						new Vector3(0f, -18f, 0f), 
						new Vector3(210f, -25f, 0f), 
						new Vector3(420f, -25f, 0f), 
						new Vector3(630f, -25f, 0f), 
						new Vector3(840f, -25f, 0f), 
						new Vector3(1050f, -25f, 0f), 
						Vector3.zero);
					SetIconLocalScale(
						new Vector3(1f, 1f, 1f), 
						new Vector3(0.7f, 0.7f, 0.7f), 
						new Vector3(0.7f, 0.7f, 0.7f), 
						new Vector3(0.7f, 0.7f, 0.7f), 
						new Vector3(0.7f, 0.7f, 0.7f), 
						new Vector3(0.7f, 0.7f, 0.7f), 
						Vector3.zero);
				}
				else {
					SetIconLocalPos(
						new Vector3(0f, -18f, 0f), 
						new Vector3(210f, -25f, 0f), 
						new Vector3(420f, -25f, 0f), 
						new Vector3(630f, -25f, 0f), 
						new Vector3(840f, -25f, 0f), 
						new Vector3(1050f, -25f, 0f), 
						new Vector3(1260f, -8f, 0f));
					SetIconLocalScale(
						new Vector3(1f, 1f, 1f), 
						new Vector3(0.7f, 0.7f, 0.7f), 
						new Vector3(0.7f, 0.7f, 0.7f), 
						new Vector3(0.7f, 0.7f, 0.7f), 
						new Vector3(0.7f, 0.7f, 0.7f), 
						new Vector3(0.7f, 0.7f, 0.7f), 
						new Vector3(0.7f, 0.7f, 0.7f));
				}
				index = PetModule.Instance.GetPetConfig().GetPetsIndexInUI(20001);
			}
			
            // The pet is snapped to PetIdlePos when the pet that was on the team is not owned, or
            // when the selected pet is equipped; petTempData was set by the UpdataPetInfo calls
            // above.
            if (!PetModule.Instance.HasPet(id_temp) || PlayerModule.Instance.EquipPet(petTempData.id))
            {
                TeamManager.Instance.Pet.character.transform.position = GameDataManager.Instance.PetIdlePos;
            }

			// The pet turns to face 180 in 0.1 s and moves to PetOptionPos over 1 s; after a 0.48
			// s delay it turns to -90 over 0.2 s.
			iTween.RotateTo(TeamManager.Instance.Pet.character, new Vector3(0, 180, 0), 0.1f);
			Hashtable ht = new Hashtable();
			ht.Add("rotation", new Vector3(0, -90, 0));
			ht.Add("time", 0.2f);
			ht.Add("delay", 0.48f);
			iTween.RotateTo(TeamManager.Instance.Pet.character, ht);
			iTween.MoveTo(TeamManager.Instance.Pet.character, GameDataManager.Instance.PetOptionPos, 1f);
		}
		
		// A complete collection triggers GetPetGiftSuccess, which rebuilds the list without 20099
		// and lays the slots out again.
		if (HaveAllPet()) {
			GetPetGiftSuccess();
		}
	}
	
	/// <summary>
	/// Maps team pet ids 20001 to 20006 to slots 0 to 5, then renders that slot and places the
	/// icons. The icon for slot k sits at x = 210 × (k − selected), y = −25, scale 0.7, and the
	/// selected icon sits at (0, −18), scale 1. Example: 20004 selects slot 3, so yellow is at
	/// −630, red at −420, blue at −210 and mifengm at 0. The gift icon sits at 1260 − 210 ×
	/// selected, y = −8, or at zero when everything is owned.
	/// </summary>
	private void ResetPos() {
		id_temp = TeamManager.Instance.Pet.id;
        // Any other id leaves index, the layout and isChecked unchanged; Open relies on that to
        // apply its 20001 fallback.
        if (id_temp == 20001)
        {
			UpdataPetInfo(0);
			index = 0;
			if (HaveAllPet()) {			
				SetIconLocalPos(
					new Vector3(0f, -18f, 0f), 
					new Vector3(210f, -25f, 0f), 
					new Vector3(420f, -25f, 0f), 
					new Vector3(630f, -25f, 0f), 
					new Vector3(840f, -25f, 0f), 
					new Vector3(1050f, -25f, 0f), 
					Vector3.zero);
				SetIconLocalScale(
					new Vector3(1f, 1f, 1f), 
					new Vector3(0.7f, 0.7f, 0.7f), 
					new Vector3(0.7f, 0.7f, 0.7f), 
					new Vector3(0.7f, 0.7f, 0.7f), 
					new Vector3(0.7f, 0.7f, 0.7f), 
					new Vector3(0.7f, 0.7f, 0.7f), 
					Vector3.zero);
			}
			else {					
				SetIconLocalPos(
					new Vector3(0f, -18f, 0f), 
					new Vector3(210f, -25f, 0f), 
					new Vector3(420f, -25f, 0f), 
					new Vector3(630f, -25f, 0f), 
					new Vector3(840f, -25f, 0f), 
					new Vector3(1050f, -25f, 0f), 
					new Vector3(1260f, -8f, 0f));
				SetIconLocalScale(
					new Vector3(1f, 1f, 1f), 
					new Vector3(0.7f, 0.7f, 0.7f), 
					new Vector3(0.7f, 0.7f, 0.7f), 
					new Vector3(0.7f, 0.7f, 0.7f), 
					new Vector3(0.7f, 0.7f, 0.7f), 
					new Vector3(0.7f, 0.7f, 0.7f), 
					new Vector3(0.7f, 0.7f, 0.7f));
			}
			isChecked = true;
        }
        else if (id_temp == 20002)
        {
			UpdataPetInfo(1);
			index = 1;
			if (HaveAllPet()) {			
				SetIconLocalPos(
					new Vector3(-210f, -25f, 0f), 
					new Vector3(0f, -18f, 0f), 
					new Vector3(210f, -25f, 0f), 
					new Vector3(420f, -25f, 0f), 
					new Vector3(630f, -25f, 0f), 
					new Vector3(840f, -25f, 0f), 
					Vector3.zero);
				SetIconLocalScale(
					new Vector3(0.7f, 0.7f, 0.7f), 
					new Vector3(1f, 1f, 1f), 
					new Vector3(0.7f, 0.7f, 0.7f), 
					new Vector3(0.7f, 0.7f, 0.7f), 
					new Vector3(0.7f, 0.7f, 0.7f), 
					new Vector3(0.7f, 0.7f, 0.7f), 
					Vector3.zero);
			}
			else {			
				SetIconLocalPos(
					new Vector3(-210f, -25f, 0f), 
					new Vector3(0f, -18f, 0f), 
					new Vector3(210f, -25f, 0f), 
					new Vector3(420f, -25f, 0f), 
					new Vector3(630f, -25f, 0f), 
					new Vector3(840f, -25f, 0f), 
					new Vector3(1050f, -8f, 0f));
				SetIconLocalScale(
					new Vector3(0.7f, 0.7f, 0.7f), 
					new Vector3(1f, 1f, 1f), 
					new Vector3(0.7f, 0.7f, 0.7f), 
					new Vector3(0.7f, 0.7f, 0.7f), 
					new Vector3(0.7f, 0.7f, 0.7f), 
					new Vector3(0.7f, 0.7f, 0.7f), 
					new Vector3(0.7f, 0.7f, 0.7f));
			}
			isChecked = true;
        }
        else if (id_temp == 20003)
        {
			UpdataPetInfo(2);
			index = 2;
			if (HaveAllPet()) {				
				SetIconLocalPos(
					new Vector3(-420f, -25f, 0f), 
					new Vector3(-210f, -25f, 0f), 
					new Vector3(0f, -18f, 0f), 
					new Vector3(210f, -25f, 0f), 
					new Vector3(420f, -25f, 0f), 
					new Vector3(630f, -25f, 0f), 
					Vector3.zero);
				SetIconLocalScale(
					new Vector3(0.7f, 0.7f, 0.7f), 
					new Vector3(0.7f, 0.7f, 0.7f), 
					new Vector3(1f, 1f, 1f), 
					new Vector3(0.7f, 0.7f, 0.7f), 
					new Vector3(0.7f, 0.7f, 0.7f), 
					new Vector3(0.7f, 0.7f, 0.7f), 
					Vector3.zero);
			}
			else {				
				SetIconLocalPos(
					new Vector3(-420f, -25f, 0f), 
					new Vector3(-210f, -25f, 0f), 
					new Vector3(0f, -18f, 0f), 
					new Vector3(210f, -25f, 0f), 
					new Vector3(420f, -25f, 0f), 
					new Vector3(630f, -25f, 0f), 
					new Vector3(840f, -8f, 0f));
				SetIconLocalScale(
					new Vector3(0.7f, 0.7f, 0.7f), 
					new Vector3(0.7f, 0.7f, 0.7f), 
					new Vector3(1f, 1f, 1f), 
					new Vector3(0.7f, 0.7f, 0.7f), 
					new Vector3(0.7f, 0.7f, 0.7f), 
					new Vector3(0.7f, 0.7f, 0.7f), 
					new Vector3(0.7f, 0.7f, 0.7f));
			}
			isChecked = true;
        }
        else if (id_temp == 20004)
        {
			UpdataPetInfo(3);
			index = 3;
			if (HaveAllPet()) {				
				SetIconLocalPos(
					new Vector3(-630f, -25f, 0f), 
					new Vector3(-420f, -25f, 0f), 
					new Vector3(-210f, -25f, 0f), 
					new Vector3(0f, -18f, 0f), 
					new Vector3(210f, -25f, 0f), 
					new Vector3(420f, -25f, 0f), 
					Vector3.zero);
				SetIconLocalScale(
					new Vector3(0.7f, 0.7f, 0.7f), 
					new Vector3(0.7f, 0.7f, 0.7f), 
					new Vector3(0.7f, 0.7f, 0.7f), 
					new Vector3(1f, 1f, 1f), 
					new Vector3(0.7f, 0.7f, 0.7f), 
					new Vector3(0.7f, 0.7f, 0.7f), 
					Vector3.zero);
			}
			else {							
				SetIconLocalPos(
					new Vector3(-630f, -25f, 0f), 
					new Vector3(-420f, -25f, 0f), 
					new Vector3(-210f, -25f, 0f), 
					new Vector3(0f, -18f, 0f), 
					new Vector3(210f, -25f, 0f), 
					new Vector3(420f, -25f, 0f), 
					new Vector3(630f, -8f, 0f));
				SetIconLocalScale(
					new Vector3(0.7f, 0.7f, 0.7f), 
					new Vector3(0.7f, 0.7f, 0.7f), 
					new Vector3(0.7f, 0.7f, 0.7f), 
					new Vector3(1f, 1f, 1f), 
					new Vector3(0.7f, 0.7f, 0.7f), 
					new Vector3(0.7f, 0.7f, 0.7f), 
					new Vector3(0.7f, 0.7f, 0.7f));
			}
			isChecked = true;
        }
        else if (id_temp == 20005)
        {
			UpdataPetInfo(4);
			index = 4;
			if (HaveAllPet()) {				
				SetIconLocalPos(
					new Vector3(-840f, -25f, 0f), 
					new Vector3(-630f, -25f, 0f), 
					new Vector3(-420f, -25f, 0f), 
					new Vector3(-210f, -25f, 0f), 
					new Vector3(0f, -18f, 0f), 
					new Vector3(210f, -25f, 0f), 
					Vector3.zero);
				SetIconLocalScale(
					new Vector3(0.7f, 0.7f, 0.7f), 
					new Vector3(0.7f, 0.7f, 0.7f), 
					new Vector3(0.7f, 0.7f, 0.7f), 
					new Vector3(0.7f, 0.7f, 0.7f), 
					new Vector3(1f, 1f, 1f), 
					new Vector3(0.7f, 0.7f, 0.7f), 
					Vector3.zero);
			}
			else {				
				SetIconLocalPos(
					new Vector3(-840f, -25f, 0f), 
					new Vector3(-630f, -25f, 0f), 
					new Vector3(-420f, -25f, 0f), 
					new Vector3(-210f, -25f, 0f), 
					new Vector3(0f, -18f, 0f), 
					new Vector3(210f, -25f, 0f), 
					new Vector3(420f, -8f, 0f));
				SetIconLocalScale(
					new Vector3(0.7f, 0.7f, 0.7f), 
					new Vector3(0.7f, 0.7f, 0.7f), 
					new Vector3(0.7f, 0.7f, 0.7f), 
					new Vector3(0.7f, 0.7f, 0.7f), 
					new Vector3(1f, 1f, 1f), 
					new Vector3(0.7f, 0.7f, 0.7f), 
					new Vector3(0.7f, 0.7f, 0.7f));
			}
			isChecked = true;
        }
        else if (id_temp == 20006)
        {
			UpdataPetInfo(5);
			index = 5;
			if (HaveAllPet()) {			
				SetIconLocalPos(
					new Vector3(-1050f, -25f, 0f), 
					new Vector3(-840f, -25f, 0f), 
					new Vector3(-630f, -25f, 0f), 
					new Vector3(-420f, -25f, 0f), 
					new Vector3(-210f, -25f, 0f), 
					new Vector3(0f, -18f, 0f), 
					Vector3.zero);
				SetIconLocalScale(
					new Vector3(0.7f, 0.7f, 0.7f), 
					new Vector3(0.7f, 0.7f, 0.7f), 
					new Vector3(0.7f, 0.7f, 0.7f), 
					new Vector3(0.7f, 0.7f, 0.7f), 
					new Vector3(0.7f, 0.7f, 0.7f), 
					new Vector3(1f, 1f, 1f), 
					Vector3.zero);
			}
			else {				
				SetIconLocalPos(
					new Vector3(-1050f, -25f, 0f), 
					new Vector3(-840f, -25f, 0f), 
					new Vector3(-630f, -25f, 0f), 
					new Vector3(-420f, -25f, 0f), 
					new Vector3(-210f, -25f, 0f), 
					new Vector3(0f, -18f, 0f), 
					new Vector3(210f, -8f, 0f));
				SetIconLocalScale(
					new Vector3(0.7f, 0.7f, 0.7f), 
					new Vector3(0.7f, 0.7f, 0.7f), 
					new Vector3(0.7f, 0.7f, 0.7f), 
					new Vector3(0.7f, 0.7f, 0.7f), 
					new Vector3(0.7f, 0.7f, 0.7f), 
					new Vector3(1f, 1f, 1f), 
					new Vector3(0.7f, 0.7f, 0.7f));
			}
			isChecked = true;
        }
	}

	/// <summary>
	/// Places the seven carousel icons in a fixed order: yellow, red, blue, mifengm, mifengw,
	/// qianshui, gift. Callers pass positions in that order, so swapping two arguments swaps two
	/// icons.
	/// </summary>
	private void SetIconLocalPos (Vector3 yellowPos, Vector3 redPos, Vector3 bluePos, Vector3 mifengmPos, Vector3 mifengnPos, Vector3 qianshuiPos, Vector3 petGiftPos) {
		petUI.yellowPetIcon.transform.localPosition = yellowPos;
		petUI.redPetIcon.transform.localPosition = redPos;
		petUI.bluePetIcon.transform.localPosition = bluePos;
		petUI.mifengmPetIcon.transform.localPosition = mifengmPos;
		petUI.mifengwPetIcon.transform.localPosition = mifengnPos;
		petUI.qianshuiPetIcon.transform.localPosition = qianshuiPos;
		petUI.petGiftIcon.transform.localPosition = petGiftPos;
	}
	
	/// <summary>
	/// Same fixed icon order as SetIconLocalPos; a scale of 0.7 marks a side slot, 1 marks the
	/// centre slot and zero hides the gift icon.
	/// </summary>
	private void SetIconLocalScale (Vector3 yellowScale, Vector3 redScale, Vector3 blueScale, Vector3 mifengmScale, Vector3 mifengnScale, Vector3 qianshuiScale, Vector3 petGiftScale) {
		petUI.yellowPetIcon.transform.localScale = yellowScale;
		petUI.redPetIcon.transform.localScale = redScale;
		petUI.bluePetIcon.transform.localScale = blueScale;
		petUI.mifengmPetIcon.transform.localScale = mifengmScale;
		petUI.mifengwPetIcon.transform.localScale = mifengnScale;
		petUI.qianshuiPetIcon.transform.localScale = qianshuiScale;
		petUI.petGiftIcon.transform.localScale = petGiftScale;
	}
	
	// 更新宠物搭档信息
	private void UpdataPetInfo(int index) {
		// Renders the panel for the slot given as the parameter, which hides the index field;
		// callers update the field themselves. The gift icon shows only while the collection is
		// incomplete, and the rest splits into a gift-slot view and a pet view.
		if (HaveAllPet()) {
			petUI.petGiftIcon.SetActive(false);
		}
		else {
			petUI.petGiftIcon.SetActive(true);
		}
		
		//棱镜条件
		if (index == PetModule.Instance.GetPetConfig().GetPetsListLength() - 1) {
			petUI.infoPanel.gameObject.SetActive(false);
			petUI.infoPanel2.gameObject.SetActive(true);
			petUI.getBtn.SetActive(true);
            int cashPrice = SDKManager.Instance.GetCashPrice(20);
			petUI.getBtnLabelValue.text = LanguageManager.Instance.XMLGetText("Item_Buy");
            petUI.lb_GetBtnPrice.text = string.Format("¥{0}", CommonFuns.FenToYuan(cashPrice));
			petUI.lb_GetBtnPrice.gameObject.SetActive(true);

			petUI.leftButton.SetActive(false);
			petUI.rightButton.SetActive(false);
			petUI.callButton.SetActive(false);
			
			// The PetGift model is created only once per visit and placed under the formation at a
			// fixed offset facing −180; the select handlers and ClosePetUI destroy it again.
			if (petGift == null) {
				petGift = CommonFuns.InstantiateObject(Resources.Load("Characters/PetGift") as GameObject, Formation);
				petGift.transform.localPosition = new Vector3(-18f, 0f, -15f);
				petGift.transform.localEulerAngles = new Vector3(0f, -180f, 0f);
			}
		}
		else {
			// Pet slot: the normal panel and buttons come back, and the team pet model is shown at
			// scale 10 again in case the gift slot was on screen before.
			petUI.infoPanel.gameObject.SetActive(true);
			petUI.infoPanel2.gameObject.SetActive(false);
			petUI.getBtn.SetActive(false);

			petUI.leftButton.SetActive(true);
			petUI.rightButton.SetActive(true);
			petUI.callButton.SetActive(true);
			
			if (TeamManager.Instance.Pet != null) {
				TeamManager.Instance.Pet.character.transform.localScale = new Vector3(10, 10, 10);
				TeamManager.Instance.Pet.character.gameObject.SetActive(true);
			}
			
			// index must lie inside pets; petTempData becomes the config row for this pet at the
			// level already copied into petData.
			petData = pets[index];
			petTempData = petConfig.GetPetDataByLevel(petData.id, petData.level);
			// 默认
			petUI.leftButton.GetComponent<UISprite>().spriteName = "btn_blue";
			petUI.leftBtnLabel.color = Color.white;
			petUI.leftBtnLabel.effectColor = CommonFuns.RGBToColor(4, 170, 220, 255);
			
			// Not owned: the button becomes a buy button. Its label text (the Item_Buy text or
			// "VIP专属") is what OnClickLeftButton compares against, so these strings act as state
			// and must match there.
			if (!PetModule.Instance.HasPet(petData.id)) {
				petUI.leftButton.transform.FindChild("Xin_01").gameObject.SetActive(true);
				petUI.leftButton.transform.FindChild("Xin_02").gameObject.SetActive(true);
				petUI.leftBtnLabel.gameObject.SetActive(true);
				petUI.leftBtnLabel2.gameObject.SetActive(false);
				
				// Pets 20001 and 20002 cost in-game currency. The icon shows gold or diamond, and
				// the amount comes from the level-1 row's upgradeCostType and upgradeCost.
				if (petData.id == 20001 || petData.id == 20002) {
					petUI.leftBtnLabelObj.SetActive(true);
					petUI.leftBtnIcon.SetActive(true);
					petUI.leftBtnIcon.transform.localPosition = new Vector3(-80, 8, 0);
                    if (PetModule.Instance.petConfig.GetPetDataByLevel(petData.id, 1).upgradeCostType == CurrencyType.Gold)
                    {
						petUI.leftBtnIcon.GetComponent<UISprite>().spriteName = "icon_gold";
					}
					else {
						petUI.leftBtnIcon.GetComponent<UISprite>().spriteName = "icon_diamond";
					}
					petUI.leftBtnIconLabel.text = PetModule.Instance.petConfig.GetPetDataByLevel(petData.id, 1).upgradeCost.ToString();
					petUI.leftBtnLabel.text = LanguageManager.Instance.XMLGetText("Item_Buy");
					petUI.leftBtnLabel.transform.localPosition = new Vector3(80, 5, 0);
					petUI.leftBtnLabel.spacingX = 10;
					petUI.leftBtnLabel3.gameObject.SetActive(false);
					petUI.leftBtnDiamond.SetActive(false);
					petUI.leftBtnDiamondNum.SetActive(false);
				}
				else if (petData.id == 20003)
				{
				    petUI.leftBtnLabelObj.SetActive(true);
				    petUI.leftBtnIcon.SetActive(false);
				    petUI.leftBtnLabel.text = "VIP专属";
				    petUI.leftBtnLabel.transform.localPosition = new Vector3(0, 5, 0);
				    petUI.leftBtnLabel.fontSize = 38;
				    petUI.leftBtnLabel.spacingX = 5;
				    petUI.leftBtnLabel3.gameObject.SetActive(false);
				    petUI.leftBtnDiamond.SetActive(false);
				    petUI.leftBtnDiamondNum.SetActive(false);
				}
                else if (petData.id == 20004
                    || petData.id == 20005
                    || petData.id == 20006)
                {
				    petUI.leftBtnIcon.SetActive(false);

				    PetData petDataTmp = PetModule.Instance.GetPetData(petData.id, 1);				    
				    int cashPrice = 0;
				    if (petDataTmp != null)
				    {
                        cashPrice = SDKManager.Instance.GetCashPrice(petDataTmp.cashid);
				    }
				    
				    petUI.leftBtnLabelObj.SetActive(true);
				    petUI.leftBtnLabel.text = LanguageManager.Instance.XMLGetText("Item_Buy"); ;
				    petUI.leftBtnLabel.transform.localPosition = new Vector3(-30, 5, 0);
				    petUI.leftBtnLabel.fontSize = 38;
				    petUI.leftBtnLabel.spacingX = 10;
                    petUI.leftBtnLabel3.text = string.Format("¥{0}", CommonFuns.FenToYuan(cashPrice));
				    petUI.leftBtnLabel3.gameObject.SetActive(true);
				}
				// The upgrade tip and the call button are hidden for unowned pets, and the left
				// button's TweenScale pulse draws attention to buying.
				petUI.tipIcon1.SetActive(false);
				
				petUI.callButton.SetActive(false);
				petUI.leftButton.GetComponent<TweenScale>().enabled = true;
				petUI.rightButton.GetComponent<TweenScale>().enabled = false;
			}
			else {
				// Owned and below max: an upgrade button priced from the next level's row.
				// Example: at level 2 with a max of 5, the icon and cost come from the level 3 row
				// and the label is "升级".
				if (petTempData.level != FindCharacterMaxLevel(petTempData.id)) {
					petUI.leftBtnLabel.gameObject.SetActive(true);
					petUI.leftBtnLabel2.gameObject.SetActive(false);
					petUI.leftBtnLabel3.gameObject.SetActive(false);
					petUI.leftBtnDiamond.SetActive(false);
					petUI.leftBtnDiamondNum.SetActive(false);
					petUI.leftBtnIcon.SetActive(true);
					petUI.leftBtnIcon.transform.localPosition = new Vector3(-80, 8, 0);
                    if (PetModule.Instance.petConfig.GetPetDataByLevel(petData.id, petData.level + 1).upgradeCostType == CurrencyType.Gold)
                    {
						petUI.leftBtnIcon.GetComponent<UISprite>().spriteName = "icon_gold";
					}
					else {
						petUI.leftBtnIcon.GetComponent<UISprite>().spriteName = "icon_diamond";
					}
					petUI.leftBtnIconLabel.text = PetModule.Instance.petConfig.GetPetDataByLevel(petData.id, petData.level + 1).upgradeCost.ToString();
					petUI.leftBtnLabel.text = "升级";
					petUI.leftBtnLabel.transform.localPosition = new Vector3(80, 5, 0);
					petUI.leftBtnLabel.spacingX = 10;
					petUI.tipIcon1.SetActive(true);
					petUI.leftButton.GetComponent<TweenScale>().enabled = true;
					petUI.rightButton.GetComponent<TweenScale>().enabled = false;
				}
				else {
					petUI.leftBtnLabel.gameObject.SetActive(true);
					petUI.leftBtnLabel2.gameObject.SetActive(false);
					petUI.leftBtnLabel3.gameObject.SetActive(false);
					petUI.leftBtnDiamond.SetActive(false);
					petUI.leftBtnDiamondNum.SetActive(false);
					petUI.leftBtnIcon.SetActive(false);
					petUI.leftButton.GetComponent<UIButton>().enabled = false;
					petUI.leftButton.GetComponent<BoxCollider>().enabled = false;
					petUI.leftButton.GetComponent<UISprite>().spriteName = "btn_gray";				
					petUI.leftButton.transform.FindChild("Xin_01").gameObject.SetActive(false);
					petUI.leftButton.transform.FindChild("Xin_02").gameObject.SetActive(false);
					
					petUI.leftBtnLabel.text = "已满级";
					petUI.leftBtnLabel.transform.localPosition = new Vector3(0, 5, 0);
					petUI.leftBtnLabel.fontSize = 38;
					petUI.leftBtnLabel.spacingX = 0;
					petUI.leftBtnLabel.color = CommonFuns.RGBToColor(106, 255);
					petUI.leftBtnLabel.effectColor = Color.white;					
					petUI.tipIcon1.SetActive(false);
					petUI.leftButton.GetComponent<TweenScale>().enabled = false;
					petUI.rightButton.GetComponent<TweenScale>().enabled = true;
				}
				
				// 召唤按钮
				petUI.callButton.SetActive(true);
				// The sprite name doubles as the equipped flag, because OnClickCallButton reads it
				// to decide between unloading and equipping; sprite and normalSprite must stay in
				// step.
				if (PlayerModule.Instance.EquipPet(petTempData.id)) {
					petUI.callButton.GetComponent<UISprite>().spriteName = "icon_backpet";
					petUI.callButton.GetComponent<UIButton>().normalSprite = "icon_backpet";
				}
				else {
					petUI.callButton.GetComponent<UISprite>().spriteName = "icon_getpet";
					petUI.callButton.GetComponent<UIButton>().normalSprite = "icon_getpet";
				}
				petUI.callButton.GetComponent<UISprite>().MakePixelPerfect();

				// 等级还差多少
				petUI.leaveLevel.text = (FindCharacterMaxLevel(petData.id) - petData.level).ToString();
			}
			
			// 当前宠物
			petUI.curPetNameLabel.text = petTempData.physicalName;
			petUI.curMoneyAdditionLabel.text = "+" + petTempData.moneyAddition + "%";
			petUI.curScoreAdditionLabel.text = "+" + petTempData.scoreAddition + "%";
			// Each comma-separated id goes through int.Parse, which throws on non-numeric text. A
			// matching constant skill assigns jineng instead of appending, so with several matches
			// only the last one is kept.
			string[] constSkillID = petTempData.constSkillID.Split(',');
			if (int.Parse(constSkillID[0]) == 0) {
			}
			for (int i = 0; i < constSkillID.Length; i++)
			{
				if (constSkillConfig.GetPetConstSkillDataDict().ContainsKey(int.Parse(constSkillID[i])))
				{
					// Only the five listed language codes produce a name; any other code leaves
					// jineng as it was.
					if (LanguageManager.Instance.GetLanguage().Equals("CHIJ")) {
						jineng = "技能1:" + constSkillConfig.GetPetConstSkillDataDict()[int.Parse(constSkillID[i])].name_chij;
					}
					else if (LanguageManager.Instance.GetLanguage().Equals("CHIF")) {
						jineng = "技能1:" + constSkillConfig.GetPetConstSkillDataDict()[int.Parse(constSkillID[i])].name_chif;
					}
					else if (LanguageManager.Instance.GetLanguage().Equals("ENG")) {
						jineng = "技能1:" + constSkillConfig.GetPetConstSkillDataDict()[int.Parse(constSkillID[i])].name_eng;
					}
					else if (LanguageManager.Instance.GetLanguage().Equals("JAP")) {
						jineng = "技能1:" + constSkillConfig.GetPetConstSkillDataDict()[int.Parse(constSkillID[i])].name_jap;
					}
					else if (LanguageManager.Instance.GetLanguage().Equals("KOR")) {
						jineng = "技能1:" + constSkillConfig.GetPetConstSkillDataDict()[int.Parse(constSkillID[i])].name_kor;
					}
				}
			}			
			// Adds a second line with the additional skill name, taken from the entry whose key
			// equals AddSkillID parsed as one number and indexed by petTempData.level; the loop
			// runs once per comma-separated part of AddSkillID.
			string[] AddSkillID = petTempData.AddSkillID.Split(',');
			for (int i = 0; i < AddSkillID.Length; i++)
			{
				foreach (KeyValuePair<int, Dictionary<int, PetAddSkillData>> pet in addSkillConfig.GetPetAddSkillDataDict())
				{
					if (pet.Key == int.Parse(petTempData.AddSkillID))
					{
						if (LanguageManager.Instance.GetLanguage().Equals("CHIJ")) {
							jineng += '\n' + "技能2:" + pet.Value[petTempData.level].name_chij;
						}
						else if (LanguageManager.Instance.GetLanguage().Equals("CHIF")) {
							jineng += '\n' + "技能2:" + pet.Value[petTempData.level].name_chif;
						}
						else if (LanguageManager.Instance.GetLanguage().Equals("ENG")) {
							jineng += '\n' + "技能2:" + pet.Value[petTempData.level].name_eng;
						}
						else if (LanguageManager.Instance.GetLanguage().Equals("JAP")) {
							jineng += '\n' + "技能2:" + pet.Value[petTempData.level].name_jap;
						}
						else if (LanguageManager.Instance.GetLanguage().Equals("KOR")) {
							jineng += '\n' + "技能2:" + pet.Value[petTempData.level].name_kor;
						}
					}
				}
			}
			// For 20001 the localized Default_Pet_Desc text replaces any skill lines built above.
			if (petTempData.id == 20001) {
				jineng = LanguageManager.Instance.XMLGetText("Default_Pet_Desc");
			}								
			petUI.curPetSkillLabel.text = jineng;
			// Cleared so that the next call's appends do not pile onto this text when no constant
			// skill matches and nothing is assigned first.
			jineng = string.Empty;

			// Resets the left button to scale 1, since its TweenScale may have been stopped in the
			// middle of a pulse by the state change above.
			petUI.leftButton.transform.localScale = Vector3.one;
		}
	}
	
	/// <summary>
	/// Returns the highest level key configured for petId by scanning the whole config. For levels
	/// {1, 2, 3} it returns 3; an unknown id, or one with only level 1, returns 1.
	/// </summary>
	public int FindCharacterMaxLevel(int petId) {
		int num = 1;
		PetConfig patConfig = PetModule.Instance.GetPetConfig();
		Dictionary<int, Dictionary<int, PetData>> dic = patConfig.GetDic();
		foreach (KeyValuePair<int, Dictionary<int, PetData>> item1 in dic) {
			if (item1.Key == petId) {
				foreach (KeyValuePair<int, PetData> item2 in item1.Value) {
					if (item2.Key > num) {
						num = item2.Key;
					}
				}
			}
		}
		return num;
	}
	
	/// <summary>
	/// Equips the selected pet through ChoosePet, but only when the player owns it; unowned pets do
	/// nothing beyond the click sound.
	/// </summary>
	private void OnClickPetConfirmButton(GameObject go) {
		AudioManager.Instance.PlaySound(AudioManager.AudioName.se_button, false);
		if (PetModule.Instance.HasPet(petTempData.id)) {
			PetModule.Instance.ChoosePet(petTempData.id);
			Debug.Log("Checked");
		}
	}
	
	/// <summary>
	/// Shows tip1 for half a second; it is started through Boot.Instance.StartCoroutine like the
	/// other coroutines here.
	/// </summary>
	IEnumerator Tip1Show() {
		petUI.tip1.gameObject.SetActive(true);
		yield return new WaitForSeconds(0.5f);
		petUI.tip1.gameObject.SetActive(false);
	}
	
	IEnumerator Tip2Show() {
		petUI.tip2.gameObject.SetActive(true);
		yield return new WaitForSeconds(0.5f);
		petUI.tip2.gameObject.SetActive(false);
	}
	
	// 宠物搭档升级
	private void OnClickUpgradeButton(GameObject go) {
		// Unowned: buys at the cost of the row for the current level, then adds the pet,
		// re-renders its slot, refreshes the currency bar and shows tip1. Nothing happens if the
		// balance is too low.
		if (!PetModule.Instance.HasPet(petData.id)) {
			PetData petdata = petConfig.GetPetDataByLevel(petData.id, petData.level);
			if (IsCurrencyEnough(petdata.upgradeCostType, petdata.upgradeCost)) {
				ReduceCurrency(petdata.upgradeCostType, petdata.upgradeCost);
				Debug.Log(Convert.ToInt32(petdata.upgradeCostType));
				PetModule.Instance.AddItem(petData.id, 1);
				UpdataPetInfo(PetModule.Instance.GetPetConfig().GetPetsIndexInUI(petData.id));
				UISystem.Instance.topStatusUIMgr.UpdateCurrency();
				Boot.Instance.StartCoroutine(Tip1Show());
				AudioManager.Instance.PlaySound(AudioManager.AudioName.se_button, false);
				
				// The per-pet achievement counter is chosen by id; ids outside 20001 to 20006
				// count nothing.
				if (petdata.id == 20001) {
					AchievementModlue.GetInstance().IncrementAchievementCount(AchievementType.pet_jeep, 1);
				}
				else if (petdata.id == 20002) {
					AchievementModlue.GetInstance().IncrementAchievementCount(AchievementType.pet_fire, 1);
				}
				else if (petdata.id == 20003) {
					AchievementModlue.GetInstance().IncrementAchievementCount(AchievementType.pet_ice, 1);
				}
				else if (petdata.id == 20004) {
					AchievementModlue.GetInstance().IncrementAchievementCount(AchievementType.pet_mifengm, 1);
				}
				else if (petdata.id == 20005) {
					AchievementModlue.GetInstance().IncrementAchievementCount(AchievementType.pet_mifengw, 1);
				}
				else if (petdata.id == 20006) {
					AchievementModlue.GetInstance().IncrementAchievementCount(AchievementType.pet_qinshui, 1);
				}
			}
		}
		else {
			// Owned: upgrades only while below max, paying the next level's cost. Example: level 3
			// of 5 pays the level 4 row, and the local level becomes 4.
			if (FindCharacterMaxLevel(petData.id) - petData.level > 0) {
				int _level = 0;
				PetData petdata = petConfig.GetPetDataByLevel(petData.id, petData.level+1);				
				if (IsCurrencyEnough(petdata.upgradeCostType, petdata.upgradeCost)) {
					ReduceCurrency(petdata.upgradeCostType, petdata.upgradeCost);
					Debug.Log(Convert.ToInt32(petdata.upgradeCostType));
					PetModule.Instance.UpgradePetById(petData.id);
					foreach(PetData p in petDataList) {
						if (p.id == petData.id) {
							// Increments the shared level object and captures the new value;
							// petData came from pets, which was built from this list, so a match
							// is expected.
							_level = p.level += 1;
							break;
						}
					}
					// The dictionary holds the same object, so this write sets the level that was
					// just incremented.
					petDataDict[petData.id].level = _level;
					UpdataPetInfo(PetModule.Instance.GetPetConfig().GetPetsIndexInUI(petData.id));
					UISystem.Instance.topStatusUIMgr.UpdateCurrency();
					Boot.Instance.StartCoroutine(Tip2Show());
					AudioManager.Instance.PlaySound(AudioManager.AudioName.se_player_upgrade, false);
					
					if (petdata.id == 20001) {
						AchievementModlue.GetInstance().IncrementAchievementCount(AchievementType.pet_jeep, 1);
					}
					else if (petdata.id == 20002) {
						AchievementModlue.GetInstance().IncrementAchievementCount(AchievementType.pet_fire, 1);
					}
					else if (petdata.id == 20003) {
						AchievementModlue.GetInstance().IncrementAchievementCount(AchievementType.pet_ice, 1);
					}
					else if (petdata.id == 20004) {
						AchievementModlue.GetInstance().IncrementAchievementCount(AchievementType.pet_mifengm, 1);
					}
					else if (petdata.id == 20005) {
						AchievementModlue.GetInstance().IncrementAchievementCount(AchievementType.pet_mifengw, 1);
					}
					else if (petdata.id == 20006) {
						AchievementModlue.GetInstance().IncrementAchievementCount(AchievementType.pet_qinshui, 1);
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Only Gold and Diamond are handled and any other type returns false; the comparison is &gt;=,
	/// so an exact balance is enough.
	/// </summary>
	public bool IsCurrencyEnough(CurrencyType type, int num) {
		bool isEnough = false;
		switch (type) {
			case CurrencyType.Gold:
				if (PlayerModule.Instance.GetGold() >= num) {
					isEnough = true;
				}
				break;
			case CurrencyType.Diamond:
				if (PlayerModule.Instance.GetDiamond() >= num) {
					isEnough = true;
				}
				break;
		}
		return isEnough;
	}
	
	/// <summary>
	/// Checks the balance again and passes a negative amount to HandleGold or HandleDiamond; with
	/// too little balance, or any other currency type, nothing is deducted.
	/// </summary>
	private void ReduceCurrency(CurrencyType type, int num) {
		switch (type) {
			case CurrencyType.Gold:
				if (PlayerModule.Instance.GetGold() >= num) {
					PlayerModule.Instance.HandleGold(-num, true);
				}
				break;
			case CurrencyType.Diamond:
				if (PlayerModule.Instance.GetDiamond() >= num) {
					PlayerModule.Instance.HandleDiamond(-num, true);
				}
				break;
		}	
	}
	
	/// <summary>
	/// Returns the config row of the selected pet, or null before the first UpdataPetInfo.
	/// </summary>
	public PetData GetCurPetData () {
		if (petTempData != null) {
			return petTempData;
		}
		return null;
	}
	
	/// <summary>
	/// Dispatches a completed cash purchase by pet id; ids other than 20002, 20004, 20005 and 20006
	/// do nothing.
	/// </summary>
	public void BuyOnePetSuccess (int petid) {
		switch (petid) {
            case 20002:
				BuyFireJeepSuccess();
				break;
            case 20004:
				BuyMifengmJeepSuccess();
				break;
            case 20005:
				BuyMifengwJeepSuccess();
				break;
            case 20006:
				BuyQianshuiJeepSuccess();
				break;
		}
	}
	
	/// <summary>
	/// Adds 20002, runs the gift check if that completes the collection and re-renders slot 1, a
	/// fixed slot that matches ResetPos's mapping for 20002. Then it counts the per-pet and total
	/// achievements.
	/// </summary>
	private void BuyFireJeepSuccess() {
		PetModule.Instance.AddItem(20002, 1);
		if (HaveAllPet()) {
			GetPetGiftSuccess();
		}
		UpdataPetInfo(1);
		AudioManager.Instance.PlaySound(AudioManager.AudioName.se_button, false);
		AchievementModlue.GetInstance().IncrementAchievementCount(AchievementType.pet_fire, 1);
		AchievementModlue.GetInstance().IncrementAchievementCount(AchievementType.pet_totalnum, 1);
	}
	
	/// <summary>
	/// Each of these wrappers runs the shared purchase steps and then counts its own pet
	/// achievement; BuyPetSuccess has already counted the total.
	/// </summary>
	private void BuyMifengmJeepSuccess() {
        this.BuyPetSuccess(20004);
		AchievementModlue.GetInstance().IncrementAchievementCount(AchievementType.pet_mifengm, 1);
	}
	
	private void BuyMifengwJeepSuccess() {
        this.BuyPetSuccess(20005);
		AchievementModlue.GetInstance().IncrementAchievementCount(AchievementType.pet_mifengw, 1);
	}
	
	private void BuyQianshuiJeepSuccess() {
        this.BuyPetSuccess(20006);
		AchievementModlue.GetInstance().IncrementAchievementCount(AchievementType.pet_qinshui, 1);
	}
	
	/// <summary>
	/// When the gift screen was entered with SelectLevel, the pet is added, equipped through
	/// CheckedBuyPet and reported to goodGiftPetUIMgr. Otherwise it is added, the gift check runs
	/// and its slot is re-rendered. Both paths then spawn the level-up effect under the object
	/// named after the team pet's logicName.
	/// </summary>
	private void BuyPetSuccess(int petid) {
		if (UISystem.Instance.petGiftUIMgr.enterType == PetGiftUIMgr.EnterPetGiftType.SelectLevel) {
			PetModule.Instance.AddItem(petid, 1);
			PetModule.Instance.CheckedBuyPet(petid);
			UISystem.Instance.goodGiftPetUIMgr.BuySuccess();
		}
		else {
			PetModule.Instance.AddItem(petid, 1);
			if (HaveAllPet()) {
				GetPetGiftSuccess();
			}
			UpdataPetInfo(PetModule.Instance.GetPetConfig().GetPetsIndexInUI(petid));
		}
		CommonFuns.CreateObject("EffectObjects/Eff_levelup", GameObject.Find(TeamManager.Instance.Pet.logicName).transform, Vector3.zero);
		AudioManager.Instance.PlaySound(AudioManager.AudioName.se_button, false);
		AchievementModlue.GetInstance().IncrementAchievementCount(AchievementType.pet_totalnum, 1);
	}
	
	// 点选宠物
	public void OnClickLeftButton(GameObject go) {
		// The action is chosen by the label text that UpdataPetInfo set: the juese018 text, the
		// Item_Buy text or "VIP专属" mean buy, and "升级" means upgrade; any other label, such as
		// "已满级", does nothing.
		AudioManager.Instance.PlaySound(AudioManager.AudioName.se_button, false);
		if (petUI.leftBtnLabel.text.Equals(LanguageManager.Instance.XMLGetText("juese018")) || petUI.leftBtnLabel.text.Equals(LanguageManager.Instance.XMLGetText("Item_Buy")) || petUI.leftBtnLabel.text.Equals("VIP专属")) {
			// The row for the current level gives the cashid and costs. A non-zero cash price
			// means a real-money purchase; otherwise 20003 goes to the VIP screen and the rest are
			// bought with in-game currency.
			PetData p = petConfig.GetPetDataByLevel(petData.id, petData.level);
            int cashPrice = SDKManager.Instance.GetCashPrice(p.cashid);
			Debug.Log("ID: " + petData.id + " ;Level: " + petData.level +  " ;CashID: " + p.cashid + " ;Price: " + cashPrice);
            if (cashPrice != 0)
            {
                string str = null;
                str = LanguageManager.Instance.XMLGetText("Recharge_Buy_Tip");
                // The prompt template has "@@" replaced by the price and "XX" by the pet name.
                str = str.Replace("@@", CommonFuns.FenToYuan(cashPrice));
                str = str.Replace("XX", p.physicalName);

                SDKManager.Instance.umEventType = UMEventType.Genl;
                SDKManager.Instance.UMPurchaseEvent((IAPItem)p.cashid, true);
                // Only 20004 to 20006 start a purchase; any other pet with a non-zero cash price
                // gets only the analytics event above.
                switch (p.id)
                {
                    case 20004:
                        gFunction.BuyItem(str, PurchaseHelper.CallType.BuyMifengmJeep, cashPrice, cashPrice);
                        break;
                    case 20005:
                        gFunction.BuyItem(str, PurchaseHelper.CallType.BuyMifengwJeep, cashPrice, cashPrice);
                        break;
                    case 20006:
                        gFunction.BuyItem(str, PurchaseHelper.CallType.BuyQianshuiJeep, cashPrice, cashPrice);
                        break;
                }
            }
            else if (p.id == 20003)
            {
                // This screen closes before VipUI opens, and EnterVipType is set to EnterVip.Pet
                // in between.
                UISystem.Instance.CloseUI(PetUI.UIName);
                UISystem.Instance.vipUIMgr.EnterVipType = EnterVip.Pet;
                UISystem.Instance.ShowUI(VipUI.UIName);
            }				
			else if (IsCurrencyEnough(p.upgradeCostType, p.upgradeCost)) {
				ReduceCurrency(p.upgradeCostType, p.upgradeCost);
				PetModule.Instance.AddItem(petData.id, 1);
				UpdataPetInfo(PetModule.Instance.GetPetConfig().GetPetsIndexInUI(p.id));
				UISystem.Instance.topStatusUIMgr.UpdateCurrency();
				CommonFuns.CreateObject("EffectObjects/Eff_levelup", GameObject.Find(TeamManager.Instance.Pet.logicName).transform, Vector3.zero);
				AudioManager.Instance.PlaySound(AudioManager.AudioName.se_button, false);
				
				if (p.id == 20001) {
					AchievementModlue.GetInstance().IncrementAchievementCount(AchievementType.pet_jeep, 1);
					AchievementModlue.GetInstance().IncrementAchievementCount(AchievementType.pet_totalnum, 1);
				}
				else if (p.id == 20002) {
					AchievementModlue.GetInstance().IncrementAchievementCount(AchievementType.pet_fire, 1);
				}
				else if (p.id == 20003) {
					AchievementModlue.GetInstance().IncrementAchievementCount(AchievementType.pet_ice, 1);
				}
				else if (p.id == 20004) {
					AchievementModlue.GetInstance().IncrementAchievementCount(AchievementType.pet_mifengm, 1);
				}
				else if (p.id == 20005) {
					AchievementModlue.GetInstance().IncrementAchievementCount(AchievementType.pet_mifengw, 1);
				}
				else if (p.id == 20006) {
					AchievementModlue.GetInstance().IncrementAchievementCount(AchievementType.pet_qinshui, 1);
				}
				// Equips the new pet at once: after the re-render above its call sprite is
				// icon_getpet unless it was already equipped, so the call handler takes its equip
				// branch.
				OnClickCallButton(petUI.callButton);
				SDKManager.Instance.UMPetCurrencyBuyEvent(p.id, p.upgradeCost);
			}
			else {
				gFunction.CurrencyShortageTips(p.upgradeCostType, p.upgradeCost);
			}
			// Runs after every buy branch, including a shortage or a started cash purchase, so the
			// gift check does not wait for a successful purchase.
			if (HaveAllPet()) {
				GetPetGiftSuccess();
			}
		}
		else if (petUI.leftBtnLabel.text.Equals("升级")) {
			// Same upgrade steps as OnClickUpgradeButton, plus the level-up effect and an
			// analytics event; a shortage shows the currency tip instead of doing nothing.
			if (FindCharacterMaxLevel(petData.id) - petData.level > 0) {
				int _level = 0;
				PetData petdata = petConfig.GetPetDataByLevel(petData.id, petData.level+1);
				if (IsCurrencyEnough(petdata.upgradeCostType, petdata.upgradeCost)) {
					ReduceCurrency(petdata.upgradeCostType, petdata.upgradeCost);
					PetModule.Instance.UpgradePetById(petData.id);
					foreach(PetData p in petDataList) {
						if (p.id == petData.id) {
							_level = p.level += 1;
							break;
						}
					}
					petDataDict[petData.id].level = _level;
					UpdataPetInfo(PetModule.Instance.GetPetConfig().GetPetsIndexInUI(petData.id));	
					UISystem.Instance.topStatusUIMgr.UpdateCurrency();
					Boot.Instance.StartCoroutine(Tip2Show());	
					CommonFuns.CreateObject("EffectObjects/Eff_levelup", GameObject.Find(TeamManager.Instance.Pet.logicName).transform, Vector3.zero);
					AudioManager.Instance.PlaySound(AudioManager.AudioName.se_player_upgrade, false);
					
					if (petdata.id == 20001) {
						AchievementModlue.GetInstance().IncrementAchievementCount(AchievementType.pet_jeep, 1);
					}
					else if (petdata.id == 20002) {
						AchievementModlue.GetInstance().IncrementAchievementCount(AchievementType.pet_fire, 1);
					}
					else if (petdata.id == 20003) {
						AchievementModlue.GetInstance().IncrementAchievementCount(AchievementType.pet_ice, 1);
					}
					else if (petdata.id == 20004) {
						AchievementModlue.GetInstance().IncrementAchievementCount(AchievementType.pet_mifengm, 1);
					}
					else if (petdata.id == 20005) {
						AchievementModlue.GetInstance().IncrementAchievementCount(AchievementType.pet_mifengw, 1);
					}
					else if (petdata.id == 20006) {
						AchievementModlue.GetInstance().IncrementAchievementCount(AchievementType.pet_qinshui, 1);
					}
					
					SDKManager.Instance.UMPetUpgradeEvent(petdata.upgradeCostType, petdata.upgradeCost);
				}
				else {
					gFunction.CurrencyShortageTips(petdata.upgradeCostType, petdata.upgradeCost);
				}
			}
		}
	}
	
	public void OnClickRightButton(GameObject go) {
		AudioManager.Instance.PlaySound(AudioManager.AudioName.se_button, false);
		// Dispatches on the right button's label: "冒险" opens the lottery with EnterLottery.Pet,
		// and "一键满级" raises the selected pet to its configured max in PetModule and in the local
		// list and dictionary. Any other label only plays the sound.
		if (petUI.rightBtnLabel.text.Equals("冒险")) {
			UISystem.Instance.lotteryUIMgr.EnterLotteryType = EnterLottery.Pet;
			UISystem.Instance.ShowUI(LotteryUI.UIName);
		}
		else if ( petUI.rightBtnLabel.text.Equals("一键满级")) {	// 一键满级
			PetModule.Instance.UpgradePetToMaxLevelById(petTempData.id);
			foreach(PetData p in petDataList) {
				if (p.id == petData.id) {
					p.level = PetModule.Instance.petConfig.FindPetMaxLevel(petTempData.id);					
					break;
				}
			}
			petDataDict[petData.id].level = PetModule.Instance.petConfig.FindPetMaxLevel(petTempData.id);
			UpdataPetInfo(PetModule.Instance.GetPetConfig().GetPetsIndexInUI(petTempData.id));
		}
	}
	
	// 冒险结束的回调
	public void LotteryCloseEvent() {
		// Re-runs Open, which rebuilds the list, the levels and the layout after the lottery, then
		// hides the top bar's recharge button.
		Open();
		UISystem.Instance.topStatusUIMgr.HideToRechargeButton(false);
	}
	
	/// <summary>
	/// Returns to the menu. The camera and hero are reset and the UIs closed, then the pet walks
	/// off to PetBackPos, or back to PetIdlePos with a delayed turn when it is owned and equipped.
	/// After 0.35 s the colliders that ClosePetUI disabled come back and the menu opens.
	/// </summary>
	IEnumerator CloseRunIn() {
		// Everything up to the first yield runs inside the StartCoroutine call, so these steps
		// happen before ClosePetUI's collider disabling, and the re-enable runs 0.35 s later.
		GameDataManager.Instance.ChangeMenuCameraView();		// 切换镜头视角		
		TeamManager.Instance.Character.character.transform.position = GameDataManager.Instance.CharacterIdlePos;
		TeamManager.Instance.Character.character.transform.localEulerAngles = new Vector3(0f, -90f, 0f);
		UISystem.Instance.CloseUI(PetUI.UIName);
		UISystem.Instance.DelUI(TopStatusUI.UIName);
		if (!PetModule.Instance.HasPet(petData.id) || !PlayerModule.Instance.EquipPet(petTempData.id)) {
			iTween.RotateTo(TeamManager.Instance.Pet.character, Vector3.right, 0.3f);
			iTween.MoveTo(TeamManager.Instance.Pet.character, GameDataManager.Instance.PetBackPos, 2.5f);
		}
		else {
			iTween.RotateTo(TeamManager.Instance.Pet.character, Vector3.right, 0.1f);
			iTween.MoveTo(TeamManager.Instance.Pet.character, GameDataManager.Instance.PetIdlePos, 1f);
            Hashtable hs = new Hashtable();
            hs.Add("rotation", new Vector3(0, -90, 0));
            hs.Add("time", 0.2f);
            hs.Add("delay", 1.2f);
            iTween.RotateTo(TeamManager.Instance.Pet.character, hs);
		}
		
		yield return new WaitForSeconds(0.35f);
		
		UISystem.Instance.topStatusUIMgr.SetClickButton(true);
		petUI.callButton.GetComponent<UIButton>().collider.enabled = true;
		petUI.leftSelectButton.GetComponent<UIButton>().collider.enabled = true;
		petUI.rightSelectButton.GetComponent<UIButton>().collider.enabled = true;
		petUI.leftButton.GetComponent<UIButton>().collider.enabled = true;
		petUI.rightButton.GetComponent<UIButton>().collider.enabled = true;
		petUI.getBtn.GetComponent<UIButton>().collider.enabled = true;
		UISystem.Instance.ShowUI(MenuUI.UIName);
		mecanimControl = TeamManager.Instance.Character.character.GetComponent<MecanimControl>();
		mecanimControl.Play("IdleDown");
	}
	
	// 选择宠物搭档
	IEnumerator OnClickLeftSelectButtonIE() {
		// The current pet walks to PetBackPos; after 0.3 s the panel switches to the previous
		// slot.
		iTween.RotateTo(TeamManager.Instance.Pet.character, Vector3.right, 0.3f);
		iTween.MoveTo(TeamManager.Instance.Pet.character, GameDataManager.Instance.PetBackPos, 2.5f);
		
		yield return new WaitForSeconds(0.3f);
		
		// Pre-decrement moves to the previous slot; slot 0 wraps to the last one. Example: with 7
		// entries, 0 goes to 6.
		if (index != 0) {
			UpdataPetInfo(--index);
		}
		else {
			UpdataPetInfo(pets.Length - 1);
			index = pets.Length - 1;
		}
		
		// For any slot except the gift slot, the team pet model is swapped to the selected pet,
		// started at PetBackPos and walked in with the same turns as in Open. The gift slot keeps
		// the PetGift model that UpdataPetInfo creates.
		if (index != PetModule.Instance.GetPetConfig().GetPetsListLength() - 1) {
			TeamManager.Instance.ChangeTeamPet(Formation, petTempData.id);
			TeamManager.Instance.Pet.character.transform.position = GameDataManager.Instance.PetBackPos;
			
			iTween.RotateTo(TeamManager.Instance.Pet.character, new Vector3(0, 180, 0), 0.1f);
			iTween.MoveTo(TeamManager.Instance.Pet.character, GameDataManager.Instance.PetOptionPos, 1f);		
            Hashtable ht = new Hashtable();
            ht.Add("rotation", new Vector3(0, -90, 0));
            ht.Add("time", 0.2f);
            ht.Add("delay", 0.48f);
            iTween.RotateTo(TeamManager.Instance.Pet.character, ht);
			
			yield return new WaitForSeconds(0.5f);
		}
		
		// Each TweenPosition writes localPosition while it is enabled, so they are switched off
		// once the move ends; later SetIconLocalPos calls then stick.
		petUI.yellowPetIconPosition.enabled = false;
		petUI.redPetIconPosition.enabled = false;
		petUI.bluePetIconPosition.enabled = false;
		petUI.mifengmPetIconPosition.enabled = false;
		petUI.mifengwPetIconPosition.enabled = false;
		petUI.qianshuiPetIconPosition.enabled = false;
		petUI.petGiftIconPosition.enabled = false;
		
		// Ends the lock set by the select click and gives back the left button and the top bar.
		isChangePet = false;
		petUI.leftButton.GetComponent<UIButton>().collider.enabled = true;
		UISystem.Instance.topStatusUIMgr.SetClickButton(true);
	}
	
	IEnumerator OnClickRightSelectButtonIE() {
		iTween.RotateTo(TeamManager.Instance.Pet.character, Vector3.right, 0.3f);
		iTween.MoveTo(TeamManager.Instance.Pet.character, GameDataManager.Instance.PetBackPos, 2.5f);
		
		yield return new WaitForSeconds(0.3f);
		
		// Pre-increment moves to the next slot; the last slot wraps to 0. Example: with 7 entries,
		// 6 goes to 0.
		if (index != pets.Length - 1) {
			UpdataPetInfo(++index);
		}
		else {
			UpdataPetInfo(0);
			index = 0;
		}
		
		if (index != PetModule.Instance.GetPetConfig().GetPetsListLength() - 1) {
			TeamManager.Instance.ChangeTeamPet(Formation, petTempData.id);
			TeamManager.Instance.Pet.character.transform.position = GameDataManager.Instance.PetBackPos;
			
			iTween.RotateTo(TeamManager.Instance.Pet.character, new Vector3(0, 180, 0), 0.1f);
			iTween.MoveTo(TeamManager.Instance.Pet.character, GameDataManager.Instance.PetOptionPos, 1f);
            Hashtable ht = new Hashtable();
            ht.Add("rotation", new Vector3(0, -90, 0));
            ht.Add("time", 0.2f);
            ht.Add("delay", 0.48f);
            iTween.RotateTo(TeamManager.Instance.Pet.character, ht);
						
			yield return new WaitForSeconds(0.5f);
		}
		
		petUI.yellowPetIconPosition.enabled = false;
		petUI.redPetIconPosition.enabled = false;
		petUI.bluePetIconPosition.enabled = false;
		petUI.mifengmPetIconPosition.enabled = false;
		petUI.mifengwPetIconPosition.enabled = false;
		petUI.qianshuiPetIconPosition.enabled = false;
		petUI.petGiftIconPosition.enabled = false;
		
		isChangePet = false;
		petUI.leftButton.GetComponent<UIButton>().collider.enabled = true;
		UISystem.Instance.topStatusUIMgr.SetClickButton(true);
	}
	
	/// <summary>
	/// Restarts the NGUI position tween from `from` to `to` with the duration set on the component,
	/// while iTween scales the icon over `time` seconds, so the two may finish at different
	/// moments.
	/// </summary>
	private void TweenToPosition(TweenPosition pos, Vector3 from, Vector3 to, GameObject go, Vector3 scale, float time) {
		pos.from = from;
		pos.to = to;
		pos.ResetToBeginning();
		iTween.ScaleTo(go, scale, time);
	}
	
	public void OnClickRightSelectButton(GameObject go) {
		AudioManager.Instance.PlaySound(AudioManager.AudioName.se_change_player, false);
		// Ignored while a move is running. The cases are keyed by the current index and target the
		// next slot. Example: at index 2 the mifengm icon moves to the centre, since slot 3 is
		// next.
		if (!isChangePet) {
			petUI.yellowPetIconPosition.enabled = true;
			petUI.redPetIconPosition.enabled = true;
			petUI.bluePetIconPosition.enabled = true;
			petUI.mifengmPetIconPosition.enabled = true;
			petUI.mifengwPetIconPosition.enabled = true;
			petUI.qianshuiPetIconPosition.enabled = true;
			petUI.petGiftIconPosition.enabled = true;
			
			// Any PetGift model is removed before the move; UpdataPetInfo creates a new one if the
			// move lands on the gift slot.
			if (petGift != null) {
				GameObject.DestroyObject(petGift);
			}
			
			switch (index)
			{       
			    case 0:
					if (HaveAllPet() == false) {
						TweenToPosition(petUI.yellowPetIconPosition, petUI.yellowPetIcon.transform.localPosition, new Vector3(-210f, -25f, 0f), petUI.yellowPetIcon, new Vector3(0.7f, 0.7f, 0.7f), 1);
						TweenToPosition(petUI.redPetIconPosition, petUI.redPetIcon.transform.localPosition, new Vector3(0f, -18f, 0f), petUI.redPetIcon, new Vector3(1f, 1f, 1f), 1);
						TweenToPosition(petUI.bluePetIconPosition, petUI.bluePetIcon.transform.localPosition, new Vector3(210f, -25f, 0f), petUI.bluePetIcon, new Vector3(0.7f, 0.7f, 0.7f), 1);
						TweenToPosition(petUI.mifengmPetIconPosition, petUI.mifengmPetIcon.transform.localPosition, new Vector3(420f, -25f, 0f), petUI.mifengmPetIcon, new Vector3(0.7f, 0.7f, 0.7f), 1);
						TweenToPosition(petUI.mifengwPetIconPosition, petUI.mifengwPetIcon.transform.localPosition, new Vector3(630f, -25f, 0f), petUI.mifengwPetIcon, new Vector3(0.7f, 0.7f, 0.7f), 1);
						TweenToPosition(petUI.qianshuiPetIconPosition, petUI.qianshuiPetIcon.transform.localPosition, new Vector3(840f, -25f, 0f), petUI.qianshuiPetIcon, new Vector3(0.7f, 0.7f, 0.7f), 1);
						TweenToPosition(petUI.petGiftIconPosition, petUI.petGiftIcon.transform.localPosition, new Vector3(1050f, -8f, 0f), petUI.petGiftIcon, new Vector3(0.7f, 0.7f, 0.7f), 1);
					}
					else {
						TweenToPosition(petUI.yellowPetIconPosition, petUI.yellowPetIcon.transform.localPosition, new Vector3(-210f, -25f, 0f), petUI.yellowPetIcon, new Vector3(0.7f, 0.7f, 0.7f), 1);
						TweenToPosition(petUI.redPetIconPosition, petUI.redPetIcon.transform.localPosition, new Vector3(0f, -18f, 0f), petUI.redPetIcon, new Vector3(1f, 1f, 1f), 1);
						TweenToPosition(petUI.bluePetIconPosition, petUI.bluePetIcon.transform.localPosition, new Vector3(210f, -25f, 0f), petUI.bluePetIcon, new Vector3(0.7f, 0.7f, 0.7f), 1);
						TweenToPosition(petUI.mifengmPetIconPosition, petUI.mifengmPetIcon.transform.localPosition, new Vector3(420f, -25f, 0f), petUI.mifengmPetIcon, new Vector3(0.7f, 0.7f, 0.7f), 1);
						TweenToPosition(petUI.mifengwPetIconPosition, petUI.mifengwPetIcon.transform.localPosition, new Vector3(630f, -25f, 0f), petUI.mifengwPetIcon, new Vector3(0.7f, 0.7f, 0.7f), 1);
						TweenToPosition(petUI.qianshuiPetIconPosition, petUI.qianshuiPetIcon.transform.localPosition, new Vector3(840f, -25f, 0f), petUI.qianshuiPetIcon, new Vector3(0.7f, 0.7f, 0.7f), 1);
					}
			        break;			    
			    case 1:
					if (HaveAllPet() == false) {
						TweenToPosition(petUI.yellowPetIconPosition, petUI.yellowPetIcon.transform.localPosition, new Vector3(-420f, -18f, 0f), petUI.yellowPetIcon, new Vector3(0.7f, 0.7f, 0.7f), 1);
						TweenToPosition(petUI.redPetIconPosition, petUI.redPetIcon.transform.localPosition, new Vector3(-210f, -25f, 0f), petUI.redPetIcon, new Vector3(0.7f, 0.7f, 0.7f), 1);
						TweenToPosition(petUI.bluePetIconPosition, petUI.bluePetIcon.transform.localPosition, new Vector3(0f, -18f, 0f), petUI.bluePetIcon, new Vector3(1f, 1f, 1f), 1);
						TweenToPosition(petUI.mifengmPetIconPosition, petUI.mifengmPetIcon.transform.localPosition, new Vector3(210f, -25f, 0f), petUI.mifengmPetIcon, new Vector3(0.7f, 0.7f, 0.7f), 1);
						TweenToPosition(petUI.mifengwPetIconPosition, petUI.mifengwPetIcon.transform.localPosition, new Vector3(420f, -25f, 0f), petUI.mifengwPetIcon, new Vector3(0.7f, 0.7f, 0.7f), 1);
						TweenToPosition(petUI.qianshuiPetIconPosition, petUI.qianshuiPetIcon.transform.localPosition, new Vector3(630f, -25f, 0f), petUI.qianshuiPetIcon, new Vector3(0.7f, 0.7f, 0.7f), 1);
						TweenToPosition(petUI.petGiftIconPosition, petUI.petGiftIcon.transform.localPosition, new Vector3(840f, -8f, 0f), petUI.petGiftIcon, new Vector3(0.7f, 0.7f, 0.7f), 1);
					}
					else {
						TweenToPosition(petUI.yellowPetIconPosition, petUI.yellowPetIcon.transform.localPosition, new Vector3(-420f, -18f, 0f), petUI.yellowPetIcon, new Vector3(0.7f, 0.7f, 0.7f), 1);
						TweenToPosition(petUI.redPetIconPosition, petUI.redPetIcon.transform.localPosition, new Vector3(-210f, -25f, 0f), petUI.redPetIcon, new Vector3(0.7f, 0.7f, 0.7f), 1);
						TweenToPosition(petUI.bluePetIconPosition, petUI.bluePetIcon.transform.localPosition, new Vector3(0f, -18f, 0f), petUI.bluePetIcon, new Vector3(1f, 1f, 1f), 1);
						TweenToPosition(petUI.mifengmPetIconPosition, petUI.mifengmPetIcon.transform.localPosition, new Vector3(210f, -25f, 0f), petUI.mifengmPetIcon, new Vector3(0.7f, 0.7f, 0.7f), 1);
						TweenToPosition(petUI.mifengwPetIconPosition, petUI.mifengwPetIcon.transform.localPosition, new Vector3(420f, -25f, 0f), petUI.mifengwPetIcon, new Vector3(0.7f, 0.7f, 0.7f), 1);
						TweenToPosition(petUI.qianshuiPetIconPosition, petUI.qianshuiPetIcon.transform.localPosition, new Vector3(630f, -25f, 0f), petUI.qianshuiPetIcon, new Vector3(0.7f, 0.7f, 0.7f), 1);
					}
			        break;             
			    case 2:
					if (HaveAllPet() == false) {
						TweenToPosition(petUI.yellowPetIconPosition, petUI.yellowPetIcon.transform.localPosition, new Vector3(-630f, -25f, 0f), petUI.yellowPetIcon, new Vector3(0.7f, 0.7f, 0.7f), 1);
						TweenToPosition(petUI.redPetIconPosition, petUI.redPetIcon.transform.localPosition, new Vector3(-420f, -25f, 0f), petUI.redPetIcon, new Vector3(0.7f, 0.7f, 0.7f), 1);
						TweenToPosition(petUI.bluePetIconPosition, petUI.bluePetIcon.transform.localPosition, new Vector3(-210f, -25f, 0f), petUI.bluePetIcon, new Vector3(0.7f, 0.7f, 0.7f), 1);
						TweenToPosition(petUI.mifengmPetIconPosition, petUI.mifengmPetIcon.transform.localPosition, new Vector3(0f, -18f, 0f), petUI.mifengmPetIcon, new Vector3(1f, 1f, 1f), 1);
						TweenToPosition(petUI.mifengwPetIconPosition, petUI.mifengwPetIcon.transform.localPosition, new Vector3(210f, -25f, 0f), petUI.mifengwPetIcon, new Vector3(0.7f, 0.7f, 0.7f), 1);
						TweenToPosition(petUI.qianshuiPetIconPosition, petUI.qianshuiPetIcon.transform.localPosition, new Vector3(420f, -25f, 0f), petUI.qianshuiPetIcon, new Vector3(0.7f, 0.7f, 0.7f), 1);
						TweenToPosition(petUI.petGiftIconPosition, petUI.petGiftIcon.transform.localPosition, new Vector3(630f, -8f, 0f), petUI.petGiftIcon, new Vector3(0.7f, 0.7f, 0.7f), 1);
					}
					else {						
						TweenToPosition(petUI.yellowPetIconPosition, petUI.yellowPetIcon.transform.localPosition, new Vector3(-630f, -25f, 0f), petUI.yellowPetIcon, new Vector3(0.7f, 0.7f, 0.7f), 1);
						TweenToPosition(petUI.redPetIconPosition, petUI.redPetIcon.transform.localPosition, new Vector3(-420f, -25f, 0f), petUI.redPetIcon, new Vector3(0.7f, 0.7f, 0.7f), 1);
						TweenToPosition(petUI.bluePetIconPosition, petUI.bluePetIcon.transform.localPosition, new Vector3(-210f, -25f, 0f), petUI.bluePetIcon, new Vector3(0.7f, 0.7f, 0.7f), 1);
						TweenToPosition(petUI.mifengmPetIconPosition, petUI.mifengmPetIcon.transform.localPosition, new Vector3(0f, -18f, 0f), petUI.mifengmPetIcon, new Vector3(1f, 1f, 1f), 1);
						TweenToPosition(petUI.mifengwPetIconPosition, petUI.mifengwPetIcon.transform.localPosition, new Vector3(210f, -25f, 0f), petUI.mifengwPetIcon, new Vector3(0.7f, 0.7f, 0.7f), 1);
						TweenToPosition(petUI.qianshuiPetIconPosition, petUI.qianshuiPetIcon.transform.localPosition, new Vector3(420f, -25f, 0f), petUI.qianshuiPetIcon, new Vector3(0.7f, 0.7f, 0.7f), 1);
					}
			        break;             
			    case 3:
					if (HaveAllPet() == false) {
						TweenToPosition(petUI.yellowPetIconPosition, petUI.yellowPetIcon.transform.localPosition, new Vector3(-840f, -25f, 0f), petUI.yellowPetIcon, new Vector3(0.7f, 0.7f, 0.7f), 1);
						TweenToPosition(petUI.redPetIconPosition, petUI.redPetIcon.transform.localPosition, new Vector3(-630f, -25f, 0f), petUI.redPetIcon, new Vector3(0.7f, 0.7f, 0.7f), 1);
						TweenToPosition(petUI.bluePetIconPosition, petUI.bluePetIcon.transform.localPosition, new Vector3(-420f, -25f, 0f), petUI.bluePetIcon, new Vector3(0.7f, 0.7f, 0.7f), 1);
						TweenToPosition(petUI.mifengmPetIconPosition, petUI.mifengmPetIcon.transform.localPosition, new Vector3(-210f, -25f, 0f), petUI.mifengmPetIcon, new Vector3(0.7f, 0.7f, 0.7f), 1);
						TweenToPosition(petUI.mifengwPetIconPosition, petUI.mifengwPetIcon.transform.localPosition, new Vector3(0f, -18f, 0f), petUI.mifengwPetIcon, new Vector3(1f, 1f, 1f), 1);
						TweenToPosition(petUI.qianshuiPetIconPosition, petUI.qianshuiPetIcon.transform.localPosition, new Vector3(210f, -25f, 0f), petUI.qianshuiPetIcon, new Vector3(0.7f, 0.7f, 0.7f), 1);
						TweenToPosition(petUI.petGiftIconPosition, petUI.petGiftIcon.transform.localPosition, new Vector3(420f, -8f, 0f), petUI.petGiftIcon, new Vector3(0.7f, 0.7f, 0.7f), 1);
					}
					else {
						TweenToPosition(petUI.yellowPetIconPosition, petUI.yellowPetIcon.transform.localPosition, new Vector3(-840f, -25f, 0f), petUI.yellowPetIcon, new Vector3(0.7f, 0.7f, 0.7f), 1);
						TweenToPosition(petUI.redPetIconPosition, petUI.redPetIcon.transform.localPosition, new Vector3(-630f, -25f, 0f), petUI.redPetIcon, new Vector3(0.7f, 0.7f, 0.7f), 1);
						TweenToPosition(petUI.bluePetIconPosition, petUI.bluePetIcon.transform.localPosition, new Vector3(-420f, -25f, 0f), petUI.bluePetIcon, new Vector3(0.7f, 0.7f, 0.7f), 1);
						TweenToPosition(petUI.mifengmPetIconPosition, petUI.mifengmPetIcon.transform.localPosition, new Vector3(-210f, -25f, 0f), petUI.mifengmPetIcon, new Vector3(0.7f, 0.7f, 0.7f), 1);
						TweenToPosition(petUI.mifengwPetIconPosition, petUI.mifengwPetIcon.transform.localPosition, new Vector3(0f, -18f, 0f), petUI.mifengwPetIcon, new Vector3(1f, 1f, 1f), 1);
						TweenToPosition(petUI.qianshuiPetIconPosition, petUI.qianshuiPetIcon.transform.localPosition, new Vector3(210f, -25f, 0f), petUI.qianshuiPetIcon, new Vector3(0.7f, 0.7f, 0.7f), 1);
					}
			        break;             
			    case 4:
					if (HaveAllPet() == false) {
						TweenToPosition(petUI.yellowPetIconPosition, petUI.yellowPetIcon.transform.localPosition, new Vector3(-1050f, -25f, 0f), petUI.yellowPetIcon, new Vector3(0.7f, 0.7f, 0.7f), 1);
						TweenToPosition(petUI.redPetIconPosition, petUI.redPetIcon.transform.localPosition, new Vector3(-840f, -25f, 0f), petUI.redPetIcon, new Vector3(0.7f, 0.7f, 0.7f), 1);
						TweenToPosition(petUI.bluePetIconPosition, petUI.bluePetIcon.transform.localPosition, new Vector3(-630f, -25f, 0f), petUI.bluePetIcon, new Vector3(0.7f, 0.7f, 0.7f), 1);
						TweenToPosition(petUI.mifengmPetIconPosition, petUI.mifengmPetIcon.transform.localPosition, new Vector3(-420f, -25f, 0f), petUI.mifengmPetIcon, new Vector3(0.7f, 0.7f, 0.7f), 1);
						TweenToPosition(petUI.mifengwPetIconPosition, petUI.mifengwPetIcon.transform.localPosition, new Vector3(-210f, -25f, 0f), petUI.mifengwPetIcon, new Vector3(0.7f, 0.7f, 0.7f), 1);
						TweenToPosition(petUI.qianshuiPetIconPosition, petUI.qianshuiPetIcon.transform.localPosition, new Vector3(0f, -18f, 0f), petUI.qianshuiPetIcon, new Vector3(1f, 1f, 1f), 1);
						TweenToPosition(petUI.petGiftIconPosition, petUI.petGiftIcon.transform.localPosition, new Vector3(210f, -8f, 0f), petUI.petGiftIcon, new Vector3(0.7f, 0.7f, 0.7f), 1);
					}
					else {
						TweenToPosition(petUI.yellowPetIconPosition, petUI.yellowPetIcon.transform.localPosition, new Vector3(-1050f, -25f, 0f), petUI.yellowPetIcon, new Vector3(0.7f, 0.7f, 0.7f), 1);
						TweenToPosition(petUI.redPetIconPosition, petUI.redPetIcon.transform.localPosition, new Vector3(-840f, -25f, 0f), petUI.redPetIcon, new Vector3(0.7f, 0.7f, 0.7f), 1);
						TweenToPosition(petUI.bluePetIconPosition, petUI.bluePetIcon.transform.localPosition, new Vector3(-630f, -25f, 0f), petUI.bluePetIcon, new Vector3(0.7f, 0.7f, 0.7f), 1);
						TweenToPosition(petUI.mifengmPetIconPosition, petUI.mifengmPetIcon.transform.localPosition, new Vector3(-420f, -25f, 0f), petUI.mifengmPetIcon, new Vector3(0.7f, 0.7f, 0.7f), 1);
						TweenToPosition(petUI.mifengwPetIconPosition, petUI.mifengwPetIcon.transform.localPosition, new Vector3(-210f, -25f, 0f), petUI.mifengwPetIcon, new Vector3(0.7f, 0.7f, 0.7f), 1);
						TweenToPosition(petUI.qianshuiPetIconPosition, petUI.qianshuiPetIcon.transform.localPosition, new Vector3(0f, -18f, 0f), petUI.qianshuiPetIcon, new Vector3(1f, 1f, 1f), 1);
					}
			        break;             
			    case 5:
					// From slot 5 with the collection incomplete, the gift icon comes to the
					// centre at (0, 25); with it complete, the carousel wraps so the yellow icon
					// is centred, because the gift slot is skipped.
					if (HaveAllPet() == false) {
						TweenToPosition(petUI.yellowPetIconPosition, petUI.yellowPetIcon.transform.localPosition, new Vector3(-1260f, -25f, 0f), petUI.yellowPetIcon, new Vector3(0.7f, 0.7f, 0.7f), 1);
						TweenToPosition(petUI.redPetIconPosition, petUI.redPetIcon.transform.localPosition, new Vector3(-1050f, -25f, 0f), petUI.redPetIcon, new Vector3(0.7f, 0.7f, 0.7f), 1);
						TweenToPosition(petUI.bluePetIconPosition, petUI.bluePetIcon.transform.localPosition, new Vector3(-840f, -25f, 0f), petUI.bluePetIcon, new Vector3(0.7f, 0.7f, 0.7f), 1);
						TweenToPosition(petUI.mifengmPetIconPosition, petUI.mifengmPetIcon.transform.localPosition, new Vector3(-630f, -25f, 0f), petUI.mifengmPetIcon, new Vector3(0.7f, 0.7f, 0.7f), 1);
						TweenToPosition(petUI.mifengwPetIconPosition, petUI.mifengwPetIcon.transform.localPosition, new Vector3(-420f, -25f, 0f), petUI.mifengwPetIcon, new Vector3(0.7f, 0.7f, 0.7f), 1);
						TweenToPosition(petUI.qianshuiPetIconPosition, petUI.qianshuiPetIcon.transform.localPosition, new Vector3(-210f, -25f, 0f), petUI.qianshuiPetIcon, new Vector3(0.7f, 0.7f, 0.7f), 1);
						TweenToPosition(petUI.petGiftIconPosition, petUI.petGiftIcon.transform.localPosition, new Vector3(0, 25, 0), petUI.petGiftIcon, new Vector3(1f, 1f, 1f), 1);
					}
					else {
						TweenToPosition(petUI.yellowPetIconPosition, petUI.yellowPetIcon.transform.localPosition, new Vector3(0f, -18f, 0f), petUI.yellowPetIcon, new Vector3(1f, 1f, 1f), 1);
						TweenToPosition(petUI.redPetIconPosition, petUI.redPetIcon.transform.localPosition, new Vector3(210f, -25f, 0f), petUI.redPetIcon, new Vector3(0.7f, 0.7f, 0.7f), 1);
						TweenToPosition(petUI.bluePetIconPosition, petUI.bluePetIcon.transform.localPosition, new Vector3(420f, -25f, 0f), petUI.bluePetIcon, new Vector3(0.7f, 0.7f, 0.7f), 1);
						TweenToPosition(petUI.mifengmPetIconPosition, petUI.mifengmPetIcon.transform.localPosition, new Vector3(630f, -25f, 0f), petUI.mifengmPetIcon, new Vector3(0.7f, 0.7f, 0.7f), 1);
						TweenToPosition(petUI.mifengwPetIconPosition, petUI.mifengwPetIcon.transform.localPosition, new Vector3(840f, -25f, 0f), petUI.mifengwPetIcon, new Vector3(0.7f, 0.7f, 0.7f), 1);
						TweenToPosition(petUI.qianshuiPetIconPosition, petUI.qianshuiPetIcon.transform.localPosition, new Vector3(1050f, -25f, 0f), petUI.qianshuiPetIcon, new Vector3(0.7f, 0.7f, 0.7f), 1);
					}
			        break;
			    case 6:
					TweenToPosition(petUI.yellowPetIconPosition, petUI.yellowPetIcon.transform.localPosition, new Vector3(0f, -18f, 0f), petUI.yellowPetIcon, new Vector3(1f, 1f, 1f), 1);
					TweenToPosition(petUI.redPetIconPosition, petUI.redPetIcon.transform.localPosition, new Vector3(210f, -25f, 0f), petUI.redPetIcon, new Vector3(0.7f, 0.7f, 0.7f), 1);
					TweenToPosition(petUI.bluePetIconPosition, petUI.bluePetIcon.transform.localPosition, new Vector3(420f, -25f, 0f), petUI.bluePetIcon, new Vector3(0.7f, 0.7f, 0.7f), 1);
					TweenToPosition(petUI.mifengmPetIconPosition, petUI.mifengmPetIcon.transform.localPosition, new Vector3(630f, -25f, 0f), petUI.mifengmPetIcon, new Vector3(0.7f, 0.7f, 0.7f), 1);
					TweenToPosition(petUI.mifengwPetIconPosition, petUI.mifengwPetIcon.transform.localPosition, new Vector3(840f, -25f, 0f), petUI.mifengwPetIcon, new Vector3(0.7f, 0.7f, 0.7f), 1);
					TweenToPosition(petUI.qianshuiPetIconPosition, petUI.qianshuiPetIcon.transform.localPosition, new Vector3(1050f, -25f, 0f), petUI.qianshuiPetIcon, new Vector3(0.7f, 0.7f, 0.7f), 1);
					TweenToPosition(petUI.petGiftIconPosition, petUI.petGiftIcon.transform.localPosition, new Vector3(1260f, -8f, 0f), petUI.petGiftIcon, new Vector3(0.7f, 0.7f, 0.7f), 1);
			        break;
			    default:
			        break;
			}
			// Locks selection and disables the left button's collider and the top bar until the
			// coroutine finishes, about 0.3 s, or 0.8 s when a model is swapped.
			isChangePet = true;
			petUI.leftButton.GetComponent<UIButton>().collider.enabled = false;
			UISystem.Instance.topStatusUIMgr.SetClickButton(false);
			Boot.Instance.StartCoroutine(OnClickRightSelectButtonIE());
		}
	}
	
	/// <summary>
	/// Mirror of the right-select handler: cases are keyed by the current index and target the
	/// previous slot. From slot 0 it wraps to the gift slot when the collection is incomplete, or
	/// to qianshui at slot 5 when it is complete.
	/// </summary>
	public void OnClickLeftSelectButton(GameObject go) {
		AudioManager.Instance.PlaySound(AudioManager.AudioName.se_change_player, false);
		if (!isChangePet) {
			petUI.yellowPetIconPosition.enabled = true;
			petUI.redPetIconPosition.enabled = true;
			petUI.bluePetIconPosition.enabled = true;
			petUI.mifengmPetIconPosition.enabled = true;
			petUI.mifengwPetIconPosition.enabled = true;
			petUI.qianshuiPetIconPosition.enabled = true;
			petUI.petGiftIconPosition.enabled = true;
			if (petGift != null) {
				GameObject.DestroyObject(petGift);
			}
			
			switch (index)
			{
				case 0:
					if (HaveAllPet() == false) {
						TweenToPosition(petUI.yellowPetIconPosition, petUI.yellowPetIcon.transform.localPosition, new Vector3(-1260f, -25f, 0f), petUI.yellowPetIcon, new Vector3(0.7f, 0.7f, 0.7f), 1);
			            TweenToPosition(petUI.redPetIconPosition, petUI.redPetIcon.transform.localPosition, new Vector3(-1050f, -25f, 0f), petUI.redPetIcon, new Vector3(0.7f, 0.7f, 0.7f), 1);
			            TweenToPosition(petUI.bluePetIconPosition, petUI.bluePetIcon.transform.localPosition, new Vector3(-840f, -25f, 0f), petUI.bluePetIcon, new Vector3(0.7f, 0.7f, 0.7f), 1);            
			            TweenToPosition(petUI.mifengmPetIconPosition, petUI.mifengmPetIcon.transform.localPosition, new Vector3(-630f, -25f, 0f), petUI.mifengmPetIcon, new Vector3(0.7f, 0.7f, 0.7f), 1);
			            TweenToPosition(petUI.mifengwPetIconPosition, petUI.mifengwPetIcon.transform.localPosition, new Vector3(-420f, -25f, 0f), petUI.mifengwPetIcon, new Vector3(0.7f, 0.7f, 0.7f), 1);
			            TweenToPosition(petUI.qianshuiPetIconPosition, petUI.qianshuiPetIcon.transform.localPosition, new Vector3(-210f, -25f, 0f), petUI.qianshuiPetIcon, new Vector3(0.7f, 0.7f, 0.7f), 1);
						TweenToPosition(petUI.petGiftIconPosition, petUI.petGiftIcon.transform.localPosition, new Vector3(0f, 25f, 0f), petUI.petGiftIcon, new Vector3(1f, 1f, 1f), 1);
					}
					else {
						TweenToPosition(petUI.yellowPetIconPosition, petUI.yellowPetIcon.transform.localPosition, new Vector3(-1050f, -25f, 0f), petUI.yellowPetIcon, new Vector3(0.7f, 0.7f, 0.7f), 1);
			            TweenToPosition(petUI.redPetIconPosition, petUI.redPetIcon.transform.localPosition, new Vector3(-840f, -25f, 0f), petUI.redPetIcon, new Vector3(0.7f, 0.7f, 0.7f), 1);
			            TweenToPosition(petUI.bluePetIconPosition, petUI.bluePetIcon.transform.localPosition, new Vector3(-630f, -25f, 0f), petUI.bluePetIcon, new Vector3(0.7f, 0.7f, 0.7f), 1);            
			            TweenToPosition(petUI.mifengmPetIconPosition, petUI.mifengmPetIcon.transform.localPosition, new Vector3(-420f, -25f, 0f), petUI.mifengmPetIcon, new Vector3(0.7f, 0.7f, 0.7f), 1);
			            TweenToPosition(petUI.mifengwPetIconPosition, petUI.mifengwPetIcon.transform.localPosition, new Vector3(-210f, -25f, 0f), petUI.mifengwPetIcon, new Vector3(0.7f, 0.7f, 0.7f), 1);
			            TweenToPosition(petUI.qianshuiPetIconPosition, petUI.qianshuiPetIcon.transform.localPosition, new Vector3(0f, -18f, 0f), petUI.qianshuiPetIcon, new Vector3(1f, 1f, 1f), 1);
					}
					break;
				case 1:
					if (HaveAllPet() == false) {
						TweenToPosition(petUI.yellowPetIconPosition, petUI.yellowPetIcon.transform.localPosition, new Vector3(0f, -18f, 0f), petUI.yellowPetIcon, new Vector3(1f, 1f, 1f), 1);
			            TweenToPosition(petUI.redPetIconPosition, petUI.redPetIcon.transform.localPosition, new Vector3(210f, -25f, 0f), petUI.redPetIcon, new Vector3(0.7f, 0.7f, 0.7f), 1);
			            TweenToPosition(petUI.bluePetIconPosition, petUI.bluePetIcon.transform.localPosition, new Vector3(420f, -25f, 0f), petUI.bluePetIcon, new Vector3(0.7f, 0.7f, 0.7f), 1);            
			            TweenToPosition(petUI.mifengmPetIconPosition, petUI.mifengmPetIcon.transform.localPosition, new Vector3(630f, -25f, 0f), petUI.mifengmPetIcon, new Vector3(0.7f, 0.7f, 0.7f), 1);
			            TweenToPosition(petUI.mifengwPetIconPosition, petUI.mifengwPetIcon.transform.localPosition, new Vector3(840f, -25f, 0f), petUI.mifengwPetIcon, new Vector3(0.7f, 0.7f, 0.7f), 1);
			            TweenToPosition(petUI.qianshuiPetIconPosition, petUI.qianshuiPetIcon.transform.localPosition, new Vector3(1050f, -25f, 0f), petUI.qianshuiPetIcon, new Vector3(0.7f, 0.7f, 0.7f), 1);
						TweenToPosition(petUI.petGiftIconPosition, petUI.petGiftIcon.transform.localPosition, new Vector3(1260f, -8f, 0f), petUI.petGiftIcon, new Vector3(0.7f, 0.7f, 0.7f), 1);
					}
					else {
						TweenToPosition(petUI.yellowPetIconPosition, petUI.yellowPetIcon.transform.localPosition, new Vector3(0f, -18f, 0f), petUI.yellowPetIcon, new Vector3(1f, 1f, 1f), 1);
			            TweenToPosition(petUI.redPetIconPosition, petUI.redPetIcon.transform.localPosition, new Vector3(210f, -25f, 0f), petUI.redPetIcon, new Vector3(0.7f, 0.7f, 0.7f), 1);
			            TweenToPosition(petUI.bluePetIconPosition, petUI.bluePetIcon.transform.localPosition, new Vector3(420f, -25f, 0f), petUI.bluePetIcon, new Vector3(0.7f, 0.7f, 0.7f), 1);            
			            TweenToPosition(petUI.mifengmPetIconPosition, petUI.mifengmPetIcon.transform.localPosition, new Vector3(630f, -25f, 0f), petUI.mifengmPetIcon, new Vector3(0.7f, 0.7f, 0.7f), 1);
			            TweenToPosition(petUI.mifengwPetIconPosition, petUI.mifengwPetIcon.transform.localPosition, new Vector3(840f, -25f, 0f), petUI.mifengwPetIcon, new Vector3(0.7f, 0.7f, 0.7f), 1);
			            TweenToPosition(petUI.qianshuiPetIconPosition, petUI.qianshuiPetIcon.transform.localPosition, new Vector3(1050f, -25f, 0f), petUI.qianshuiPetIcon, new Vector3(0.7f, 0.7f, 0.7f), 1);
					}
					break;
				case 2:
					if (HaveAllPet() == false) {
						TweenToPosition(petUI.yellowPetIconPosition, petUI.yellowPetIcon.transform.localPosition, new Vector3(-210f, -25f, 0f), petUI.yellowPetIcon, new Vector3(0.7f, 0.7f, 0.7f), 1);
			            TweenToPosition(petUI.redPetIconPosition, petUI.redPetIcon.transform.localPosition, new Vector3(0f, -18f, 0f), petUI.redPetIcon, new Vector3(1f, 1f, 1f), 1);
			            TweenToPosition(petUI.bluePetIconPosition, petUI.bluePetIcon.transform.localPosition, new Vector3(210f, -25f, 0f), petUI.bluePetIcon, new Vector3(0.7f, 0.7f, 0.7f), 1);            
			            TweenToPosition(petUI.mifengmPetIconPosition, petUI.mifengmPetIcon.transform.localPosition, new Vector3(420f, -25f, 0f), petUI.mifengmPetIcon, new Vector3(0.7f, 0.7f, 0.7f), 1);
			            TweenToPosition(petUI.mifengwPetIconPosition, petUI.mifengwPetIcon.transform.localPosition, new Vector3(630f, -25f, 0f), petUI.mifengwPetIcon, new Vector3(0.7f, 0.7f, 0.7f), 1);
			            TweenToPosition(petUI.qianshuiPetIconPosition, petUI.qianshuiPetIcon.transform.localPosition, new Vector3(840f, -25f, 0f), petUI.qianshuiPetIcon, new Vector3(0.7f, 0.7f, 0.7f), 1);
						TweenToPosition(petUI.petGiftIconPosition, petUI.petGiftIcon.transform.localPosition, new Vector3(1050f, -8f, 0f), petUI.petGiftIcon, new Vector3(0.7f, 0.7f, 0.7f), 1);
					}
					else {
						TweenToPosition(petUI.yellowPetIconPosition, petUI.yellowPetIcon.transform.localPosition, new Vector3(-210f, -25f, 0f), petUI.yellowPetIcon, new Vector3(0.7f, 0.7f, 0.7f), 1);
			            TweenToPosition(petUI.redPetIconPosition, petUI.redPetIcon.transform.localPosition, new Vector3(0f, -18f, 0f), petUI.redPetIcon, new Vector3(1f, 1f, 1f), 1);
			            TweenToPosition(petUI.bluePetIconPosition, petUI.bluePetIcon.transform.localPosition, new Vector3(210f, -25f, 0f), petUI.bluePetIcon, new Vector3(0.7f, 0.7f, 0.7f), 1);            
			            TweenToPosition(petUI.mifengmPetIconPosition, petUI.mifengmPetIcon.transform.localPosition, new Vector3(420f, -25f, 0f), petUI.mifengmPetIcon, new Vector3(0.7f, 0.7f, 0.7f), 1);
			            TweenToPosition(petUI.mifengwPetIconPosition, petUI.mifengwPetIcon.transform.localPosition, new Vector3(630f, -25f, 0f), petUI.mifengwPetIcon, new Vector3(0.7f, 0.7f, 0.7f), 1);
			            TweenToPosition(petUI.qianshuiPetIconPosition, petUI.qianshuiPetIcon.transform.localPosition, new Vector3(840f, -25f, 0f), petUI.qianshuiPetIcon, new Vector3(0.7f, 0.7f, 0.7f), 1);
					}
					break;
				case 3:
					if (HaveAllPet() == false) {
						TweenToPosition(petUI.yellowPetIconPosition, petUI.yellowPetIcon.transform.localPosition, new Vector3(-420f, -25f, 0f), petUI.yellowPetIcon, new Vector3(0.7f, 0.7f, 0.7f), 1);
			            TweenToPosition(petUI.redPetIconPosition, petUI.redPetIcon.transform.localPosition, new Vector3(-210f, -25f, 0f), petUI.redPetIcon, new Vector3(0.7f, 0.7f, 0.7f), 1);
			            TweenToPosition(petUI.bluePetIconPosition, petUI.bluePetIcon.transform.localPosition, new Vector3(0f, -18f, 0f), petUI.bluePetIcon, new Vector3(1f, 1f, 1f), 1);            
			            TweenToPosition(petUI.mifengmPetIconPosition, petUI.mifengmPetIcon.transform.localPosition, new Vector3(210f, -25f, 0f), petUI.mifengmPetIcon, new Vector3(0.7f, 0.7f, 0.7f), 1);
			            TweenToPosition(petUI.mifengwPetIconPosition, petUI.mifengwPetIcon.transform.localPosition, new Vector3(420f, -25f, 0f), petUI.mifengwPetIcon, new Vector3(0.7f, 0.7f, 0.7f), 1);
			            TweenToPosition(petUI.qianshuiPetIconPosition, petUI.qianshuiPetIcon.transform.localPosition, new Vector3(630f, -25f, 0f), petUI.qianshuiPetIcon, new Vector3(0.7f, 0.7f, 0.7f), 1);
						TweenToPosition(petUI.petGiftIconPosition, petUI.petGiftIcon.transform.localPosition, new Vector3(840f, -8f, 0f), petUI.petGiftIcon, new Vector3(0.7f, 0.7f, 0.7f), 1);
					}
					else {
						TweenToPosition(petUI.yellowPetIconPosition, petUI.yellowPetIcon.transform.localPosition, new Vector3(-420f, -25f, 0f), petUI.yellowPetIcon, new Vector3(0.7f, 0.7f, 0.7f), 1);
			            TweenToPosition(petUI.redPetIconPosition, petUI.redPetIcon.transform.localPosition, new Vector3(-210f, -25f, 0f), petUI.redPetIcon, new Vector3(0.7f, 0.7f, 0.7f), 1);
			            TweenToPosition(petUI.bluePetIconPosition, petUI.bluePetIcon.transform.localPosition, new Vector3(0f, -18f, 0f), petUI.bluePetIcon, new Vector3(1f, 1f, 1f), 1);            
			            TweenToPosition(petUI.mifengmPetIconPosition, petUI.mifengmPetIcon.transform.localPosition, new Vector3(210f, -25f, 0f), petUI.mifengmPetIcon, new Vector3(0.7f, 0.7f, 0.7f), 1);
			            TweenToPosition(petUI.mifengwPetIconPosition, petUI.mifengwPetIcon.transform.localPosition, new Vector3(420f, -25f, 0f), petUI.mifengwPetIcon, new Vector3(0.7f, 0.7f, 0.7f), 1);
			            TweenToPosition(petUI.qianshuiPetIconPosition, petUI.qianshuiPetIcon.transform.localPosition, new Vector3(630f, -25f, 0f), petUI.qianshuiPetIcon, new Vector3(0.7f, 0.7f, 0.7f), 1);
					}
					break;
				case 4:
					if (HaveAllPet() == false) {
						TweenToPosition(petUI.yellowPetIconPosition, petUI.yellowPetIcon.transform.localPosition, new Vector3(-630f, -25f, 0f), petUI.yellowPetIcon, new Vector3(0.7f, 0.7f, 0.7f), 1);
			            TweenToPosition(petUI.redPetIconPosition, petUI.redPetIcon.transform.localPosition, new Vector3(-420f, -25f, 0f), petUI.redPetIcon, new Vector3(0.7f, 0.7f, 0.7f), 1);
			            TweenToPosition(petUI.bluePetIconPosition, petUI.bluePetIcon.transform.localPosition, new Vector3(-210f, -25f, 0f), petUI.bluePetIcon, new Vector3(0.7f, 0.7f, 0.7f), 1);            
			            TweenToPosition(petUI.mifengmPetIconPosition, petUI.mifengmPetIcon.transform.localPosition, new Vector3(0f, -18f, 0f), petUI.mifengmPetIcon, new Vector3(1f, 1f, 1f), 1);
			            TweenToPosition(petUI.mifengwPetIconPosition, petUI.mifengwPetIcon.transform.localPosition, new Vector3(210f, -25f, 0f), petUI.mifengwPetIcon, new Vector3(0.7f, 0.7f, 0.7f), 1);
			            TweenToPosition(petUI.qianshuiPetIconPosition, petUI.qianshuiPetIcon.transform.localPosition, new Vector3(420f, -25f, 0f), petUI.qianshuiPetIcon, new Vector3(0.7f, 0.7f, 0.7f), 1);
						TweenToPosition(petUI.petGiftIconPosition, petUI.petGiftIcon.transform.localPosition, new Vector3(630f, -8f, 0f), petUI.petGiftIcon, new Vector3(0.7f, 0.7f, 0.7f), 1);
					}
					else {
						TweenToPosition(petUI.yellowPetIconPosition, petUI.yellowPetIcon.transform.localPosition, new Vector3(-630f, -25f, 0f), petUI.yellowPetIcon, new Vector3(0.7f, 0.7f, 0.7f), 1);
			            TweenToPosition(petUI.redPetIconPosition, petUI.redPetIcon.transform.localPosition, new Vector3(-420f, -25f, 0f), petUI.redPetIcon, new Vector3(0.7f, 0.7f, 0.7f), 1);
			            TweenToPosition(petUI.bluePetIconPosition, petUI.bluePetIcon.transform.localPosition, new Vector3(-210f, -25f, 0f), petUI.bluePetIcon, new Vector3(0.7f, 0.7f, 0.7f), 1);            
			            TweenToPosition(petUI.mifengmPetIconPosition, petUI.mifengmPetIcon.transform.localPosition, new Vector3(0f, -18f, 0f), petUI.mifengmPetIcon, new Vector3(1f, 1f, 1f), 1);
			            TweenToPosition(petUI.mifengwPetIconPosition, petUI.mifengwPetIcon.transform.localPosition, new Vector3(210f, -25f, 0f), petUI.mifengwPetIcon, new Vector3(0.7f, 0.7f, 0.7f), 1);
			            TweenToPosition(petUI.qianshuiPetIconPosition, petUI.qianshuiPetIcon.transform.localPosition, new Vector3(420f, -25f, 0f), petUI.qianshuiPetIcon, new Vector3(0.7f, 0.7f, 0.7f), 1);
					}
					break;
				case 5:
					if (HaveAllPet() == false) {
						TweenToPosition(petUI.yellowPetIconPosition, petUI.yellowPetIcon.transform.localPosition, new Vector3(-840f, -25f, 0f), petUI.yellowPetIcon, new Vector3(0.7f, 0.7f, 0.7f), 1);
			            TweenToPosition(petUI.redPetIconPosition, petUI.redPetIcon.transform.localPosition, new Vector3(-630f, -25f, 0f), petUI.redPetIcon, new Vector3(0.7f, 0.7f, 0.7f), 1);
			            TweenToPosition(petUI.bluePetIconPosition, petUI.bluePetIcon.transform.localPosition, new Vector3(-420f, -25f, 0f), petUI.bluePetIcon, new Vector3(0.7f, 0.7f, 0.7f), 1);            
			            TweenToPosition(petUI.mifengmPetIconPosition, petUI.mifengmPetIcon.transform.localPosition, new Vector3(-210f, -25f, 0f), petUI.mifengmPetIcon, new Vector3(0.7f, 0.7f, 0.7f), 1);
			            TweenToPosition(petUI.mifengwPetIconPosition, petUI.mifengwPetIcon.transform.localPosition, new Vector3(0f, -18f, 0f), petUI.mifengwPetIcon, new Vector3(1f, 1f, 1f), 1);
			            TweenToPosition(petUI.qianshuiPetIconPosition, petUI.qianshuiPetIcon.transform.localPosition, new Vector3(210f, -25f, 0f), petUI.qianshuiPetIcon, new Vector3(0.7f, 0.7f, 0.7f), 1);
						TweenToPosition(petUI.petGiftIconPosition, petUI.petGiftIcon.transform.localPosition, new Vector3(420f, -8f, 0f), petUI.petGiftIcon, new Vector3(0.7f, 0.7f, 0.7f), 1);
					}
					else {
						TweenToPosition(petUI.yellowPetIconPosition, petUI.yellowPetIcon.transform.localPosition, new Vector3(-840f, -25f, 0f), petUI.yellowPetIcon, new Vector3(0.7f, 0.7f, 0.7f), 1);
			            TweenToPosition(petUI.redPetIconPosition, petUI.redPetIcon.transform.localPosition, new Vector3(-630f, -25f, 0f), petUI.redPetIcon, new Vector3(0.7f, 0.7f, 0.7f), 1);
			            TweenToPosition(petUI.bluePetIconPosition, petUI.bluePetIcon.transform.localPosition, new Vector3(-420f, -25f, 0f), petUI.bluePetIcon, new Vector3(0.7f, 0.7f, 0.7f), 1);            
			            TweenToPosition(petUI.mifengmPetIconPosition, petUI.mifengmPetIcon.transform.localPosition, new Vector3(-210f, -25f, 0f), petUI.mifengmPetIcon, new Vector3(0.7f, 0.7f, 0.7f), 1);
			            TweenToPosition(petUI.mifengwPetIconPosition, petUI.mifengwPetIcon.transform.localPosition, new Vector3(0f, -18f, 0f), petUI.mifengwPetIcon, new Vector3(1f, 1f, 1f), 1);
			            TweenToPosition(petUI.qianshuiPetIconPosition, petUI.qianshuiPetIcon.transform.localPosition, new Vector3(210f, -25f, 0f), petUI.qianshuiPetIcon, new Vector3(0.7f, 0.7f, 0.7f), 1);
					}
					break;
				case 6:
					if (HaveAllPet() == false) {
						TweenToPosition(petUI.yellowPetIconPosition, petUI.yellowPetIcon.transform.localPosition, new Vector3(-1050f, -25f, 0f), petUI.yellowPetIcon, new Vector3(0.7f, 0.7f, 0.7f), 1);
			            TweenToPosition(petUI.redPetIconPosition, petUI.redPetIcon.transform.localPosition, new Vector3(-840f, -25f, 0f), petUI.redPetIcon, new Vector3(0.7f, 0.7f, 0.7f), 1);
			            TweenToPosition(petUI.bluePetIconPosition, petUI.bluePetIcon.transform.localPosition, new Vector3(-630f, -25f, 0f), petUI.bluePetIcon, new Vector3(0.7f, 0.7f, 0.7f), 1);            
			            TweenToPosition(petUI.mifengmPetIconPosition, petUI.mifengmPetIcon.transform.localPosition, new Vector3(-420f, -25f, 0f), petUI.mifengmPetIcon, new Vector3(0.7f, 0.7f, 0.7f), 1);
			            TweenToPosition(petUI.mifengwPetIconPosition, petUI.mifengwPetIcon.transform.localPosition, new Vector3(-210f, -25f, 0f), petUI.mifengwPetIcon, new Vector3(0.7f, 0.7f, 0.7f), 1);
			            TweenToPosition(petUI.qianshuiPetIconPosition, petUI.qianshuiPetIcon.transform.localPosition, new Vector3(0f, -18f, 0f), petUI.qianshuiPetIcon, new Vector3(1f, 1f, 1f), 1);
						TweenToPosition(petUI.petGiftIconPosition, petUI.petGiftIcon.transform.localPosition, new Vector3(210f, -8f, 0f), petUI.petGiftIcon, new Vector3(0.7f, 0.7f, 0.7f), 1);
					}
					else {
						TweenToPosition(petUI.yellowPetIconPosition, petUI.yellowPetIcon.transform.localPosition, new Vector3(-1050f, -25f, 0f), petUI.yellowPetIcon, new Vector3(0.7f, 0.7f, 0.7f), 1);
			            TweenToPosition(petUI.redPetIconPosition, petUI.redPetIcon.transform.localPosition, new Vector3(-840f, -25f, 0f), petUI.redPetIcon, new Vector3(0.7f, 0.7f, 0.7f), 1);
			            TweenToPosition(petUI.bluePetIconPosition, petUI.bluePetIcon.transform.localPosition, new Vector3(-630f, -25f, 0f), petUI.bluePetIcon, new Vector3(0.7f, 0.7f, 0.7f), 1);            
			            TweenToPosition(petUI.mifengmPetIconPosition, petUI.mifengmPetIcon.transform.localPosition, new Vector3(-420f, -25f, 0f), petUI.mifengmPetIcon, new Vector3(0.7f, 0.7f, 0.7f), 1);
			            TweenToPosition(petUI.mifengwPetIconPosition, petUI.mifengwPetIcon.transform.localPosition, new Vector3(-210f, -25f, 0f), petUI.mifengwPetIcon, new Vector3(0.7f, 0.7f, 0.7f), 1);
			            TweenToPosition(petUI.qianshuiPetIconPosition, petUI.qianshuiPetIcon.transform.localPosition, new Vector3(0f, -18f, 0f), petUI.qianshuiPetIcon, new Vector3(1f, 1f, 1f), 1);
					}
					break;
				default:
					break;
			}
			isChangePet = true;
			petUI.leftButton.GetComponent<UIButton>().collider.enabled = false;
			UISystem.Instance.topStatusUIMgr.SetClickButton(false);
			Boot.Instance.StartCoroutine(OnClickLeftSelectButtonIE());			
		}
	}
	
	// 召唤宠物
	public void OnClickCallButton(GameObject go) {
		// Only an owned pet is toggled; for an unowned pet or a null petTempData the click does
		// nothing beyond the sound.
		AudioManager.Instance.PlaySound(AudioManager.AudioName.se_button, false);
		// 搭载则卸下，卸下则搭载
		if (petTempData == null) {
			return;
		}

		if (PetModule.Instance.HasPet(petTempData.id)) {
			// The current sprite name is the equipped flag set by UpdataPetInfo: icon_backpet
			// unloads the pet and shows the get effects, and any other name equips the pet through
			// CheckedBuyPet.
			if (petUI.callButton.GetComponent<UISprite>().spriteName.Equals("icon_backpet")) {
				PlayerModule.Instance.UnloadPet();
				petUI.callButton.GetComponent<UISprite>().spriteName = "icon_getpet";
				petUI.callButton.GetComponent<UIButton>().normalSprite = "icon_getpet";
				petUI.effectSprite.gameObject.SetActive(true);
				petUI.effect.gameObject.SetActive(false);
				petUI.callButton.GetComponent<TweenScale>().enabled = true;
			}
			else {
				PetModule.Instance.CheckedBuyPet(petTempData.id);
				petUI.callButton.GetComponent<UISprite>().spriteName = "icon_backpet";
				petUI.callButton.GetComponent<UIButton>().normalSprite = "icon_backpet";
				petUI.effectSprite.gameObject.SetActive(false);
				petUI.effect.gameObject.SetActive(true);
				petUI.callButton.GetComponent<TweenScale>().enabled = false;
			}
			// MakePixelPerfect resizes the button to the new sprite's native size.
			petUI.callButton.GetComponent<UISprite>().MakePixelPerfect();
		}
	}
	
	public void OnClickGetButton(GameObject go) {
		AudioManager.Instance.PlaySound(AudioManager.AudioName.se_button, false);
		// EnterPetGiftType.Pet is set after the screen is shown; BuyPetSuccess reads this value
		// later and takes its normal branch, because it is not SelectLevel.
		UISystem.Instance.ShowUI("PetGiftUI");
		UISystem.Instance.petGiftUIMgr.enterType = PetGiftUIMgr.EnterPetGiftType.Pet;
	}
	
	public void GetPetGiftSuccess() {
		// A null petConfig means Init has not run; returning here avoids touching a view that does
		// not exist yet.
		if (petConfig == null) {
			return;
		}
		// Rebuilds the list from the config using the same level-1 objects, leaving out 20099 once
		// the collection is complete; the dictionary is not rebuilt.
		petDataList.Clear();
		foreach (KeyValuePair<int, Dictionary<int, PetData>> pet in petConfig.GetDic()) {
			// Contains compares with the objects' equality; since the entries are the config's own
			// objects, each pet is added only once.
			if (!petDataList.Contains(pet.Value[1])) {
				if (HaveAllPet() == true && pet.Value[1].id == 20099) {
					continue;
				}
				petDataList.Add(pet.Value[1]);
			}
			
			for (int i = 0; i < petDataList.Count; i++)
			{
				foreach (Pet item in PetModule.Instance.GetPetDataList())
				{
                    if (petDataList[i].id == item.id)
					{
						petDataList[i].level = item.level;
						break;
					}
				}
			}
		}
		
		// 连成数组
		pets = petDataList.ToArray();

		// Selects the team pet's slot again; if the selection is still on the gift slot, it moves
		// to 20001 below.
		ResetPos();
		
		if (index == PetModule.Instance.GetPetConfig().GetPetsListLength() - 1) {
            id_temp = 20001;
            UpdataPetInfo(PetModule.Instance.GetPetConfig().GetPetsIndexInUI(20001));
            index = PetModule.Instance.GetPetConfig().GetPetsIndexInUI(20001);
		} else {
			UpdataPetInfo(index);
		}
		
		// When the CharacterUpgradeUI object is present and the back button is available, nothing
		// further happens. The model swap below runs only while the PetUI object exists and that
		// button is available.
		if (GameObject.Find("UISystem/Root/CharacterUpgradeUI") && UISystem.Instance.topStatusUIMgr.IsBackButtonAvailabel()) {
			
		}
		else if (GameObject.Find("UISystem/Root/PetUI") && UISystem.Instance.topStatusUIMgr.IsBackButtonAvailabel()) {
			// Same walk-in sequence as the select coroutines, then the PetGift model is destroyed
			// because the selection has left the gift slot.
			TeamManager.Instance.ChangeTeamPet(Formation, petTempData.id);
			TeamManager.Instance.Pet.character.transform.position = GameDataManager.Instance.PetBackPos;
			
			iTween.RotateTo(TeamManager.Instance.Pet.character, new Vector3(0, 180, 0), 0.1f);
			iTween.MoveTo(TeamManager.Instance.Pet.character, GameDataManager.Instance.PetOptionPos, 1f);		
            Hashtable ht = new Hashtable();
            ht.Add("rotation", new Vector3(0, -90, 0));
            ht.Add("time", 0.2f);
            ht.Add("delay", 0.48f);
            iTween.RotateTo(TeamManager.Instance.Pet.character, ht);
			
			if (petGift != null) {
				GameObject.DestroyObject(petGift);
			}		
		}
	}
	
	#region 动画相关
	
	/// <summary>
	/// Waits for the end of a frame before and after moving the widgets to their start offsets, so
	/// the bounce-in starts from the reset positions.
	/// </summary>
	IEnumerator PetAnim() {
		yield return new WaitForEndOfFrame();
		ResetSpritesPos();
		yield return new WaitForEndOfFrame();
		OpenAnimPet(0.6f);
	}
	
	/// <summary>
	/// Start offsets: the panel is 130 higher, the bottom 130 lower and the select buttons at ±360;
	/// OpenAnimPet bounces them to 0 and to ±230.
	/// </summary>
	private void ResetSpritesPos() {
		petUI.panel.transform.localPosition = new Vector3(0, 130, 0);
		petUI.leftSelectButton.transform.localPosition = new Vector3(-360, -15, 0);
		petUI.rightSelectButton.transform.localPosition = new Vector3(360, -15, 0);
		petUI.bottom.transform.localPosition = new Vector3(0, -130, 0);
	}
	
	/// <summary>
	/// All five widgets bounce in over the same duration; Open passes 0.6 s through PetAnim.
	/// </summary>
	private void OpenAnimPet(float time) {
		CommonFuns.PlayTweenBounceInAnim(UISystem.Instance.topStatusUIMgr.GetMainObject(), time, new Vector3(0, 0, 0));
        CommonFuns.PlayTweenBounceInAnim(petUI.panel, time, new Vector3(0, 0, 0));
		CommonFuns.PlayTweenBounceInAnim(petUI.bottom, time, new Vector3(0, 0, 0));
		CommonFuns.PlayTweenBounceInAnim(petUI.leftSelectButton, time, new Vector3(-230, -15, 0));
		CommonFuns.PlayTweenBounceInAnim(petUI.rightSelectButton, time, new Vector3(230, -15, 0));
	}
	
	/// <summary>
	/// Recharge button on the top bar: the pet screen closes before the recharge shop opens.
	/// </summary>
	private void ToRechargeShopEvent() {
		AudioManager.Instance.PlaySound(AudioManager.AudioName.se_button, false);
		UISystem.Instance.CloseUI(PetUI.UIName);
		UISystem.Instance.ShowUI(RechargeShopUI.UIName);
	}
	
    #endregion

    /// <summary>
    /// Back button on the top bar. It removes the gift model and starts the return coroutine, then
    /// disables the top bar and every button collider until CloseRunIn turns them back on after
    /// 0.35 s. Last it saves the selected pet's id under CurrentPetID, so petTempData must be set.
    /// </summary>
    public void ClosePetUI()
    {
        if (petGift != null)
        {
            GameObject.DestroyObject(petGift);
        }
        AudioManager.Instance.PlaySound(AudioManager.AudioName.se_button, false);
        Boot.Instance.StartCoroutine(CloseRunIn());
        UISystem.Instance.topStatusUIMgr.SetClickButton(false);
        petUI.callButton.GetComponent<UIButton>().collider.enabled = false;
        petUI.leftSelectButton.GetComponent<UIButton>().collider.enabled = false;
        petUI.rightSelectButton.GetComponent<UIButton>().collider.enabled = false;
        petUI.leftButton.GetComponent<UIButton>().collider.enabled = false;
        petUI.rightButton.GetComponent<UIButton>().collider.enabled = false;
        petUI.getBtn.GetComponent<UIButton>().collider.enabled = false;

        PlayerPrefs.SetInt("CurrentPetID", petTempData.id);
        PlayerPrefs.Save();
    }
}
