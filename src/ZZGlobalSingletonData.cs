/// <summary>
/// One instance of T for the whole process: made with new T() on the first read when none is set,
/// and replaced by set.
/// </summary>
public class ZZGlobalSingletonData<T> where T : class, new()
{
	private static T instance;
	public static T Instance
	{
		get
		{
			if (instance == null)
			{
				instance = new T();
			}
			return instance;
		}
		set { instance = value; }
	}
}
