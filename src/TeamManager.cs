using UnityEngine;

public class TeamManager : MonoBehaviour {
	private static TeamManager _instance = null;
	
	/// <summary>
	/// 单例，获取实例
	/// </summary>
	public static TeamManager Instance {
		get {
			if(_instance == null) {
				_instance = new GameObject(typeof(TeamManager).ToString(), typeof(TeamManager)).GetComponent<TeamManager>();
				_instance.transform.parent = GameObject.Find("Boot").transform;
				DontDestroyOnLoad(_instance);
			}
			return _instance;
		}
	}
	private bool LoadDone;
	private PetData pet;
	private CharacterData character;
	private GameObject characterInGame;
	private MecanimControl charMcInGame;
	public static int CurrentLevel;
	public static int CurrentSceneLevel;
	
	/// <summary>
	/// 初始化方法
	/// </summary>
	public void Init() {
		
		
	}
	
	/// <summary>
	/// Checks the team.
	/// </summary>
	public void CheckTeam() {
		if(!LoadDone) {
			LoadTeam();
		} else {
			ResetTeam();
		}
	}
		
	/// <summary>
	/// Load the team.
	/// </summary>
	private void LoadTeam() {
		//create character
		//获取当前主角数据
		character = CharacterModule.Instance.GetCurrentCharacterData();
		character.character = CommonFuns.InstantiateObject(Resources.Load("Characters/" + character.logicName + "_face") as GameObject, transform);
		character.character.name = character.logicName;
		character.character.transform.localPosition = GameDataManager.Instance.CharacterIdlePos;
		character.character.transform.localEulerAngles = new Vector3(0, -90, 0);
		characterInGame = character.character;
		
		//create pet
		pet = PetModule.Instance.GetCurrentPetData();
		if (pet == null) {
			pet = PetModule.Instance.GetPetData(20001, 1);
		}
		pet.character = CommonFuns.InstantiateObject(Resources.Load("Pet/" + pet.logicName) as GameObject, transform);
		pet.character.name = pet.logicName;
		
		pet.character.transform.localPosition = GameDataManager.Instance.PetIdlePos;
		pet.character.transform.localEulerAngles = new Vector3(0, -90, 0);
		
		if (!PlayerModule.Instance.EquipPet(pet.id)) {
			pet.character.SetActive(false);
		}
		//设置读取完毕标识
		LoadDone = true;
	}
	
	/// <summary>
	/// Sets the pet.
	/// </summary>
	/// <param name="pet">Pet.</param>
	public void SetPet(PetData pet) {
		this.pet = pet;
	}
	
	/// <summary>
	/// 改变队伍角色
	/// </summary>
	/// <param name="transform">Transform.</param>
	/// <param name="charId">Char identifier.</param>
	public void ChangeTeamCharacter(Transform transform, int charId) {
		Destroy(characterInGame);
		Destroy(character.character);
		//获取角色
		character = CharacterModule.Instance.GetCharacterDataByLevel(charId, 1);
		character.character = CommonFuns.InstantiateObject(Resources.Load("Characters/" + character.logicName + "_face") as GameObject, transform).gameObject;
		character.character.name = character.logicName;
		character.character.transform.localScale = new Vector3(10, 10, 10);
		character.character.transform.localPosition = GameDataManager.Instance.CharacterIdlePos;
		character.character.transform.localEulerAngles = new Vector3(0, -90, 0);
		character.character.SetActive(true);
		characterInGame = character.character;
	}
	
	/// <summary>
	/// 改变队伍宠物
	/// </summary>
	/// <param name="transform">Transform.</param>
	/// <param name="petId">Pet identifier.</param>
	public void ChangeTeamPet(Transform transform, int petId) {
		Destroy(pet.character);
		//获取宠物数据
		pet = PetModule.Instance.petConfig.GetPetDataByLevel(petId, 1);
		pet.character = CommonFuns.InstantiateObject(Resources.Load("Pet/" + pet.logicName) as GameObject, transform);
		pet.character.name = pet.logicName;
	}
	
	/// <summary>
	/// 重置队伍角色
	/// </summary>
	public void ResetTeamCharacter() {
		Destroy(characterInGame);
		Destroy(character.character);
		character.character = CommonFuns.InstantiateObject(Resources.Load("Characters/" + character.logicName) as GameObject, transform);
		iTween.Stop(character.character);
		character.character.transform.localPosition = GameDataManager.Instance.CharacterIdlePos;
		character.character.transform.localEulerAngles = new Vector3(0, -90, 0);
		characterInGame = character.character;
	}
	
