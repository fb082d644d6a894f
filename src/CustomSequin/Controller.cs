/*
 * Holds inspector references to the game manager, the importer and the main menu, and hides the
 * menu when the scene starts.
 */
namespace CustomSequin
{
    using UnityEngine;

    public class Controller : MonoBehaviour
    {
        public GameManager gameManager;
        public PictureImporter picImporter;

        public GameObject MainMenu;

        // Use this for initialization
        void Start()
        {
            MainMenu.SetActive(false);
        }

         void Update ()
        {
            
        }
    }
}
