/*
 * At start, replaces the attached Text's content with the localized string for StrKey; a null or
 * empty key leaves it unchanged.
 */
using UnityEngine;
using UnityEngine.UI;

namespace MatchGame.MatchEditor
{
    public class EditorUIText : MonoBehaviour
    {
        public string StrKey;

        // Use this for initialization
        void Start()
        {
            if (!string.IsNullOrEmpty(StrKey))
            {
                GetComponent<Text>().text = EditorLocalizationManager.GetInstance().Str(StrKey);
            }
        }
    }
}
