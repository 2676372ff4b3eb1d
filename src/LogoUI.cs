/*
 * Gathers the startup logos in order.
 */
using UnityEngine;
using System.Collections.Generic;

public class LogoUI
{
    public List<GameObject> objLogoList = new List<GameObject>();

    public LogoUI()
    {
        Transform branch = UISystem.Instance.FindSceneRoot(UIName);
        for (int i = 0; i < branch.childCount; i++)
        {
            // One logo per child, looked up as Logo_01, Logo_02 and so on, so each child needs
            // such a name.
            objLogoList.Add(branch.FindChild("Logo_" + (i + 1).ToString("D2")).gameObject);
        }
    }

    public static string UIName {get{ return typeof(LogoUI).Name; }}
}
