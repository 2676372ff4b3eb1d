/// <summary>
/// Registers itself under the loading panel's name; Init does nothing.
/// </summary>
public class LoadingUIMgr : BaseUIMgr
{	
	public LoadingUIMgr()
	{
		UISystem.Instance.RegisterUIMgr(LoadingUI.UIName, this);
	}

	public override void Init()
	{

	}
}
