/*
 * Tracks achievement progress, saved in a local Achievement.xml, and drives completion. Init must
 * run first: it builds AchievementConfig, loads saved entries or seeds one per config id, then
 * starts a coroutine that credits items already owned. Each Achievement object lives in both
 * achievementDataDict and achievementDataList, so a change made through either is seen by both.
 * IncrementAchievementCount adds progress to NoAccess entries of a type, saves the count and calls
 * checkCompletion, which marks AccessButNoGet at the configured descCount and posts a message.
 * AchievementGet later marks the entry Get and clears its message box, and GetAchievementForUI
 * orders entries for display.
 */
using UnityEngine;
using System.Xml;
using System.Collections;
using System.Collections.Generic;
using System.IO;

public  class AchievementModlue {
	
		/// <summary>
		/// Scratch record for one saved entry, filled from the save file or from defaults before
		/// AddToList turns it into an Achievement.
		/// </summary>
		public struct AchievementXmlData{
			public int 	id;

			public int 	count;

			public AchievementState state;
		}
		/// <summary>
		/// Shared scratch value; its fields are overwritten before each AddToList call.
		/// </summary>
		private AchievementModlue.AchievementXmlData tmpXmlData;

		private Dictionary<int,Achievement> achievementDataDict = new Dictionary<int, Achievement>();

	
		private List<Achievement> achievementDataList = new List<Achievement>();

		/// <summary>
		/// Set by LoadFromLocalFile; every later save call writes to this path.
		/// </summary>
		private string filePath;


		private AchievementConfig achievementConfig;

		private MessageModule messageModule;

		/// <summary>
		/// Reused result list for GetAchievementForUI; a caller holding it sees it cleared and
		/// rebuilt on the next call.
		/// </summary>
		private List<Achievement> achievementListForUI = new List<Achievement>();

		/// <summary>
		/// UI candidate per type: the lowest-id NoAccess achievement of that type, kept across
		/// GetAchievementForUI calls.
		/// </summary>
		private Dictionary<AchievementType,Achievement> tempDic = new Dictionary<AchievementType, Achievement>(); 

		/// <summary>
		/// Created on the first GetInstance call and reused afterwards.
		/// </summary>
		private static AchievementModlue instance = null;

		/// <summary>
		/// 获得该单例对象
		/// </summary>
		/// <returns></returns>
		public static  AchievementModlue GetInstance()
		{
				if (instance == null)
				{
						instance = new AchievementModlue();
				}
			
				return instance;
		}

		/// <summary>
		/// Order matters: the config must exist before LoadFromLocalFile, which consults it through
		/// AddItem and AddToList. The coroutine started on Boot first yields to the end of a frame,
		/// so its checks run after Init returns.
		/// </summary>
		public void Init(){
				achievementConfig = new AchievementConfig();
				LoadFromLocalFile();
				Boot.Instance.StartCoroutine(Wait());

				messageModule = MessageModule.GetInstance();
				messageModule.Init();
		}


		IEnumerator Wait()
		{
			

			yield return new WaitForEndOfFrame();

			// Polls at each frame end until ActiveItemModule reports at least one item, so the
			// owned-item list is populated before it is read.
			while(ActiveItemModule.Instance.GetItemCount() <= 0){
				yield return new WaitForEndOfFrame();
			}


			// For each owned active item, the matching item achievement gets one point, but only
			// while the entry with the id checked below still has count zero; those ids must be
			// tracked or the dictionary indexer throws.
			foreach(KeyValuePair<ActiveItemType,ActiveItemData> temp in ActiveItemModule.Instance.GetItemList())
			{
					switch(temp.Value.type){		
							case ActiveItemType.Aircraft:
									if(achievementDataDict[40006].count == 0)
											IncrementAchievementCount(AchievementType.item_feixingqi,1);
									break;
							case ActiveItemType.Magnet:
									if(achievementDataDict[40003].count == 0)
											IncrementAchievementCount(AchievementType.item_xitieshi,1);
									break;
							case ActiveItemType.ProtectiveCap:
									if(achievementDataDict[40004].count == 0)
											IncrementAchievementCount(AchievementType.item_anquanmao,1);
									break;
							case ActiveItemType.Spinach:
									if(achievementDataDict[40005].count == 0)
											IncrementAchievementCount(AchievementType.item_bocai,1);
									break;
					}
			}
			// For each player_seaman entry, if achievement 10001 still has count zero, one point
			// goes to both player_seaman and player_characters.
			foreach(Achievement data in achievementDataList){
					switch(data.type){
						case AchievementType.player_seaman:
									if(achievementDataDict[10001].count == 0){
										IncrementAchievementCount(AchievementType.player_seaman,1);
										IncrementAchievementCount(AchievementType.player_characters,1);
								}

									break;
							default:
									break;
					}
			}
		
		}




