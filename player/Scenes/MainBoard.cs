namespace SequinsPlayer
{
	public static class MainBoard
	{
		public static void Build()
		{
		}
	}
}
