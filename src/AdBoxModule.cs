/*
 * Fetches the ad box settings from the server and keeps them for the rest of the game: an on/off
 * flag, a reset code, a download address and a reward. ConnectForAdBox shows the loading UI, sends
 * the player id, platform and channel, and fills the fields from the reply. Other code reads them
 * through the getters. Until a request succeeds, the fields keep their starting values: false, 0,
 * the built-in address and an empty reward. Completion is tracked by comparing the reset code with
 * the code stored on the player.
 */
using UnityEngine;
using System.Security.Cryptography;
using System;
using System.Resources;
using System.Collections.Generic;

public class AdBoxModule {


	public AdBoxModule(){
		
	}
	private bool isOpenFlag = false;//cdn广告盒活动开关
	private int resetCode = 0;//即时重置code
	private RewardInfo rewardInfo = new RewardInfo();//领取奖励
	//下载地址
	private string downloadUrl = "http://downloads.example/moreGame/download/archery_tw.apk";
	//--------------------------------------------------------------------------
	private static AdBoxModule instance = null;
	public static AdBoxModule Instance {
		get {
			if (instance == null) {
				instance = new AdBoxModule ();
			}
			
			return instance;
		}
	}
	/// <summary>
	/// 连接服务器,获得广告盒信息(开关,code,资源地址)
	/// </summary>
	public void ConnectForAdBox()
	{
		// The back handler is cleared while the loading UI is up. SetAndroidBack in the callback
		// puts it back.
		DeviceManager.Instance.AndroidBackEvent = null;

		UISystem.Instance.ShowUI (LoadingUI.UIName);
		Dictionary<string,string> args = new Dictionary<string,string>();
		args.Add("Uid",PlayerModule.Instance.sUserID);
		args.Add("Platform","Android");
		args.Add("Channel",SDKManager.Instance.sdkPlatform.ToString());
		NetworkUtil.Instance.WebConnect("/logic/getAdvertiseConfig",args,(PelroLix.ResultEventArgs arg,object obj) => { 
			
			if(arg.Result)
			{
				// The reply is comma-separated in this order: flag, reset code, download address,
				// reward. Each field is applied only if present, so a shorter reply leaves the
				// later fields unchanged. For example, "true,3,addr,gold:50" sets the flag to
				// true, the code to 3, the address to addr, and the reward to type gold with num
				// 50.
				string[] values = obj.ToString().Split(',');
				if(values.Length>0)
				{
					isOpenFlag = bool.Parse(values[0]);
					if(values.Length>1)
					{
						resetCode = int.Parse(values[1]);
						if(values.Length>2)
						{
							downloadUrl = values[2];
							if(values.Length>3)
							{
								string[] rewards = values[3].Split(':');
								// The reward is replaced only when the text splits into exactly
								// two parts on ':'.
								if(rewards.Length == 2)
								{
									rewardInfo.type = rewards[0];
									rewardInfo.num = int.Parse(rewards[1]);
								}
							}
						}
					}
				}
			}

			// Runs whether or not the request succeeded, so the loading UI always closes.
			UISystem.Instance.DelUI(LoadingUI.UIName);
			UISystem.Instance.menuUIMgr.SetAndroidBack ();

		},false);
	}
	/// <summary>
	/// 获得开关状态
	/// 用在点击射箭按钮后，判断是否弹出广告盒，零花赚钱
	/// </summary>
	/// <returns><c>true</c> 弹出.<c>false</c> 不弹出.</returns>
	public bool GetOpenKey()
	{
		return isOpenFlag;
	}
	/// <summary>
	/// 今天是否完成广告盒任务
	/// </summary>
	/// <returns><c>true</c>.<c>false</c> </returns>
	public bool GetFinishKey()
	{
		// If the server code is 3 and the player stored 3, the task counts as finished. When the
		// server sends 4, it reads as unfinished again until SetFinishClicked stores 4.
		if(resetCode == PlayerModule.Instance.AdShootFinishCode)
			return true;
		return false;
	}
	/// <summary>
	/// 标记广告盒任务已完成
	/// </summary>
	public void SetFinishClicked()
	{
		PlayerModule.Instance.AdShootFinishCode = resetCode;
	}
	/// <summary>
	/// 获得下载地址
	/// </summary>
	/// <returns>The download URL.</returns>
	public string GetDownloadUrl()
	{
		return downloadUrl;
	}
	/// <summary>
	/// 获得奖励信息
	/// </summary>
	/// <returns>The box.</returns>
	public RewardInfo GetBoxReward()
	{
		
		return rewardInfo;
	}
	/// <summary>
	/// 检查是否有网络
	/// </summary>
	public bool CheckNetConnectOK()
	{
		int state = DeviceManager.Instance.CheckNetworkDownload();
		// Only state 1 from the device check counts as connected.
		return state == 1?true:false;
	}
}
