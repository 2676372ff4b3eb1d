/*
 * A singleton that builds a ten-entry leaderboard around the player. Entry 0 is the player,
 * entries 1 to 7 rank above, and entries 8 and 9 rank below, with scores and distances randomly
 * stepped from their neighbours. Init must run before any other member is used. Each change
 * regenerates the neighbours and saves through RankListConfig.
 */
using UnityEngine;
using System.Collections.Generic;

public class RankListManager
{
	private RankListConfig rankListConfig;
	private RankInfo playerInfo;
	/// <summary>
	/// After Init this is the config's own list object, so edits here change the config's list as
	/// well.
	/// </summary>
	private List<RankInfo> currentRankList = new List<RankInfo>();
	private static RankListManager instance = null;
	
	public RankListManager()
	{

	}

	public static RankListManager GetInstance()
	{
		if(instance == null)
		{
			instance = new RankListManager();
		}
		return instance;
	}

	public void Init()
	{
		rankListConfig = new RankListConfig();
		currentRankList = rankListConfig.RankInfoList;
		// The same object as entry 0, so changes to it show in the list.
		playerInfo = rankListConfig.RankInfoList[0];

		if(rankListConfig.IsNewCreate)
		{
			// Passing true sets the two lower entries' scores to 0.
			UpdateRankList(true);
		}
		RankDownEveryDay();
	}

	public RankInfo GetPlayerInfo()
	{
		return playerInfo;
	}

	public List<RankInfo> GetRankList()
	{
		return currentRankList;
	}

	public void UpdatePlayerRankInfo(int currentScore)
	{
		// Becomes true when the score, rank floor or distance changes the player entry.
		bool flag = false;
		int bestScore = PlayerModule.Instance.GetBestScoreRecord();
		int bestDistance = PlayerModule.Instance.GetBestDistanceRecord();
		if(currentScore >= bestScore)
		{
			flag = true;
			playerInfo.iRank -= Random.Range(1, 4);
			playerInfo.iScore = currentScore;
		}
		// The floor of 8 keeps the top rank at 1 or more: at rank 8, entry 1 gets 8 - 7 = 1.
		if(playerInfo.iRank < 8)
		{
			flag = true;
			playerInfo.iRank = 8;
		}
		if(playerInfo.iDistance < bestDistance)
		{
			flag = true;
			playerInfo.iDistance = bestDistance;
		}
		if(flag)
		{
			currentRankList[0] = playerInfo;
		}
		UpdateRankList();
	}
	
	/// <summary>
	/// Entry 7 steps up from the player's score at index 0, and each lower index steps up from the
	/// one after it, so scores rise toward entry 1. With player rank 50, entries 1 to 7 get ranks
	/// 43 to 49 and entries 8 and 9 get 51 and 52.
	/// </summary>
	private void UpdateRankList(bool initFlag = false)
	{
		for(int i = 7; i > 0 ; --i)
		{
			if(i == 7)
			{
				currentRankList[i].iScore = AddScoreNext(currentRankList[7-i].iScore);
				currentRankList[i].iDistance = AddDistanceNext(currentRankList[7-i].iDistance);
			}
			else
			{
				currentRankList[i].iScore = AddScoreNext(currentRankList[i+1].iScore);
				currentRankList[i].iDistance = AddDistanceNext(currentRankList[i+1].iDistance);
			}

			currentRankList[i].iRank = playerInfo.iRank - (8 - i);
		}
		
		// Entry 8 steps down from the player and entry 9 from entry 8. With initFlag set, only
		// scores are zeroed and distances stay as they were.
		for(int i = 8; i < 10; ++i)
		{
			if(initFlag)
			{
				currentRankList[i].iScore = 0;
			}
			else
			{
				if(i == 8)
				{
					currentRankList[i].iScore = DelScoreNext(currentRankList[i-8].iScore);
					currentRankList[i].iDistance = DelDistanceNext(currentRankList[i-8].iDistance);
				}
				else
				{	
					currentRankList[i].iScore = DelScoreNext(currentRankList[i-1].iScore);
					currentRankList[i].iDistance = DelDistanceNext(currentRankList[i-1].iDistance);
				}
			}	
			currentRankList[i].iRank = playerInfo.iRank + (i - 7);
		}
		rankListConfig.UpdateXmlData(currentRankList);
	}
	
	private int AddDistanceNext(int distance)
	{
		// Adds 10 to 199, since the int maximum is excluded.
		return distance + Random.Range(10,200);
	}
	
	private int DelDistanceNext(int distance)
	{
		int result = distance - Random.Range(10,200);
		if(result <= 0)
		{
			result = 0;
		}
		return result;
	}
	
	private int AddScoreNext(int score)
	{
		// Adds 200 to 1999, and DelScoreNext subtracts the same range, with a floor of 0.
		return score + Random.Range(200,2000);
	}
	
	private int DelScoreNext(int score)
	{
		int result = score - Random.Range(200,2000);
		if( result <= 0)
		{
			result = 0;
		}
		return result;
	}

	private void RankDownEveryDay()
	{
		// GetInt returns 0 both when the key is absent and when it is set to 0.
		if(PlayerPrefs.GetInt("isFirstLanding") == 0)
		{
			playerInfo.iRank += Random.Range(1, 4);
			// The cap of 997 keeps entries 8 and 9 at rank 999 or below.
			if(playerInfo.iRank >= 997)
			{
				playerInfo.iRank = 997;
			}
			currentRankList[0] = playerInfo;
			UpdateRankList();
		}
	}
}
