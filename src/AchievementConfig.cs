/*
 * Reads the bundled achievement table from the XML text asset Xml/AchievementConfig into
 * AchievementData records and answers lookups by id. Parsing starts in the constructor. Each child
 * of the Data root becomes one record, filled from child elements matched by name. Type and
 * RewardType labels map to enums, and comma-separated reward ids and counts are paired into
 * itemDic. Records go into a dictionary keyed by id and into a list kept in file order, and the
 * first record with a given id wins. Contain, GetAchievementDataById and GetAchievementDataList
 * read those collections and reparse first only if parsing never completed.
 */
using System.Xml;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One reward line, holding an item id and how many of it, filled from the RewardItemId and
/// RewardCount elements.
/// </summary>
public class ItemIdAndCount{
		/// <summary>
		/// 道具的Id
		/// </summary>
		public int rewardItemId;
		/// <summary>
		/// 道具的数量
		/// </summary>
		public int rewardItemCount;
}


/// <summary>
/// One static achievement row: names and descriptions per language, its type, reward type and
/// reward items, the target count descCount, and the icon name.
/// </summary>
public  class AchievementData {

	public int id;

	public string name_chij;
	public string name_chif;
	public string name_eng;
	public string name_jap;
	public string name_kor;
	
	public AchievementType type;

	public AchievementRewardType rewardType;
	/// <summary>
	/// 奖励物品配置
	/// </summary>
	public Dictionary<int,ItemIdAndCount> itemDic;
	
	public string desc_chij;
	public string desc_chif;
	public string desc_eng;
	public string desc_jap;
	public string desc_kor;

	/// <summary>
	/// Target count; checkCompletion in AchievementModlue marks an achievement complete once its
	/// progress count reaches this value.
	/// </summary>
	public int descCount;

	public string icon;

}




/// <summary>
/// 成就系统静态表解析类
/// </summary>
public class AchievementConfig
{
		/// <summary>
		/// 解析过的成就配置
		/// </summary>
		private bool isCached = false;

		/// <summary>
		/// 成就字典
		/// </summary>
		private Dictionary<int, AchievementData> AchievementsData =  new Dictionary<int, AchievementData>();

		/// <summary>
		/// 成就列表（排序的）
		/// </summary>
		private List<AchievementData> AchievementsDataList = new List<AchievementData>();

		/// <summary>
		/// Only sizes the initial scratch array; each RewardItemId element replaces tempItemId with
		/// its own split result, whatever its length.
		/// </summary>
		private const int MAX_REWARD_ITEM_NUM = 10;

		/// <summary>
		/// Holds the id strings from the most recent RewardItemId so that a following RewardCount
		/// can pair counts with them by position; it is shared across all rows.
		/// </summary>
		string[] tempItemId = new string[MAX_REWARD_ITEM_NUM];
	
		/// <summary>
		/// 静态类初始化，解析XML数据
		/// </summary>
		public AchievementConfig()
		{
			// Parsing runs at construction, so isCached is already true when Contain is first
			// called unless an exception escaped.
			ParseConfig ();
		}

