using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The main menu's state: which panel shows, the colours and presets of the make mode, and the
/// board turning down when ColorsByNumbers asks for it.
/// </summary>
public class Game : MonoBehaviour
{
	public static Game I;

	public enum Mode { Sequins, Make, ColorsByNumbers, Quiz, QuizLevels }
	// MenuButton stores these numbers under "MenuState"; Game.Start reads them back.
	public enum MenuState { Game = 0, Main = 1, Make = 2, Photo = 3, Painter = 4, Symmetry = 6, Quiz = 7, ColorsByNumbers = 9 }

	public Mode mode;
	public MenuState menuState = MenuState.Main;

	[Header("Panels")]
	public GameObject mainPanel;
	public GameObject gamePanel;
	public GameObject makePanel;
	public GameObject colorsByNumbersPanel;
	public GameObject quizCategories;
	public GameObject miniGamesMenu;
	public GameObject quizMenu;
	public GameObject menuBtn;
	public GameObject cellDialog;
	public GameObject UICam;

	[Header("Colours")]
	public Color grey = Color.grey;
	public Color[] colors;
	public Color[] colors2;
	public List<GameObject> pickers;
	public GameObject[] selectColorBtns;
	public GameObject[] selectColorBtns1;

	[Header("Make")]
	public string presetName = "Preset";
	public Texture2D[] currentTextures = new Texture2D[2];
	public int[] currentColors = new int[2];
	public Item currentMakedItem;

	public bool rotateUp;
	public bool rotateDown;

	void Awake()
	{
		I = this;
	}

	/// <summary>
	/// Readies the board in the saved shape and opens the menu that MenuButton stored before the
	/// loading screen led back here, else the scene's own menu state; the stored menu is used once.
	/// </summary>
	void Start()
	{
		if (Segmenting.I) {
			Segmenting.I.ChangePattern();
		}
		MenuState stored = (MenuState)PlayerPrefs.GetInt("MenuState", (int)menuState);
		PlayerPrefs.DeleteKey("MenuState");
		switch (stored) {
		case MenuState.Make:
			ShowMake();
			break;
		case MenuState.ColorsByNumbers:
			ShowColorsByNumbers();
			break;
		default:
			ShowMain(true);
			break;
		}
	}

	void Update()
	{
		if (rotateDown && SequinsController.I != null) {
			rotateDown = false;
			SequinsController.I.RotateAllDown();
		}
	}

	static void Show(GameObject panel, bool show)
	{
		if (panel != null) {
			panel.SetActive(show);
		}
	}

	public void ShowMain(bool show)
	{
		Show(mainPanel, show);
		if (show) {
			Show(gamePanel, false);
			Show(makePanel, false);
			Show(colorsByNumbersPanel, false);
			menuState = MenuState.Main;
		}
	}

	/// <summary>
	/// Shows the board; a board opened from the make menu leads back to that menu.
	/// </summary>
	public void ShowGame(bool show)
	{
		Show(gamePanel, show);
		Show(mainPanel, !show);
		Show(makePanel, false);
		Show(colorsByNumbersPanel, false);
		if (show && menuState != MenuState.Make) {
			menuState = MenuState.Game;
		}
	}

	public void ShowMake()
	{
		mode = Mode.Make;
		Show(mainPanel, false);
		Show(makePanel, true);
		menuState = MenuState.Make;
		// The presets are listed once: a second spawn would list them twice.
		if (!MakeGenerator.Instance.generated) {
			MakeGenerator.Instance.generated = true;
			MakeGenerator.Instance.UpdateMakeItems();
		}
	}

	public void ShowColorsByNumbers()
	{
		mode = Mode.ColorsByNumbers;
		Show(mainPanel, false);
		Show(colorsByNumbersPanel, true);
		menuState = MenuState.ColorsByNumbers;
	}

	/// <summary>
	/// The select grid grew: its menu is the one in force.
	/// </summary>
	public void UpdateSelectMode()
	{
		if (colorsByNumbersPanel != null && colorsByNumbersPanel.activeSelf) {
			menuState = MenuState.ColorsByNumbers;
		}
	}

	public void CloseQuizCategories()
	{
		Show(quizCategories, false);
	}

	public void OpenMiniGamesMenu()
	{
		Show(miniGamesMenu, true);
		menuState = MenuState.Main;
	}

	public void OpenQuizMenu()
	{
		Show(quizMenu, true);
		menuState = MenuState.Quiz;
	}
}
