// The game's own networking library (missing from the first commit): one lazily created instance per type.
namespace BRIVONOR
{
	public class Singleton<T> where T : class, new()
	{
		static T _instance;

		public static T Instance
		{
			get
			{
				if( _instance == null )
				{
					_instance = new T();
				}
				return _instance;
			}
		}
	}
}
