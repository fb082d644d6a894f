using UnityEngine;

namespace Pet
{
	/// <summary>
	/// Opens the daily rewards window.
	/// </summary>
	public class DailyRewardsController : MonoBehaviour
	{
		public static DailyRewardsController Instance;

		public GameObject rewardsWindow;

		void Awake()
		{
			Instance = this;
		}

		public void OpenRewardsWindow()
		{
			rewardsWindow.SetActive(true);
		}
	}
}
