/*
 * Button handlers that set the localization's current language: Ru picks entry 1 and En picks
 * entry 0 of the configured available languages, so that list needs at least two entries.
 */
using UnityEngine;

namespace GameToolkit.Localization
{
    public class SetLanguage : MonoBehaviour
    {
        public GameObject ruFader;
        public GameObject enFader;

        public void Ru()
        {
            Localization.Instance.CurrentLanguage = LocalizationSettings.Instance.AvailableLanguages[1];
        }

        public void En()
        {
            Localization.Instance.CurrentLanguage = LocalizationSettings.Instance.AvailableLanguages[0];
        }
    }
}
