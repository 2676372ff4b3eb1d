/// <summary>
/// Key/value string pair. Both parts start as empty strings rather than null.
/// </summary>
public class ListString
{
	public string m_strKey = string.Empty;
	public string m_strValue = string.Empty;

	public ListString()
	{
		m_strKey = string.Empty;
		m_strValue = string.Empty;
	}

	public ListString(string strKey, string strValue)
	{
		this.m_strKey = strKey;
		this.m_strValue = strValue;
	}
}
