/// <summary>
/// Lazily creates one shared instance whose only action sends the "admob.show" command through
/// NativeManager.
/// </summary>
public class NativeCall_ADMob
{
	private static NativeCall_ADMob _Instance;

	public NativeCall_ADMob()
	{
	}

	public static NativeCall_ADMob Instance
	{
		get
		{
			// The instance is first built on first access, not at type load.
			if (NativeCall_ADMob._Instance == null)
			{
				NativeCall_ADMob._Instance = new NativeCall_ADMob();
			}
			return NativeCall_ADMob._Instance;
		}
	}

	static NativeCall_ADMob()
	{
	}

    /// <summary>
    /// 串全屏广告
    /// </summary>
	public void show()
	{
		NativeManager.Instance.Call("admob.show");
	}
}
