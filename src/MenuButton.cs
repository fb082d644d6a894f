/*
 * Menu button handler. It shows an interstitial when the ad manager exists, then acts on
 * Game.I.menuState. Some states switch back to the main view in place, while others write
 * MenuState to prefs. Every path ends by showing the loading screen.
 */
using UnityEngine;

public class MenuButton : MonoBehaviour {

	public void UpdateMenu () {
        if (AdMob.Instance)
        {
            AdMob.Instance.ShowInterstitialBanner();
        }
        // The MenuState stored in prefs tells the next scene which menu to open; the loading screen
        // is shown for every state.
        switch (Game.I.menuState) {
		case Game.MenuState.Game:
			Game.I.ShowMain (true);
			Game.I.menuBtn.SetActive (true);
			if (TimeCounter.Instance) {
				TimeCounter.Instance.ChangeType(TimeCounterType.None);
			}
			break;
		case Game.MenuState.Main:
			// In the Main state only the two quiz modes change anything; other modes go straight
			// to the loading screen.
			if (Game.I.mode == Game.Mode.Quiz)
			{
				Game.I.CloseQuizCategories();
				Game.I.OpenMiniGamesMenu();
				Game.I.menuBtn.SetActive(true);
			}
			if (Game.I.mode == Game.Mode.QuizLevels)
			{
				Game.I.CloseQuizCategories();
				Game.I.OpenQuizMenu();
			}
			break;
		case Game.MenuState.Make:
			PlayerPrefs.SetInt("MenuState", (int)Game.MenuState.Make);
			break;
		case Game.MenuState.Photo:
			Game.I.ShowMain (true);
			break;
		case Game.MenuState.Painter:
			Game.I.ShowMain (true);
			break;
		case Game.MenuState.Symmetry:
			PlayerPrefs.SetInt("MenuState", (int)Game.MenuState.Symmetry);
			break;
		case Game.MenuState.Quiz:
			PlayerPrefs.SetInt("MenuState", (int)Game.MenuState.Quiz);
			// Stars are saved here, before the loading screen appears.
			Quiz.I.SaveStars();
			break;
		case Game.MenuState.ColorsByNumbers:
			PlayerPrefs.SetInt("MenuState", (int)Game.MenuState.ColorsByNumbers);
			break;
		}

		SceneController.Instance.ShowLoadingScreen();

	}
}
