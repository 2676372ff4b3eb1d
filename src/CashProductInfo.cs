/*
 * Holds one cash product's ID, its price and one in-app ID string for each store suffix.
 */
using System.Xml.Serialization;

public class CashProductInfo
{
    public int iCashID;
    public int iCashPrice;
    public string sInAppID_MM;
    public string sInAppID_Unicom;
    public string sInAppID_Telecom;
    public string sInAppID_CM;
    public string sInAppID_IOS;
    public CashProductInfo()
    {
    }
}
