/*
 * Runs one battle from load to result. Start calls LoadLevel first, because every later choice
 * reads levelData: partners, the main hero, enemy spawners, and finally the level's guide.
 * Listeners added in OnEnable react to messages. A kill drives slow-motion and achievement
 * counters, a quest finish leads to Complete, and a battle-complete message goes straight to
 * ShowBattleStats. Level type 4 is handled apart throughout: it gets no fighting buff, no music
 * and no spawners, its loot is buffered, and it uses the endless stats panel. GameOver and the
 * resurrection callbacks either revive the hero or end the battle as a loss.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

using Broadcast;
using LitJson;

public class BattleScene : MonoBehaviour
{
	public Quest quest;
	public Transform enemiesRoot;
	public Transform otherObjectRoot;
	
	#region Battle statistics
	
	/// <summary>
	/// Seconds of active play. Update stops adding to it while the hero is dying, ignoring updates,
	/// or in the DaoSkill or Breaking state. LoadHero passes PlayTime &lt; 2 to the camera
	/// follower's Init.
	/// </summary>
	public float PlayTime;
	/// <summary>
	/// Shot and hit totals from which HitRate is computed.
	/// </summary>
	public int _fireCounter;
	public int _hitCounter;
	public int maxCombo;
	public float lastBreakTime;
	
	/// <summary>
	/// Grows by 0.2% per combo step: with Combo.ComboCounter at 50, the scale is 1 + 0.002 * 50 =
	/// 1.1.
	/// </summary>
	public float comboDamageScale
	{
		get { return 1f + 0.002f * Combo.ComboCounter; }
	}
	
	public float HitRate
	{
		// Reports 1 when nothing has been fired, avoiding a division by zero; 30 hits from 40
		// shots gives 0.75.
		get { return _fireCounter == 0 ? 1f : (float)_hitCounter / _fireCounter; }
	}
	
	#endregion
	
	#region Hero
	
	/// <summary>
	/// The main character, set by LoadHero only for CommonHero data; Update, loot attraction,
	/// ShowPlane and resurrection all dereference it.
	/// </summary>
	public Character hero;
	/// <summary>
	/// Partners in the order LoadHero added them; Rseurrection revives each one.
	/// </summary>
	public List<Character> partner = new List<Character>();
	public LevelData levelData;
	
	public Vector2 heroMoveRangeCorrrect = new Vector2(0f, 0f);
	
	public bool isComplete;
	/// <summary>
	/// Set by KillAllenemies and reset in Start. While it is true, OnKillZombie ignores deaths, so
	/// a mass kill neither triggers slow-motion nor counts toward achievements.
	/// </summary>
	private bool KillAllenemiesFlag;
	/// <summary>
	/// Relative margin of the player's total fighting over the level's recommended value, clamped
	/// to the two limits below and forced to 0 on type 4 levels.
	/// </summary>
	public float FightingBuff;
	float FightingBuffMax = 1f;
	float FightingBuffMin = -0.1f;
	/// <summary>
	/// Reset to -1 at the end of every LoadHero call.
	/// </summary>
	public int LootWeaponID;
	#endregion
	
	#region Singleton
	
	/// <summary>
	/// Assigned in Awake and not cleared in this class, so it refers to the most recently awakened
	/// BattleScene.
	/// </summary>
	private static BattleScene _instance;
	
	public static BattleScene Instance
	{
		get { return _instance; }
	}
	
	#endregion
	/// <summary>
	/// Stage objective created in LoadLevel; the endless variant is used when the main objective is
	/// QuestObjective_EndLess.
	/// </summary>
	QuestObjective_Stage questObjective_stage;

	public Trap_PoisonGas scenePoisonGas;
	public PoisionGas_Scene scenePoisionGas_Scene;
	public Trap_LightScreen lightScreen;

	/// <summary>
	/// Caps the frame rate at 30, loads persisted running data and publishes the singleton. Because
	/// Unity runs Awake before any Start, other components can reach BattleScene.Instance from
	/// their own Start.
	/// </summary>
	void Awake()
	{
		Application.targetFrameRate = 30;
		GameRunningData.Load();
		
		_instance = this;
	}
	
	
	
	#region Start Up
	
	/// <summary>
	/// Partners load before the main hero, so when LoadHero runs for a partner, hero may still be
	/// unset and the moveRange copy is skipped.
	/// </summary>
	void Start()
	{
		isComplete = false;
		heroDieTime = 0;
		goldTemp = 0;
		gemTemp = 0;
		slbTemp = 0;
		KillAllenemiesFlag = false;
		//是否带队友 是升上的队友则有  	
	
		BattleUIController.Instance.partner2LifeBar_empty.SetActive(GameRunningData.Instance.CurrLevel > 3);
		BattleUIController.Instance.partnerLifeBar_empty.SetActive(GameRunningData.Instance.CurrLevel > 3);
		
		
		LoadLevel();
		// Cleared when the fallback hero 81 is added or when the hero from gift 12's
		// Gift1ExtraData is owned.
		bool isAddPartner2LifeBar = true;
		// On levels 4 and 5 loading stops after the first equipped partner, unless that partner
		// matches id 81 via GetOriginalIDEqual. In that case the loop keeps loading and no
		// fallback is added. With no equipped partner, the fallback goes to index 0; otherwise it
		// goes to index 1.
		if (levelData.Id == 4 || levelData.Id == 5)
		{
			bool isNoWF = true;
			int index = 0;
			foreach (BattleHeroData hero in GameRunningData.Instance.BattleAllPartners)
			{
				if (hero.EquipIndex != -1)
				{
					LoadHero(Util.GetCurrMaxID(false,hero.HeroId), hero.Weapons, index);
					index ++;
					if(index == 1){
						if(Util.GetOriginalIDEqual(hero.HeroId,81)){//队友上阵的是吴芳 则头像显示另一个队友
							isNoWF = false;
							continue;
						}else break;
					}
				}
			}
			if(isNoWF){
				isAddPartner2LifeBar = false;
				// The fallback loadout carries only hero 81's FavoriteWeaponID in slot 0, and
				// LoadHero skips the two null slots.
				BattleHeroData heroData = new BattleHeroData() { HeroId = 81, Weapons = new BattleWeapon[3] { new BattleWeapon() { WeaponId = DataManager.GetBaseHeroData(81).FavoriteWeaponID }, null, null } };
				LoadHero(heroData.HeroId, heroData.Weapons,index);
			}
		}
		else
		{
			// Other levels load every partner whose EquipIndex is not -1, numbering them 0, 1, 2
			// and so on for LoadHero's life bar choice.
			int index = 0;
			foreach (BattleHeroData hero in GameRunningData.Instance.BattleAllPartners)
			{
				if (hero.EquipIndex != -1)
				{

					LoadHero(Util.GetCurrMaxID(false, hero.HeroId), hero.Weapons, index);
					index ++;
				}
			}
		}
	    #region 使用唯峰之战
		// A saved counter (default 3) and a saved flag (default false) gate a one-off hero swap.
		int ShiYongWFZ = GameRunningData.LoadData(Pref_Key.ShiYongWFZ.ToString(), 3);
		bool isUserWFZ = GameRunningData.LoadData(Pref_Key.ShiYongWFZF.ToString(), false);
		// The swap happens only on level 10, when Util.IsHaveHero(4) is false, the flag is set and
		// the counter is positive. It spends one from the counter and clears the flag.
		if(!(Util.IsHaveHero(4)) && levelData.Id == 10 && isUserWFZ && ShiYongWFZ >0){
				GameRunningData.SaveData(Pref_Key.ShiYongWFZ.ToString(), ShiYongWFZ - 1);
				GameRunningData.SaveData(Pref_Key.ShiYongWFZF.ToString(), false);//重置为平A模式
			// The substitute is hero 4 at the battle hero's level. Its favorite weapon is taken at
			// the level of the battle hero's slot-0 weapon, and slots 1 and 2 are copied by id
			// only, because LoadHero refills ammo anyway.
			int heroID = Util.GetCurrMaxID(false,GameRunningData.Instance.BattleHero.HeroId);
			int heroLevel = Util.GetLevel(heroID);
			heroID = Util.GetWeaponHeroID(4,heroLevel);
			int level = Util.GetLevel(Util.GetCurrMaxID(true,GameRunningData.Instance.BattleHero.Weapons[0].WeaponId));
			HeroData hero = DataManager.GetBaseHeroData(heroID);
			int weaponID = Util.GetWeaponHeroID(hero.FavoriteWeaponID,level);
			BattleWeapon[] weapons = new BattleWeapon[3];
			weapons[0] = new BattleWeapon() { WeaponId = weaponID};
			for(int i=1;i<3;i++){
				BattleWeapon weapon = GameRunningData.Instance.BattleHero.Weapons[i];
				weapons[i] = weapon != null ?  new BattleWeapon() { WeaponId = weapon.WeaponId} : null;
			}
			LoadHero(heroID, weapons);
		}else{	
			// Overwrites slot 0 of the shared GameRunningData battle hero with its favorite weapon
			// before loading that same array.
			HeroData hero = DataManager.GetBaseHeroData(GameRunningData.Instance.BattleHero.HeroId);
			int WeaponID = hero.FavoriteWeaponID;
			GameRunningData.Instance.BattleHero.Weapons[0]= new BattleWeapon() { WeaponId = Util.GetCurrMaxID(true,WeaponID)};
			LoadHero(Util.GetCurrMaxID(false,GameRunningData.Instance.BattleHero.HeroId), GameRunningData.Instance.BattleHero.Weapons);
		}
		#endregion
		GiftData partnerGiftData = DataManager.GiftDatas.GetObject(12);
		if(Util.IsHaveHero(partnerGiftData.Gift1ExtraData)){
			isAddPartner2LifeBar = false;
		}
	
		
		if(!isAddPartner2LifeBar){//添加吴芳头像
			BattleUIController.Instance.partner2LifeBar_empty.SetActive(false);
			BattleUIController.Instance.partnerLifeBar_empty.SetActive(false);
			
		}
		
		
		
		
		
		// Each surviving spawner row becomes its own CharacterSpawner component on this object,
		// parented to enemiesRoot.
		if( levelData.Type != 4 ) {
			int levelID = levelData.Id;
			// Type 3 levels read rows from a mapped spawn id and skip rows with NormalOrHard 1.
			// Type 1 levels skip rows with NormalOrHard 2, and other types keep both.
			if( levelData.Type == 3 ) {
				levelID = Util.GetHardLevelSpawnID(levelData.Id);
			}
			foreach( LevelSpawnerData data in DataManager.GetLevelSpawners( levelID ).Objects ) {
				if( levelData.Type == 3 ) {
					if( data.NormalOrHard == 1 ) {
						continue;
					}
				} else { 
					if( levelData.Type == 1 && data.NormalOrHard == 2 ) {
						continue;
					} 
				}
				// A row is kept with chance equal to its Probability. Random.value lies in [0, 1],
				// so 0.3 keeps it about 30% of the time and 1 always keeps it.
				if( UnityEngine.Random.value > data.Probability ) {
					continue;
				}
				CharacterSpawner spawner = gameObject.AddComponent<CharacterSpawner>();
				spawner.parent = enemiesRoot;
				spawner.data = data;
			}
		}
		
		

		BroadcastMsg.Instance.Broadcast<int>(MSG_HUD.ON_STAGE_COMPLETE.ToString(),0);
		BroadcastMsg.Instance.Broadcast(MSG_HUD.REFRESH_GOLD_AND_GEM.ToString());
		
		StartGuide();
	}
	
	/// <summary>
	/// Each listener is paired with a release in OnDisable, so a disabled scene stops receiving
	/// kill, quest-finish and battle-complete messages.
	/// </summary>
	void OnEnable()
	{
		BroadcastMsg.Instance.AddListener<Character>(MSG_HUD.CHARACTER_DIE.ToString(), OnKillZombie);
		BroadcastMsg.Instance.AddListener(MSG_HUD.QUEST_FINISH.ToString(), OnQuestFinish);
		BroadcastMsg.Instance.AddListener(MSG_HUD.BATTLE_COMPLETE.ToString(), ShowBattleStats);
	}
	
	
	void OnDisable()
	{
		BroadcastMsg.Instance.ReleaseListener<Character>(MSG_HUD.CHARACTER_DIE.ToString(), OnKillZombie);
		BroadcastMsg.Instance.ReleaseListener(MSG_HUD.QUEST_FINISH.ToString(), OnQuestFinish);
		BroadcastMsg.Instance.ReleaseListener(MSG_HUD.BATTLE_COMPLETE.ToString(), ShowBattleStats);
	}
	
	/// <summary>
	/// Restores normal time scale and opens the zone of the first GuideData whose LevelStart equals
	/// this level, so at most one guide opens.
	/// </summary>
	void StartGuide(){
		TimeManager.SetTimeScale(1f);
		foreach (GuideData data in DataManager.GuideDatas.Objects)
		{
			if (levelData.Id == data.LevelStart)
			{
				Util.OpenGuide(data.ZoneId);
				break;
			}
		}
	}
	public int currHeroStage;
	public float moveRangeYMin;
	public float moveRangeYMax;
	/// <summary>
	/// Example of the fighting buff: total 1200 against a recommended 1000 gives (1200 - 1000) /
	/// 1000 = 0.2. A total of 800 gives -0.2, which is clamped to -0.1, and 3000 gives 2, which is
	/// clamped to 1.
	/// </summary>
	void LoadLevel()
	{
		levelData = DataManager.Levels.GetObject(GameRunningData.Instance.LevelId);
		
		moveRangeYMin = levelData.MoveRangeYMin;
		moveRangeYMax = levelData.MoveRangeYMax;
		FightingBuff = (FightingControler.GetAllFighting() - levelData.RecommendedFighting) * 1.0f / levelData.RecommendedFighting;
		FightingBuff = Mathf.Clamp(FightingBuff,FightingBuffMin,FightingBuffMax);

		if(levelData.Type == 4){
			FightingBuff = 0;
		}
		if (levelData.Type != 4)
		{
			// Music defaults to a random battle track and is replaced by the track at the street's
			// original index when that index is in range. Type 2 levels always use the endless
			// boss track.
			string path = AudioManager.BattleBgMusicFilePath[UnityEngine.Random.Range(0, AudioManager.BattleBgMusicFilePath.Length)];
			//根据关卡显示固定的背景关卡
			int streetIndex = Util.GetOriginalID(levelData.StreetId);
			if(streetIndex < AudioManager.BattleBgMusicFilePath.Length){
				path = AudioManager.BattleBgMusicFilePath[streetIndex];
			}
			if (levelData.Type == 2)
			{
				path = AudioManager.EndlessBossFilePath;
			}
			AudioManager.Instance.PlayMusic(path, 0.5f);
		}

		quest = gameObject.AddComponent<Quest>();
		// The objective class is resolved by name, so QuestObjectiveType must match a class
		// suffix: "Survive" gives QuestObjective_Survive.
		QuestObjective objectives =  gameObject.AddComponent(Type.GetType("QuestObjective_" + levelData.QuestObjectiveType)) as QuestObjective;
		objectives.Init(levelData.QuestObjectiveTarget, levelData.QuestObjectiveParam);


		// Endless mode resumes from the selected floor. currStage is the floor minus 1, and the
		// score starts at 80% of that floor's saved score in integer math (1005 gives 804).
		// KillNumber starts at 6 per floor below the selected one, and (floor - 1) / 10 slb goes
		// through GetLootGoldGemSLBTemp, so floor 25 gives 2.
		if(objectives is QuestObjective_EndLess){
			questObjective_stage = gameObject.AddComponent<QuestObjective_StageForEndless>();
			(objectives as QuestObjective_EndLess).currStage = EndlessQuestUIControler.currSelectCeng - 1;;
			int score = GameRunningData.LoadData(Pref_Key.EndlessScore.ToString()+(EndlessQuestUIControler.currSelectCeng-1),0);
			(objectives as QuestObjective_EndLess).score = score*8/10;

			BattleUIController.Instance.weaponjiaBei.KillNumber = (EndlessQuestUIControler.currSelectCeng - 1)*6;

			this.GetLootGoldGemSLBTemp(0,0,(EndlessQuestUIControler.currSelectCeng -1)/10);

		}else{
			questObjective_stage = gameObject.AddComponent<QuestObjective_Stage>();
		}


		quest.objectives = objectives;
		// Both strings are comma-separated int lists for the stage objective; the portal distance
		// is 3 only for survival objectives.
		int[] objective_stage_target = Util.GetIntArrayFromString(levelData.StageQuestObjectiveTarget, ',');
		int[] objective_stage_cam = Util.GetIntArrayFromString(levelData.CameraRangeX, ',');
		float portalDistance = (objectives is QuestObjective_Survive) ? 3f : 0f; //传送门出现的位置  与屏幕最左 距离
		questObjective_stage.Init( objective_stage_target, objective_stage_cam,portalDistance );

		quest.objectives_stage = questObjective_stage;

	}
	
	/// <summary>
	/// Borrows the hero prefab from the pool and makes it the main hero only for CommonHero data.
	/// It then rebuilds the weapons, wires the life bar and avatar UI, places the character at the
	/// level start and gives it a physics body. index picks the partner bar and offset and plays no
	/// role for the main hero.
	/// </summary>
	public void LoadHero(int HeroId, BattleWeapon[] Weapons,int index = 0)
	{
		int id = HeroId;
		
		#region Load hero
		
		HeroData heroData = DataManager.GetBaseHeroData(id);
		GameObject heroObject = PoolManager.Instance.BorrowResource(heroData.PrefabPath);
		
		Character character = heroObject.GetComponent<Character>();
		if (heroData.Type == ZombieType.CommonHero)
		{
			hero = character;
			CameraManager.Instance.CameraFollower.Init(heroObject.transform, (PlayTime < 2.0f));
		}
		
		#endregion
		
		#region Init hero
		
		character.id = id;
		character.Init(null);
		
		if (character.IsHero())
		{
			Hero heroChar = character as Hero;
			heroChar.weaponMount.DestroyAllChild();
			heroChar.weaponIndex = -1;
			
			// Weapons are packed to the front, and an id of 0 counts as empty. Input {null, 12, 0}
			// puts 12 in slot 0 with a full AmmoCapacity magazine and one ammo box, and
			// weaponIndex points at the first filled slot.
			heroChar.weapons = new BattleWeapon[3];
			int weaponIndex = 0;
			for(int i = 0; i < Weapons.Length; ++i)
			{
				BattleWeapon weapon = Weapons[i];
				if (weapon != null && weapon.WeaponId != 0)
				{
					WeaponData data = DataManager.GetBaseWeaponData(weapon.WeaponId);
					
					heroChar.weapons[weaponIndex] = new BattleWeapon() { WeaponId = weapon.WeaponId, Ammo = data.AmmoCapacity, AmmoBox = 1 };
					if (heroChar.weaponIndex < 0)
					{
						heroChar.weaponIndex = weaponIndex;
					}
					
					++weaponIndex;
				}
			}
			heroChar.InitWeapon();

			if (heroData.Type == ZombieType.CommonHero)
			{
				// The main hero mirrors its life bar to the HUD bar, and its avatar replaces
				// whatever the HUD showed before.
				heroChar.lifeBar.subsidiaryLifebar = BattleUIController.Instance.lifeBar;
				heroChar.lifeBar.subsidiaryLifebar.Init(heroChar.defenceType);
				
				Transform ava = PoolManager.Instance.BorrowResource(heroData.PrefabHeadPath).transform;
				BattleUIController.Instance.avatar.DestroyAllChild();
				BattleUIController.Instance.avatar.AttachChild(ava, true);
				//等级
				BattleUIController.Instance.level.text = "LV."+Util.GetLevel(id);
				//图头层级 比徽章层级大3
				foreach( UI2DSprite g in ava.GetComponentsInChildren<UI2DSprite>() ) {
					g.depth += 3;
				}

				// Under each skill button's Root, the child whose name equals the hero's
				// PrefabName is the one made active.
				Transform root = BattleUIController.Instance.DaZhao_RollButton.transform.FindChild("Root");
				root.SetChildActive(heroData.PrefabName);
				
				root = BattleUIController.Instance.daoButton.transform.FindChild("Root");
				root.SetChildActive(heroData.PrefabName);
					
				BroadcastMsg.Instance.Broadcast<int>(MSG_HUD.REFRESH_WEAPON_BUTTON.ToString(), 1);
				BroadcastMsg.Instance.Broadcast<int>(MSG_HUD.REFRESH_WEAPON_BUTTON.ToString(), 2);
				heroChar.PartnerPos1 = Vector3.zero;
			}
			else if (heroData.Type == ZombieType.CommonPartner)
			{
				partner.Add(heroChar);
				
				// Index 0 takes the first partner bar and the PartnerPos1 offset, and index 1 the
				// second bar and PartnerPos2. Any other index falls back to the first bar and
				// keeps the character's current offset.
				LifeBar subLifebar = BattleUIController.Instance.partnerLifeBar;
				if( index == 0){
					BattleUIController.Instance.partnerLifeBar.gameObject.SetActive(true);
					subLifebar = BattleUIController.Instance.partnerLifeBar;
					heroChar.PartnerPos1 = Util.PartnerPos1;
					BattleUIController.Instance.partnerLifeBar_empty.SetActive(false);
					
				}else if( index == 1){
					BattleUIController.Instance.partner2LifeBar.gameObject.SetActive(true);
					subLifebar = BattleUIController.Instance.partner2LifeBar;
					heroChar.PartnerPos1 = Util.PartnerPos2;
					BattleUIController.Instance.partner2LifeBar_empty.SetActive(false);
				}
				subLifebar.gameObject.SetActive(true);
				Transform LifeBarHead = subLifebar.transform.FindChild("Head");
				if(hero != null)		
					heroChar.moveRange = this.hero.moveRange;
				heroChar.lifeBar.subsidiaryLifebar = subLifebar;
				heroChar.lifeBar.subsidiaryLifebar.Init(heroChar.defenceType);
				
				Transform ava = PoolManager.Instance.BorrowResource(heroData.PrefabHeadPath).transform;
				LifeBarHead.DestroyAllChild();//如果该界面之前停留过 则上阵队友头像不会显示
				LifeBarHead.AttachChild(ava, true);

				foreach( UI2DSprite g in ava.GetComponentsInChildren<UI2DSprite>() ) {
					g.depth += 3;
				}
			}
			
			// Spawn x is the level's StartX and y is fixed at -0.5, each plus the partner offset;
			// the main hero's offset is zero.
			heroChar.transform.position = new Vector3(levelData.StartX, -0.5f, 0.0f) + heroChar.PartnerPos1;

			// The object comes from the pool and can carry damage stats from an earlier borrow, so
			// they are zeroed here.
			heroChar.m_DamageOutput = 0f;
			heroChar.m_DamageOutputTimes  =0f;
			
			heroChar.m_TakeDamage =0f;
			heroChar.m_TakeDamageTimes =0f;
			
		}
		
		#endregion
		
		#region Setup rigidbody
		
		// AddMissingComponent reuses a Rigidbody2D already on a pooled object. High mass and drag
		// make the body hard to push and quick to stop.
		Rigidbody2D body = NGUITools.AddMissingComponent<Rigidbody2D>(heroObject);
		body.mass = 100f;
		body.drag = 100f;
		body.constraints = RigidbodyConstraints2D.FreezeRotation;
		body.gravityScale = 0f;
		
		#endregion
		LootWeaponID = -1;
	}
	#endregion
	
	#region Various control
	
	public Character[] GetEnemies()
	{
		// The parameterless GetComponentsInChildren skips inactive objects, so only active
		// Characters under enemiesRoot are returned.
		return enemiesRoot.GetComponentsInChildren<Character>();
	}
	
	public void GetGoldInScreen()
	{
		Loot_Gold[] loots = enemiesRoot.GetComponentsInChildren<Loot_Gold>();
		if (loots == null)
		   return;
		   
		// Projects the hero through the camera for its layer to screen space, sets depth 1 and
		// converts back with the main camera. Every gold loot under enemiesRoot is then sent
		// toward that world point with the argument 100.
		GameObject worldCharacter = hero.gameObject;
		Camera uiCamera = NGUITools.FindCameraForLayer(worldCharacter.layer);
		Vector3 screenPos = uiCamera.WorldToScreenPoint(worldCharacter.transform.position);
		screenPos.z = 1f;
		screenPos = Camera.main.ScreenToWorldPoint(screenPos);
		
		for(int i = 0; i < loots.Length; ++i)
		{
			loots[i].GoldInScreen(screenPos, 100f);
		}
	}
	
	public void GetGemInScreen()
	{
		Loot_Gem[] loots = enemiesRoot.GetComponentsInChildren<Loot_Gem>();
		if (loots == null)
		   return;
		
		// Same projection as GetGoldInScreen, applied to gem loot.
		GameObject worldCharacter = hero.gameObject;
		Camera uiCamera = NGUITools.FindCameraForLayer(worldCharacter.layer);
		Vector3 screenPos = uiCamera.WorldToScreenPoint(worldCharacter.transform.position);
		screenPos.z = 1f;
		screenPos = Camera.main.ScreenToWorldPoint(screenPos);
		
		for(int i = 0; i < loots.Length; ++i)
		{
			loots[i].GemInScreen(screenPos, 100f);
		}
	}
	
	#endregion

	/**
	 * 全部掉落的金币
	 * */
	int goldTemp;
	/// <summary>
	/// Together with goldTemp, these buffer loot on type 4 levels until GetLootGoldGemSLB pays it
	/// out; Start zeroes all three.
	/// </summary>
	int gemTemp;
	int slbTemp;
	
	#region Called when a zombie is dead
	
	/// <summary>
	/// Every fifth kill inside the 0.2 s window that Update keeps, or any kill of type 4 or 8,
	/// triggers the slow-motion zoom and restarts the count. Kills after completion, during
	/// KillAllenemies or while the hero is dying are ignored entirely.
	/// </summary>
	void OnKillZombie(Character param)
	{
		if (isComplete || KillAllenemiesFlag || hero.Dying)
			return;
		_slowEffectCounter++;
		if (_slowEffectCounter >= 5)
		{
			_slowEffectTimer = 0;
			_slowEffectCounter = 0;
			
			CameraManager.Instance.SlowAndZoomIn(0.2f, param.transform.position, 1.5f, 2f, 0f, false);
		}
		else
		if (param.type == 4 || param.type == 8)
		{
			_slowEffectTimer = 0;
			_slowEffectCounter = 0;
			
			CameraManager.Instance.SlowAndZoomIn(0.2f, param.transform.position, 1.5f, 2f, 0f, false);
		}

		// Only zombies count toward the kill achievement, and type 4 zombies also count as a boss.
		if( param.IsZombie() ) {
			GameRunningData.Instance.AchievementKill++;
			if( param.type == 4 ) {
				GameRunningData.Instance.AchievementBoss ++;
			}
		}
	}
	
	#endregion

	float _slowEffectTimer;
	int _slowEffectCounter;

	void Update()
	{
		// The slow-effect window resets every 0.2 s even when the early returns below skip play
		// time.
		_slowEffectTimer += Time.deltaTime;
		if (_slowEffectTimer > 0.2f)
		{
			_slowEffectTimer = 0;
			_slowEffectCounter = 0;
		}
		Hero hero = this.hero as Hero;
		if(hero.ignoreUpdate) return;
		if(hero.Dying)return;
		if(hero.heroState == HeroState.DaoSkill)return;
		if(hero.heroState == HeroState.Breaking)return;

		float oldPlayTime = PlayTime;
		PlayTime += Time.deltaTime;		
		// A tick is broadcast each time the whole-second part grows; going from 2.95 to 3.02 fires
		// once.
		if ((int)oldPlayTime < (int)PlayTime)
		{
			BroadcastMsg.Instance.Broadcast(MSG_HUD.BATTLE_PLAY_TIME_TICK.ToString());
		}
	}
	
	#region Complete

	/// <summary>
	/// Stops coroutines and marks the battle complete, which makes OnKillZombie ignore later
	/// deaths. A pending Invoke from Complete is not a coroutine, so this does not stop it.
	/// </summary>
	void Clear()
	{
		StopAllCoroutines();
		isComplete = true;
	}

	/// <summary>
	/// Gold objectives complete at once. Boss objectives first kill the remaining zombies. Any
	/// non-escape objective then calls Complete with a 3-second stats delay, while escape
	/// objectives only play the win sound here.
	/// </summary>
	public void OnQuestFinish()
	{
		AudioManager.PlaySound(GetHero().heroData.BattleWinSound, 0.1f, 1.0f);
		if (quest.objectives is QuestObjective_Gold)
		{
			Complete(true,3);
			return;
		}
		if (quest.objectives is QuestObjective_Boss)
		{
			KillAllenemies(true);
		}
		if (!(quest.objectives is QuestObjective_Escape))
		{
			Complete(true,3);
		}
	}
	
	public void GetLootGoldGemSLBTemp(int gold,int gem,int slb){
		// Type 4 levels buffer the amounts for GetLootGoldGemSLB, and other levels credit them
		// through Util.GetItem immediately.
		if (this.levelData.Type == 4) {
			goldTemp += gold;
			gemTemp += gem;
			slbTemp += slb;
		} else {
			Util.GetItem(Item_Type.Gold, 0, gold);
			Util.GetItem(Item_Type.Gem, 0, gem);
			Util.GetItem(Item_Type.EndlessGold, 0, slb);
		}
	}
	
	public void GetLootGoldGemSLB(){
		Util.GetItem(Item_Type.Gold, 0, goldTemp);
		Util.GetItem(Item_Type.Gem, 0, gemTemp);
		Util.GetItem(Item_Type.EndlessGold, 0, slbTemp);
	}

	public void ShowPlane(float posx = 0, bool isYZero = false)
	{
		// The object name is the text after the last slash, so a/b/Plane gives Plane. If a child
		// with that name already exists the method returns, so only one plane shows at a time.
		string path = PoolManager.CompleteAircraftFilePath;
		path = path.Replace ("\\","/");
		int index = path.LastIndexOf ("/");
		int length = path.Length - index-1;
		string newResName = path.Substring (index+1, length);
		Transform plane = otherObjectRoot.FindChild (newResName);
		if (plane != null)
			return;
		if (posx == 0) {
			posx = hero.transform.position.x;
		}
		// The plane goes toward whichever edge of the hero's move range is farther: the top edge,
		// or 0.8 above the bottom edge.
		float y = 0;
		if (!isYZero) {
			float maxY = hero.moveRange.yMax - hero.transform.position.y;
			float minY = hero.transform.position.y - hero.moveRange.yMin;
			y = maxY > minY ? hero.moveRange.yMax : hero.moveRange.yMin + 0.8f;
		}
		plane = PoolManager.Instance.BorrowResource(path).transform;
		plane.name = newResName;
		otherObjectRoot.AttachChild (plane, false);
		plane.transform.SetX (posx);
		plane.transform.SetY (y);
	}
	
	

	public int heroDieTime;
	public void Back()
	{
		Clear();
		// Level id 0 returns to the main menu and any other id reloads the level scene, both
		// through the loading panel.
		if (GameRunningData.Instance.LevelId == 0)
		{
			(HudManager.Instance.OpenHud(HudType.PanelLoading).BaseWin as Loading).ApplicationLoadLevel(SceneName.MainMenu);
		}
		else
		{
			(HudManager.Instance.OpenHud(HudType.PanelLoading).BaseWin as Loading).ApplicationLoadLevel(SceneName.Level);
		}
	}
	
	public void Complete(bool win, float delayTime = 0.0f)
	{
		// On a win, survive, escape and gold objectives get no win light. Others borrow one under
		// the UI camera's parent, and its PlayOnceAnimation returns it to the pool. On-screen gold
		// and gem then fly to the hero.
		if (win)
		{
			if (levelData.QuestObjectiveType.Equals("Survive"))
			{
				
			}
			else
			if (levelData.QuestObjectiveType.Equals("Escape"))
			{
				
			}
			else
			if (levelData.QuestObjectiveType.Equals("Gold"))
			{
				
			}
			else
			{
				GameObject light = PoolManager.Instance.BorrowResource(PoolManager.WinLightFilePath);
				light.GetComponentInChildren<PlayOnceAnimation>().pool = PoolManager.Instance._resourcePool[PoolManager.WinLightFilePath];
				light.GetComponentInChildren<PlayOnceAnimation>().returnObj = light;
				light.transform.parent = BattleUIController.Instance.uiCamera.transform.parent;
				light.transform.localScale = Vector3.one;
			}
			
			GetGoldInScreen();
			GetGemInScreen();
		}
		
		// Level id -1 stores CurrLevel -1 and LevelId 0, saves, and reloads the battle scene
		// instead of showing stats.
		if (levelData.Id == -1)
		{
			GameRunningData.Instance.CurrLevel = levelData.Id;
			GameRunningData.Instance.LevelId = GameRunningData.Instance.CurrLevel + 1;
			GameRunningData.Save();
			
			(HudManager.Instance.OpenHud(HudType.PanelLoading).BaseWin as Loading).ApplicationLoadLevel(SceneName.Battle);
		}
		else
		if (win)
		{
			bool needShowCompleteGuide = false;
			
			foreach (GuideData data in DataManager.GuideDatas.Objects)
			{
				if (levelData.Id == data.LevelEnd)
				{
					needShowCompleteGuide = Util.OpenGuide(data.ZoneId);
					break;
				}
			}
			
			// Stats appear after delayTime only when no LevelEnd guide opened; a loss shows them
			// at once.
			if( ! needShowCompleteGuide ) {
				Invoke("ShowBattleStats", delayTime);
			}
		}
		else
		{
			ShowBattleStats();
		}
	}
	
	/// <summary>
	/// Reached through Invoke by name from Complete and through the BATTLE_COMPLETE message. Clear
	/// runs first, so late kills no longer count.
	/// </summary>
	private void ShowBattleStats()
	{
		Clear();

		if (this.levelData.Type == 4) {
			(HudManager.Instance.OpenHud(HudType.PanelBattleStatsEndless).BaseWin as GloryUIControler).Show ();
		} else { 
			(HudManager.Instance.OpenHud(HudType.PanelBattleStats).BaseWin as BattleStatsPanelController).Show();
		}
	}
	
	#endregion

	#region GameOver
	public void GameOver()
	{
		// Counts a death. A failed objective ends the battle at once; otherwise the resurrection
		// gift is offered, and its second callback ends the battle as a loss.
		heroDieTime++;
		
		if (quest.objectives.isFailed)
		{
			// fail
			CallbackBuyRseurrectionFailed(null);
		}
		else
		{
				GiftControler.Instance.ShowFuHuoGift(null, ()=>{
					CallbackBuyRseurrectionFailed(null);
					return;
				});
		}
	}
	
	public void CallbackBuyRseurrectionFailed(BuyData _item)
	{
		// Hides the hero and completes as a loss, which shows stats immediately.
		hero.gameObject.SetActive(false);
		Complete(false);
	}
	
	public void CallbackBuyRseurrectionSuccess(BuyData _item)
	{
		// Spawns the resurrection fighter under enemiesRoot with the pool it returns to. Bomb
		// damage is FighterBombDamage, scaled by the endless stage's DamageScale on type 4 levels.
		Transform t = PoolManager.Instance.BorrowResource(PoolManager.ResurrectionFighterFilePath).transform;
		enemiesRoot.AttachChild(t, false);
		t.GetComponent<ResurrectionFighter>().Init(PoolManager.Instance._resourcePool[PoolManager.ResurrectionFighterFilePath]);
		
		float damage = levelData.FighterBombDamage;
		if (levelData.Type == 4) { 
			QuestObjective_StageForEndless questStage = this.quest.objectives_stage as QuestObjective_StageForEndless;
			damage *=  questStage.levelData.DamageScale;
		}
		t.GetComponent<ResurrectionFighter>().Show(8, 0.6f, 0.2f, damage);
	}
	
	public void Rseurrection()
	{
		(this.hero as Hero).Resurrection();

		// A partner more than 4 units from the hero in x is moved to the hero's x minus 1: hero at
		// 10 and partner at 3 moves the partner to 9.
		foreach(Character character in partner)
		{
			Vector3 point = character.transform.position;
			if (Mathf.Abs(this.hero.transform.position.x - point.x) > 4.0f)
			{
				point.x = this.hero.transform.position.x - 1.0f;
				character.transform.position = point;
			}
			
			((Hero)character).Resurrection();
		}
		
		CameraManager.Instance.SlowAndZoomIn(0.9f, this.hero.transform.position, 1.3f, 0.6f);
		// Live zombies within 4 units in x and 3 in y of the revived hero are knocked back.
		Character[] enemies = GetEnemies();
		foreach(Character enemy in enemies)
		{
			if (enemy.Dying) 
				continue;
			if (!(enemy is Zombie))	continue;
				Vector3 delta = enemy.transform.position - this.hero.transform.position;
			if (enemy is Zombie && Mathf.Abs(delta.x) <= 4f && Mathf.Abs(delta.y) <= 3f)
			{
				enemy.Knockback(2.0f);
				
			}
		}
	}
	#endregion
	
	/**
	 * 杀死所有怪兽
	 */
	public void KillAllenemies(bool onlyZombie)
	{
		// The flag is raised before any Die call, so OnKillZombie ignores the deaths caused here.
		// With onlyZombie false, every live Character under enemiesRoot dies.
		KillAllenemiesFlag = true;
		Character[] enemies = GetEnemies();
		foreach(Character enemy in enemies)
		{
			if (enemy.Dying) 
				continue;
			if (onlyZombie && !(enemy is Zombie))
				continue;
			enemy.Die();
		}
	}
	
	/// <summary>
	/// Returns null when the main character is not a Hero.
	/// </summary>
	public Hero GetHero()
	{
		return this.hero as Hero;
	}
	
	public List<Zombie> currBreakZombie = new List<Zombie>(); 
}
