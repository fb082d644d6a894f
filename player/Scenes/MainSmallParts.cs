namespace SequinsPlayer
{
	public static class MainSmallParts
	{
		public static void Build()
		{
		}
	}
}
