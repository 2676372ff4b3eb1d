/*
 * Holds only the name under which the loading panel is registered.
 */
using UnityEngine;

public class LoadingUI
{
	public LoadingUI()
	{
	}

	public static string UIName {get{ return typeof(LoadingUI).Name; }}
}
