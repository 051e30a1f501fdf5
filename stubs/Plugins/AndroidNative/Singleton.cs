// Stand-in for the Android Native plug-in's SA.Common.Pattern.Singleton<T>: one lazily made instance.
// Kept out of the global namespace, where the game has its own Singleton<T>.
namespace SA.Common.Pattern
{
	public abstract class Singleton<T> where T : Singleton<T>, new()
	{
		static T instance;

		public static T Instance
		{
			get
			{
				if (instance == null) instance = new T();
				return instance;
			}
		}
	}
}
