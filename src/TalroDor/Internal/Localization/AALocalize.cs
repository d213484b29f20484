/*
 * Translates a TextMeshPro label's own text once, at Start, using that text as the lookup term,
 * then applies the chosen I2 case modification and writes the result back to the label.
 */
using UnityEngine;
using I2.Loc;
using TMPro;

namespace TalroDor.Internal.Localization
{
    public class AALocalize : MonoBehaviour
    {
        public TMP_Text text;
        public Localize.TermModification termModification;
        private void Start()
        {
            // With no label assigned there is nothing to translate.
            if (text == null) return;
            string translation = AALocalizationManager.Translate(text.text);
            switch (termModification)
            {
                case Localize.TermModification.ToUpper:translation= translation.ToUpper();break;
                case Localize.TermModification.ToLower:translation = translation.ToLower();break;
                case Localize.TermModification.ToUpperFirst:translation = GoogleTranslation.UppercaseFirst(translation);break;
                case Localize.TermModification.ToTitle:translation = GoogleTranslation.TitleCase(translation);break;
                // Any other modification leaves the translation as Translate returned it.
                default:
                    break;
            }

            text.SetText(translation);
        }
    }
}