		void LoadFromLocalFile(){
				filePath = XmlUtility.GetLocalPath("Achievement.xml");
					
				// First run: there is no save file yet, so one NoAccess entry with count 0 is
				// created and written for every config id.
				if(!System.IO.File.Exists(filePath)){

						List<AchievementData> achievementDataList = achievementConfig.GetAchievementDataList();
					
						foreach(AchievementData data in achievementDataList){
							AddItem(data.id);
						}

					
				} else {
						
						// Each saved element carries Uid, AchievementState and Count attributes,
						// each decrypted with BaseTable.DecryptDES before parsing; int.Parse
						// throws if the decrypted text is not a number.
						XmlNodeList xmlList = XmlUtility.GetItemFromXml(filePath);
						foreach (XmlElement xmlTemp in xmlList)
						{
							tmpXmlData.id 			= int.Parse(BaseTable.DecryptDES(xmlTemp.GetAttribute("Uid"),"KEY_HERE"));

							// The decrypted state text is expected to be NoAccess, AccessButNoGet
							// or Get.
							if(BaseTable.DecryptDES(xmlTemp.GetAttribute("AchievementState"),"KEY_HERE").Equals("NoAccess")){
									tmpXmlData.state 		= AchievementState.NoAccess;
							}
							else if(BaseTable.DecryptDES(xmlTemp.GetAttribute("AchievementState"),"KEY_HERE").Equals("AccessButNoGet")){
									tmpXmlData.state 		= AchievementState.AccessButNoGet;
							}
							else if(BaseTable.DecryptDES(xmlTemp.GetAttribute("AchievementState"),"KEY_HERE").Equals("Get")){
									tmpXmlData.state 		= AchievementState.Get;
							}

							tmpXmlData.count 		= int.Parse(BaseTable.DecryptDES(xmlTemp.GetAttribute("Count"),"KEY_HERE"));

				
							AddToList(tmpXmlData);
						}

						// Ids in the config that are missing from the save then get fresh entries;
						// AddItem skips ids already loaded.
						foreach(AchievementData data in achievementConfig.GetAchievementDataList()){
							AddItem(data.id);
						}
				}
		}



		/// <summary>
		/// Skips ids already tracked or unknown to the config; otherwise it registers a zero-count
		/// NoAccess entry in memory and appends it to the save file.
		/// </summary>
		private void AddItem(int achievementId)
		{
				if (achievementDataDict.ContainsKey(achievementId))
				{
						return;
				}

				if(!achievementConfig.Contain(achievementId))
				{
						return;
				}

				tmpXmlData.id = achievementId;
				tmpXmlData.count = 0;
				tmpXmlData.state = AchievementState.NoAccess;

			
				AddToList(tmpXmlData);

				XmlUtility.AddItemToXml(filePath, CreateTable(tmpXmlData));
		}

		
		/// <summary>
		/// Builds the attribute map that XmlUtility writes for a new entry: Uid, Count and
		/// AchievementState.
		/// </summary>
		private Hashtable CreateTable(AchievementModlue.AchievementXmlData xmlData)
		{
				Hashtable hd = new Hashtable();
				hd.Add ("Uid", xmlData.id);
				hd.Add ("Count", xmlData.count);
				hd.Add ("AchievementState", xmlData.state);
			
				return hd;
		}
		

		/// <summary>
		/// Builds the Achievement from the config record for its type, then takes id, count and
		/// state from the saved values.
		/// </summary>
		private void AddToList(AchievementModlue.AchievementXmlData xmlData)
		{
				AchievementData achievementData = achievementConfig.GetAchievementDataById(xmlData.id);
			
				Achievement achievement = Achievement.CreateFromData (achievementData);

				achievement.id 		= 			xmlData.id;

				achievement.count 	=			xmlData.count;

				achievement.state 	=			xmlData.state;

				// The same object goes into both collections; Dictionary.Add throws
				// ArgumentException if the id is already present.
				achievementDataDict.Add(achievement.id, achievement);

				achievementDataList.Add(achievement);

		}
		

		/// <summary>
		/// Adds iVal to every NoAccess achievement of this type, saves each new Count under its id
		/// and checks completion. For example, with iVal 2, two NoAccess game_score entries at 3
		/// and 0 become 5 and 2. Entries in AccessButNoGet or Get no longer change.
		/// </summary>
		public void IncrementAchievementCount(AchievementType type,int iVal){
				foreach(Achievement data in achievementDataList){
						if(data.type == type && data.state == AchievementState.NoAccess){	

								data.count += iVal;

								achievementDataDict[data.id].count = data.count;
							

								Hashtable hd = new Hashtable();
								hd.Add("Count",data.count);
								// Convert.ToUInt64 throws OverflowException for a negative id, so
								// ids must be non-negative.
								XmlUtility.UpdateAttrToItem(filePath,System.Convert.ToUInt64(data.id),hd);

								checkCompletion(type,data);
						}
				}

		}



