/*
 * A singleton, created on first use, that holds gold and score totals for a run. Each call to
 * AdditionGold or AdditionScore replaces the base value and recomputes the pet, character, VIP and
 * month-card bonuses, then the lucky percentages, which the lucky methods add up during the run and
 * which are cleared with the NPC and gift-box sums at a run's start. Separate display totals add
 * the in-game UI values to NPC score and gift-box gold. The NPC and gift-box sums keep growing
 * until they are set back to zero.
 */
using UnityEngine;
using System;

//manage gold and score
public class MoneyAndScoreControll
{
	private int goldGet;
 	private int scoreGet;

	private int scoreNpc =0;

	private int goldGiftBox =0;

	private int goldGetAddition;
	private int scoreGetAddition;
	private int goldLuckyPrecent;
	private int scoreLuckyPrecent;

//the num from UI
	private int scoreFromUI;
	private int goldFromUI;

	private static MoneyAndScoreControll instance = null;

	public static MoneyAndScoreControll GetInstance(){
		if(instance == null)
			instance = new MoneyAndScoreControll();

		return instance;
	}

	public void AdditionScoreByNpc(int score){	
		scoreNpc += score;
	}

	public void AdditionGoldByGiftBox(int gold){	
		goldGiftBox += gold;
	}

	/// <summary>
	/// The gold bonus holds only the extra amount, and GetGold adds it to the base. Pet and
	/// character values are percentages scaled by 0.01, the VIP value is multiplied in directly,
	/// and an active month card adds 5%. Example: 200 gold with pet 10, character 5, VIP 0.1 and a
	/// month card gives 20 + 10 + 20 + 10 = 60, so GetGold returns 260. characterData is
	/// dereferenced, so it must not be null; petData may be null.
	/// </summary>
	public void AdditionGold(int goldNum,PetData petData,CharacterData characterData)
	{
		goldGet = 0;
		goldGetAddition = 0;
		goldGet += goldNum;
		if(petData!=null)
		{
			goldGetAddition += Convert.ToInt32(Convert.ToSingle(goldGet *petData.moneyAddition* 0.01f));
		}
		goldGetAddition += Convert.ToInt32(Convert.ToSingle(goldGet * characterData.goldAddition * 0.01f));
		goldGetAddition += Convert.ToInt32(goldGet * ShopModule.Instance.vipConfig.GetAddPrecent(VipConfig.AddType.Gold));
		if(ShopModule.Instance.GetMonthCardDays() > 0) {
			goldGetAddition += Convert.ToInt32(goldGet * 5 * 0.01f);
		}
		goldGetAddition += Convert.ToInt32(Convert.ToSingle((goldGet + goldGetAddition) * goldLuckyPrecent * 0.01));
    }

	//get gold by socklecase
	public void SetAdditionGoldByLucky(int GoldAddPrecent){
		goldLuckyPrecent += GoldAddPrecent;
	}


	//get score by socklecase
	public void SetAdditionSocreByLucky(int SocreAddPrecent){
		scoreLuckyPrecent += SocreAddPrecent;
	}

	public void AdditionScore(int scoreNum,PetData petData, CharacterData characterData)
	{
		scoreGet = 0;
		scoreGet = scoreNum;
		// Unlike gold, the score bonus starts from the base score. GetScoreAddition therefore
		// returns base plus bonuses, while GetScore returns only the base, and that full total is
		// what counts toward the score achievement.
		scoreGetAddition = scoreGet;
		if(petData!=null)
		{
			scoreGetAddition += Convert.ToInt32(Convert.ToSingle(scoreGet * petData.scoreAddition* 0.01));
		}
		scoreGetAddition += Convert.ToInt32(scoreGet*ShopModule.Instance.vipConfig.GetAddPrecent(VipConfig.AddType.Score));
		scoreGetAddition += Convert.ToInt32(Convert.ToSingle(scoreGet * characterData.powerUpAddition * 0.01f));
		if(ShopModule.Instance.GetMonthCardDays() > 0) {
			scoreGetAddition += Convert.ToInt32(scoreGet * 5 * 0.01f);
		}
		scoreGetAddition += Convert.ToInt32(Convert.ToSingle(scoreGetAddition * scoreLuckyPrecent * 0.01));

		AddScoreAchievement(scoreGetAddition); 
    }

	//計算全分數成就加成
	public void AddScoreAchievement(int scoreNum){
		AchievementModlue.GetInstance().IncrementAchievementCount(AchievementType.game_score, scoreNum);
	}

	public int GetGold()
	{	
		int goldTotal = goldGet+goldGetAddition;
		return goldTotal;
	}
	public int GetScore()
	{
		return scoreGet;
	}

	public int GetGoldAddition()
	{
		return goldGetAddition;
	}

	public int GetScoreAddition()
	{
		return scoreGetAddition;
	}

	public void SetSocreFromInGame(int score)
	{	
		scoreFromUI = score;
	}
	public void SetGoldFromInGame(int gold)
	{	
		goldFromUI = gold;
	}
	public int GetScoreForUI()
	{
		return scoreFromUI +scoreNpc;
	}

	public void SetScoreByNpcToZero()
	{	
		scoreNpc=0;
		scoreLuckyPrecent=0;
	}

	public int GetGoldForUI()
	{
		return (goldFromUI +goldGiftBox);
	}

	public void SetGoldByGiftBoxToZero()
	{	
		goldGiftBox=0;
		goldLuckyPrecent=0;
	}
}
