namespace SequinsPlayer
{
	public static class MainSelect
	{
		public static void Build()
		{
		}
	}
}
