// Stand-in for the Android Native plug-in's SA.Common.Util.IdFactory: ids counting up from 1.
namespace SA.Common.Util
{
	public static class IdFactory
	{
		static int last;

		public static int NextId
		{
			get { return ++last; }
		}
	}
}