		/// <summary>
		/// Maps an active item type to its item achievement and adds one point; other item types
		/// are ignored.
		/// </summary>
		public void UpdatePropAchievement(ActiveItemType type){
				switch(type){		
						case ActiveItemType.Magnet:
								IncrementAchievementCount(AchievementType.item_xitieshi,1);
								break;
						case ActiveItemType.Aircraft:
								IncrementAchievementCount(AchievementType.item_feixingqi,1);
								break;
						case ActiveItemType.ProtectiveCap:
								IncrementAchievementCount(AchievementType.item_anquanmao,1);
								break;
						case ActiveItemType.Spinach:
								IncrementAchievementCount(AchievementType.item_bocai,1);
								break;
				}
		}


		/// <summary>
		/// Adds one to item_hanbao if LuckyHamburger is purchased and to item_gold_bocai if
		/// SpinachGold is; each call adds again.
		/// </summary>
		public void UpdatePassivePropAchievement(){
				if(PassiveItemModule.GetInstance().IsPurchased(PassiveItemType.LuckyHamburger)){
						IncrementAchievementCount(AchievementType.item_hanbao,1);
				}
				if(PassiveItemModule.GetInstance().IsPurchased(PassiveItemType.SpinachGold)){
						IncrementAchievementCount(AchievementType.item_gold_bocai,1);
				}
		}




		/// <summary>
		/// Completes an achievement once its count reaches the config's descCount. With descCount
		/// 10, going from 9 to 10 sets AccessButNoGet, saves that state and queues an Achievement
		/// message. Because IncrementAchievementCount only touches NoAccess entries, this fires
		/// once per achievement.
		/// </summary>
		void checkCompletion(AchievementType type, Achievement achievement){
				AchievementData data = achievementConfig.GetAchievementDataById(achievement.id);

				if(achievement.count >= data.descCount){
						
						achievementDataDict[achievement.id].state = AchievementState.AccessButNoGet;
						
						foreach(Achievement d in achievementDataList){
								if(d.id == achievement.id)
										d.state = AchievementState.AccessButNoGet;
						}


						// Drops this type's cached UI candidate so that the next
						// GetAchievementForUI picks the lowest remaining NoAccess id of the type.
						tempDic.Remove(type);


						Hashtable hd = new Hashtable();
						hd.Add("AchievementState",AchievementState.AccessButNoGet);
						XmlUtility.UpdateAttrToItem(filePath,System.Convert.ToUInt64(achievement.id),hd);

						MessageModule.GetInstance().AddAchievementToMessage(data,MessageBoxType.Achievement);
				}
		}
		
	
		/// <summary>
		/// Returns the live dictionary, not a copy, so callers share its Achievement objects.
		/// </summary>
		public Dictionary<int,Achievement> GetAchievementDict(){
				return achievementDataDict;
		}


