/*
 * Opens or closes the bonus panel according to active, hiding the main view while it is open.
 * Opening also shows the rewards window, the currency display and the UI camera.
 */
using UnityEngine;
using Pet;

public class OpenBonusPanel : MonoBehaviour 
{
	public GameObject bonusPanel;
	public GameObject currency;
	public bool active;

    void OnClick()
    {
        bonusPanel.SetActive(active);

        if (DailyRewardsController.Instance && active) {
			DailyRewardsController.Instance.OpenRewardsWindow();
		}

		Game.I.ShowMain (!active);

        if (currency != null)
		{
			currency.SetActive(active);
		}

        if (active)
	    {
		    Game.I.UICam.SetActive(active);
	    }
	}
}
