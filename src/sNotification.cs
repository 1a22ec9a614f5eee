/// <summary>
/// A notification sent to observers: what happened (the key) and its value.
/// </summary>
public struct sNotification
{
	public string m_Key;
	public object m_Value;

	public sNotification(string key, object value)
	{
		m_Key = key;
		m_Value = value;
	}
}