		public List<Achievement> GetAchievementList(){
			return achievementDataList;
		}


		
		/// <summary>
		/// Rebuilds achievementListForUI in three bands. First come all AccessButNoGet entries in
		/// list order, then one NoAccess entry per type, the lowest id via tempDic, sorted by id.
		/// Last come all Get entries.
		/// </summary>
		public List<Achievement> GetAchievementForUI(){
				
				achievementListForUI.Clear();

				//ACESS BUT NO GET 列表
				foreach(Achievement data in achievementDataList){
						if(data.state == AchievementState.AccessButNoGet){

								achievementListForUI.Add(data);
						}
				}

				// Each listed type routes to TempDicContain; NoAccess entries of any other type
				// stay out of the middle band.
				foreach(Achievement data in achievementDataList){
						if(data.state == AchievementState.NoAccess){
								switch(data.type){
										case  AchievementType.player_seaman:
												TempDicContain(data);
												break;
										case  AchievementType.player_captain:
												TempDicContain(data);
												break;
										case  AchievementType.player_cowboy:
												TempDicContain(data);
												break;
										case  AchievementType.player_american:
												TempDicContain(data);
												break;
										case  AchievementType.player_picheng:
												TempDicContain(data);
												break;
										case  AchievementType.player_superman:
												TempDicContain(data);
												break;
										case  AchievementType.player_characters:
												TempDicContain(data);
												break;

										case  AchievementType.game_distance:
												TempDicContain(data);
												break;
										case  AchievementType.game_score:
												TempDicContain(data);
												break;
										case  AchievementType.game_fail:
												TempDicContain(data);
												break;
										case  AchievementType.game_hinder:
												TempDicContain(data);
												break;

										case AchievementType.pet_jeep:
												TempDicContain(data);
												break;
										case AchievementType.pet_fire:
												TempDicContain(data);
												break;
										case AchievementType.pet_ice:
												TempDicContain(data);
												break;
										case AchievementType.pet_mifengm:
												TempDicContain(data);
												break;
										case AchievementType.pet_mifengw:
												TempDicContain(data);
												break;
										case AchievementType.pet_qinshui:
												TempDicContain(data);
												break;
										case AchievementType.pet_totalnum:
												TempDicContain(data);
												break;

										case AchievementType.item_money:
												TempDicContain(data);
												break;
										case AchievementType.item_xitieshi:
												TempDicContain(data);
												break;
										case AchievementType.item_anquanmao:
												TempDicContain(data);
												break;
										case AchievementType.item_bocai:
												TempDicContain(data);
												break;
										case AchievementType.item_feixingqi:
												TempDicContain(data);
												break;
										case AchievementType.item_hanbao:
												TempDicContain(data);
												break;
										case AchievementType.item_gold_bocai:
												TempDicContain(data);
												break;
												
									default:
										break;
								}
						}
				}


				// tempDic persists between calls, so it also holds candidates kept from earlier
				// calls that checkCompletion has not removed.
				int[] keyVals = new int[tempDic.Count];
				
				int i2=0;
				
				foreach(KeyValuePair<AchievementType,Achievement> temp in tempDic){
						keyVals[i2++] = temp.Value.id;                     
				}


				// Sorting ids ascending orders the middle band; for example, candidates 30002 and
				// 20001 give keyVals 20001, 30002.
				System.Array.Sort(keyVals); 


				for(int i = 0 ; i < tempDic.Count ; i++){	
					achievementListForUI.Add(achievementDataDict[keyVals[i]]);
				}


				foreach(Achievement data in achievementDataList){
						if(data.state == AchievementState.Get){
								achievementListForUI.Add(data);
						}
				}
			
				return achievementListForUI;
		}



		/// <summary>
		/// Marks the achievement collected: it sets state Get and saves it, flags the matching
		/// message box isGet and stores that through MessageModule, then removes boxes with this id
		/// from the message list. The id must be tracked, or the dictionary indexer throws.
		/// </summary>
		public void AchievementGet(int achievementID){

				achievementDataDict[achievementID].state = AchievementState.Get;
				
				
				foreach(Achievement d in achievementDataList){
						if(d.id == achievementID)
								d.state = AchievementState.Get;
				}

				Hashtable hd = new Hashtable();
				hd.Add("AchievementState",AchievementState.Get);
				XmlUtility.UpdateAttrToItem(filePath,System.Convert.ToUInt64(achievementID),hd);



				List<MessageBox> temp = messageModule.GetMessageBoxList();

				foreach(MessageBox tempBox in messageModule.GetMessageBoxList()){
						if(tempBox.id == achievementID){
								tempBox.isGet = true;
								messageModule.UpdateMessageBox(tempBox);
								break;
						}
				}

				for(int i = 0 ; i < temp.Count ; i++){
						if(temp[i].id == achievementID){
							MessageModule.GetInstance().GetMessageBoxList().RemoveAt(i);
						}
				}

		}


		/// <summary>
		/// Keeps the NoAccess candidate with the lowest id for each type; with ids 20003 then 20001
		/// of one type, the stored entry ends up as 20001. Does nothing if achievementListForUI
		/// already holds a NoAccess entry of that type.
		/// </summary>
		public void TempDicContain(Achievement data){
				foreach(Achievement achi in achievementListForUI){
						if(achi.type == data.type && achi.state == AchievementState.NoAccess){
								return;
						}				
				}
				
				if(!tempDic.ContainsKey(data.type)){
						tempDic.Add(data.type,data);
				}
				else{
						if(data.id < tempDic[data.type].id){
								tempDic[data.type] = data;
						}
				}
		}

	/// <summary>
	/// Passes through to the config, which logs and returns null for an unknown id.
	/// </summary>
	public AchievementData GetAchievementDataById(int id){
		return achievementConfig.GetAchievementDataById(id);
	}

	/// <summary>
	/// Counts config records, not tracked progress entries.
	/// </summary>
	public int GetAchievementDataCount(){
		return achievementConfig.GetAchievementDataList().Count;
	}


		
}