		/// <summary>
		/// 解析XML文件
		/// </summary>
		/// <returns></returns>
		private void ParseConfig()
		{
				AchievementsData.Clear();

				XmlDocument xmlConfig = new XmlDocument();
				// With no resolver, loading does not fetch external DTDs or entities.
				xmlConfig.XmlResolver = null;
				
				// The asset must exist at Resources/Xml/AchievementConfig; otherwise tempText is
				// null and the next line throws.
				TextAsset tempText = Resources.Load("Xml/AchievementConfig") as TextAsset; 
				
				xmlConfig.LoadXml(tempText.text);
				
				// Every child of Data is read as one row; its own children are fields matched by
				// element name, and unknown names are ignored.
				XmlNodeList xmlRoot = xmlConfig.SelectSingleNode("Data").ChildNodes ;

				foreach (XmlElement xmlTemp in xmlRoot){	

						AchievementData TempAchievemntData = new AchievementData();
					
						Dictionary<int,ItemIdAndCount> itemDic = new Dictionary<int, ItemIdAndCount>();

						foreach (XmlElement xmlItem in xmlTemp){
							if(xmlItem.Name == "Id"){
									TempAchievemntData.id = int.Parse(xmlItem.InnerText);
							}
							else if(xmlItem.Name == "Name_ChiJ"){
									TempAchievemntData.name_chij = xmlItem.InnerText;
							}
							else if(xmlItem.Name == "Name_ChiF"){
									TempAchievemntData.name_chif = xmlItem.InnerText;
							}
							else if(xmlItem.Name == "Name_Eng"){
									TempAchievemntData.name_eng = xmlItem.InnerText;
							}
							else if(xmlItem.Name == "Name_Jap"){
									TempAchievemntData.name_jap = xmlItem.InnerText;
							}
							else if(xmlItem.Name == "Name_Kor"){
									TempAchievemntData.name_kor = xmlItem.InnerText;
							}
							else if(xmlItem.Name == "Type"){
									// Labels are compared exactly; text that matches none leaves
									// type at the enum's default, value 0.
									if(xmlItem.InnerText.Equals("人物_水手")){
											TempAchievemntData.type = AchievementType.player_seaman;
									}
									else if(xmlItem.InnerText.Equals("人物_船长")){
											TempAchievemntData.type = AchievementType.player_captain;
									}
									else if(xmlItem.InnerText.Equals("人物_牛仔")){
											TempAchievemntData.type = AchievementType.player_cowboy;
									}
									else if(xmlItem.InnerText.Equals("人物_队长")){
											TempAchievemntData.type = AchievementType.player_american;
									}
									else if(xmlItem.InnerText.Equals("人物_皮城")){
											TempAchievemntData.type = AchievementType.player_picheng;
									}
									else if(xmlItem.InnerText.Equals("人物_超人")){
											TempAchievemntData.type = AchievementType.player_superman;
									}
									else if(xmlItem.InnerText.Equals("人物_拥有角色数量")){
											TempAchievemntData.type = AchievementType.player_characters;
									}
									else if(xmlItem.InnerText.Equals("关卡_距离")){
											TempAchievemntData.type = AchievementType.game_distance;
									} 
									else if(xmlItem.InnerText.Equals("关卡_分数")){
											TempAchievemntData.type = AchievementType.game_score;
									} 
									else if(xmlItem.InnerText.Equals("关卡_失败")){
											TempAchievemntData.type = AchievementType.game_fail;
									}
									else if(xmlItem.InnerText.Equals("关卡_障碍")){
											TempAchievemntData.type = AchievementType.game_hinder;
									}
									else if(xmlItem.InnerText.Equals("宠物_jeep")){
											TempAchievemntData.type = AchievementType.pet_jeep;
									}
									else if(xmlItem.InnerText.Equals("宠物_火焰")){
											TempAchievemntData.type = AchievementType.pet_fire;
									}
									else if(xmlItem.InnerText.Equals("宠物_寒冰")){
											TempAchievemntData.type = AchievementType.pet_ice;
									}
									else if(xmlItem.InnerText.Equals("宠物_蜂小呆")){
											TempAchievemntData.type = AchievementType.pet_mifengm;
									}
									else if(xmlItem.InnerText.Equals("宠物_蜂小萌")){
											TempAchievemntData.type = AchievementType.pet_mifengw;
									}
									else if(xmlItem.InnerText.Equals("宠物_潜水")){
											TempAchievemntData.type = AchievementType.pet_qinshui;
									}
									else if(xmlItem.InnerText.Equals("宠物_拥有宠物数量")){
											TempAchievemntData.type = AchievementType.pet_totalnum;
									}
									else if(xmlItem.InnerText.Equals("物品_钱")){
											TempAchievemntData.type = AchievementType.item_money;
									}
									else if(xmlItem.InnerText.Equals("物品_吸铁石")){
											TempAchievemntData.type = AchievementType.item_xitieshi;
									}
									else if(xmlItem.InnerText.Equals("物品_护盾")){
											TempAchievemntData.type = AchievementType.item_anquanmao;
									}
									else if(xmlItem.InnerText.Equals("物品_菠菜")){
											TempAchievemntData.type = AchievementType.item_bocai;
									}
									else if(xmlItem.InnerText.Equals("物品_飞行器")){
											TempAchievemntData.type = AchievementType.item_feixingqi;
									}
									else if(xmlItem.InnerText.Equals("物品_汉堡")){
											TempAchievemntData.type = AchievementType.item_hanbao;
									}
									else if(xmlItem.InnerText.Equals("物品_黄金菠菜币")){
											TempAchievemntData.type = AchievementType.item_gold_bocai;
									}
							}
							else if(xmlItem.Name == "RewardType"){
									// fragment maps to AchievementRewardType.item, and any other
									// text leaves the default.
									if(xmlItem.InnerText.Equals("money")){
											TempAchievemntData.rewardType = AchievementRewardType.money;
									}
									else if(xmlItem.InnerText.Equals("diamond")){
											TempAchievemntData.rewardType = AchievementRewardType.diamond;
									}
									else if(xmlItem.InnerText.Equals("fragment")){
											TempAchievemntData.rewardType = AchievementRewardType.item;
									}
							}
							else if(xmlItem.Name == "RewardItemId"){

									// Comma-separated ids, e.g. "3,5", become itemDic entries 3
									// and 5 with count 0 until RewardCount fills them; a repeated
									// id is logged and kept once.
									string[] strs = xmlItem.InnerText.Split(',');
									tempItemId = strs;

									for(int i = 0 ;i < strs.Length ;i++){
											if(!itemDic.ContainsKey(int.Parse(strs[i]))){
													ItemIdAndCount itemTemp = new ItemIdAndCount();
													itemTemp.rewardItemId = int.Parse(strs[i]);
													itemDic.Add(int.Parse(strs[i]),itemTemp);
											}
											else{
													Debug.Log("rewardID exist " + int.Parse(strs[i]));
											}									
									}
							}
							else if(xmlItem.Name == "RewardCount"){
									string[] strs = xmlItem.InnerText.Split(',');
									for(int i = 0 ;i < strs.Length ;i++){
										// Counts pair with ids by position: ids "3,5" and counts
										// "2,7" give item 3 a count of 2 and item 5 a count of 7.
										// RewardCount must come after RewardItemId within the row,
										// and a count list longer than the id list throws
										// IndexOutOfRangeException.
										itemDic[int.Parse(tempItemId[i])].rewardItemCount = int.Parse(strs[i]);
									}								
							}
							else if(xmlItem.Name == "des_chiJ"){
									TempAchievemntData.desc_chij = xmlItem.InnerText;
							}
							else if(xmlItem.Name == "des_chiF"){
									TempAchievemntData.desc_chif = xmlItem.InnerText;
							}
							else if(xmlItem.Name == "des_eng"){
									TempAchievemntData.desc_eng = xmlItem.InnerText;
							}
							else if(xmlItem.Name == "des_jap"){
									TempAchievemntData.desc_jap = xmlItem.InnerText;
							}
							else if(xmlItem.Name == "des_kor"){
									TempAchievemntData.desc_kor = xmlItem.InnerText;
							}
							else if(xmlItem.Name == "desCount"){
									TempAchievemntData.descCount = int.Parse(xmlItem.InnerText);
							}
							else if(xmlItem.Name == "icon"){
									TempAchievemntData.icon = xmlItem.InnerText;
							}

					}

					// Each row gets its own dictionary, even when it has no reward items.
					TempAchievemntData.itemDic = itemDic;


					// The first row with an id wins; later rows with that id are logged and left
					// out of both collections.
					if(!AchievementsData.ContainsKey(TempAchievemntData.id)){
							AchievementsData.Add(TempAchievemntData.id,TempAchievemntData);
							// The list keeps file order, not id order.
							AchievementsDataList.Add(TempAchievemntData);
					}
					else{
							Debug.Log("achievement " +TempAchievemntData.id + "exist");
					}

				}
		
				isCached = true;
	}
	
	/// <summary>
	/// 判断成就是否存在
	/// </summary>
	/// <param name="achievementtId">Item Id</param>
	public bool Contain(int achievementtId)
	{
			// Reparses only if construction did not finish parsing.
			if(!isCached)
			{
					ParseConfig ();
			}
	
			if(AchievementsData.ContainsKey(achievementtId))
			{
					return true;
			}
	
			// Unknown ids log an error as well as returning false, so GetAchievementDataById also
			// logs before it returns null.
			Debug.LogError("Achievement config has no id: " + achievementtId);
			return false;
	}
	
	/// <summary>
	/// 获取某成就信息.
	/// </summary>
	/// <returns>The achievement data by identifier.</returns>
	/// <param name="achievementtId">Achievement identifier.</param>
	public AchievementData GetAchievementDataById(int achievementtId)
	{
			if(Contain(achievementtId))
			{
					return AchievementsData[achievementtId];
			}
					
			return null;
	}

	/// <summary>
	/// Returns the live list in file order, not a copy.
	/// </summary>
	public List<AchievementData> GetAchievementDataList(){
			return AchievementsDataList;
	}

	
}