	/// <summary>
	/// 重置队伍初始化
	/// </summary>
	private void ResetTeam() {
		ChangeTeamCharacter(transform, character.id);
		characterInGame.transform.parent = transform;
		character.character.transform.localScale = new Vector3(10, 10, 10);
		character.character.transform.localPosition = GameDataManager.Instance.CharacterIdlePos;
		character.character.transform.localEulerAngles = new Vector3(0, -90, 0);
		if(pet != null) {
			if (pet.character == null) {
				pet.character = CommonFuns.InstantiateObject(Resources.Load("Pet/" + pet.logicName) as GameObject, transform);
				pet.character.name = pet.logicName;
			}
			pet.character.transform.localScale = new Vector3(10, 10, 10);
			pet.character.transform.localPosition = GameDataManager.Instance.PetIdlePos;
			pet.character.transform.localEulerAngles = new Vector3(0, -90, 0);
			pet.character.GetComponent<Animator>().SetInteger("pet_state", 2);
		}
	}
	
	/// <summary>
	/// Creates the game character.
	/// </summary>
	/// <returns>The game character.</returns>
	/// <param name="parent">Parent.</param>
	public GameObject CreateGameCharacter(Transform parent) {
		if (character.character != characterInGame) {
			DestroyImmediate (character.character);
		}
		
		DestroyImmediate(character.character);
		
		DestroyImmediate(characterInGame);
		
		
		characterInGame = CommonFuns.InstantiateObject(Resources.Load("Characters/" + character.logicName) as GameObject, transform).gameObject;
		character.character = characterInGame;
		character.character.name = character.logicName;
		character.character.transform.localScale = new Vector3(10, 10, 10);
		character.character.SetActive(true);
		CommonFuns.ResetObjectParent(character.character.transform, parent);
		charMcInGame = characterInGame.GetComponent<MecanimControl>();
		return character.character;
	}
	
	/// <summary>
	/// Creates the came pet.生成跟随宠物
	/// </summary>
	/// <returns>The came pet.</returns>
	public PetData CreateCamePet() {
		PetData data = PetModule.Instance.GetCurrentPetData();
		if(data == null) {
			DestroyImmediate(pet.character);
			return null;
		}
		return pet;
	}
	
	/// <summary>
	/// Readies to start.
	/// </summary>
	public void ReadyToStart() {
		character.character.transform.Find("Surface").gameObject.renderer.enabled = true;		
		if (CheckCharacter((int)CharacterType.WuShuang)) {
			string str = "Bip001/Bip001 Pelvis/Bip001 Spine/Bip001 Spine1/Bip001 Neck/Bip001 R Clavicle/Bip001 R UpperArm/Bip001 R Forearm/Bip001 R Hand/Bip001 R Finger1/telescope";
			character.character.transform.Find(str).gameObject.SetActive(false);
		}
	}
	
	/// <summary>
	/// Checks the character.检查角色形象
	/// </summary>
	/// <returns><c>true</c>, if character was checked, <c>false</c> otherwise.</returns>
	/// <param name="charid">Charid.</param>
	public bool CheckCharacter(int charid) {
		return character.id == charid;
	}
	
	/// <summary>
	/// Plaies the character tag sound.
	/// </summary>
	/// <param name="loop">If set to <c>true</c> loop.</param>
	/// <param name="waitTime">Wait time.</param>
	public void PlayCharacterTagSound(bool loop = false, float waitTime = 0) {
		CharacterModule.Instance.PlayTagSound(character.id, loop, waitTime);
	}
	
	/// <summary>
	/// Gets the character mec ctrl.
	/// </summary>
	/// <returns>The character mec ctrl.</returns>
	public MecanimControl GetCharacterMecCtrl() {
		return character.character.transform.GetComponent(typeof(MecanimControl)) as MecanimControl;
	}
	
	/// <summary>
	/// Checks the pet.
	/// </summary>
	/// <returns><c>true</c>, if pet was checked, <c>false</c> otherwise.</returns>
	/// <param name="type">Type.</param>
	public bool CheckPet(PetID type) {
		return pet.id == (int)type;
	}
	
	/// <summary>
	/// Gets the pet add skill.获取装备宠物的加成
	/// </summary>
	/// <returns>The pet add skill.</returns>
	public PetAddSkillData GetPetAddSkill() {
		return PetModule.Instance.GetPetAddSkillDataByIdAndLevel(pet.id, pet.level);
	}
	
	/// <summary>
	/// Resets the character scale.
	/// </summary>
	public void ResetCharacterScale() {
		character.character.transform.localScale = new Vector3(10, 10, 10);
	}
	
	/// <summary>
	/// 宠物属性
	/// </summary>
	/// <value>The pet.</value>
	public PetData Pet {
		get {return pet;}
	}
	
	/// <summary>
	/// 角色属性
	/// </summary>
	/// <value>The character.</value>
	public CharacterData Character {
		get {return character;}
	}
}
