namespace SequinsPlayer
{
	public static class MainRoulette
	{
		public static void Build()
		{
		}
	}
}
