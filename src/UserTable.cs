/*
 * Names the TB_UserInfo table and supplies the default value for each user field before handing
 * over to BaseTable.
 */
using UnityEngine;
using System.Security.Cryptography;

public class UserTable : BaseTable
{
	public UserTable()
	{
		tableName = "TB_UserInfo";
	}
	
	public override void WriteDefaultData()
	{
		database.Add("Gold", 3000);
		database.Add("Diamond", 0);
		database.Add("FreshSign", 0);
		database.Add("FristPlay", 1);
		database.Add("FreeReveive", 0);
		database.Add("Tutorial", string.Empty);
		database.Add("BestDistance", 0);
		database.Add("BestScore", 0);
		database.Add("FirstAttendance", 1);
		database.Add("AttendanceTime", string.Empty);
		database.Add("VipReceiveTimes", 0);
		database.Add("AdShootFinish", 0);
		// The defaults are added to database before the base implementation runs.
		base.WriteDefaultData();
	}
}
