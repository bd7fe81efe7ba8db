/*
 * Holds one ResourceDictionary for each of six named screen areas, plus a lookup from integer keys
 * to the names of those same properties. The dictionaries can only be set from inside the class.
 */
using System.Collections.Generic;
using System.Windows;
using ObmeRia.MView.Helper;

namespace BELVOLIA.Shared.View.Helper
{
    public class LORRAVEXLanguageResourceContainer: BaseLanguageResourceContainer
    {
        public ResourceDictionary NavigLeft { get; private set; }
        public ResourceDictionary WindowMain { get; private set; }
        public ResourceDictionary Card_Network_Speed_Pwd { get; private set; }
        public ResourceDictionary Card_Settings_Hotspot { get; private set; }
        public ResourceDictionary PageOM2b_Settings { get; private set; }
        public ResourceDictionary PageCnfWLANProfileManual { get; private set; }

        public Dictionary<int, string> Enum2PropNameTranslation;

        public LORRAVEXLanguageResourceContainer()
        {
            // Each key maps to the exact text of one property declared above. Dictionary.Add
            // throws on a duplicate key, so every number may appear only once. Renaming a property
            // also needs its string changed here.
            Enum2PropNameTranslation = new Dictionary<int, string>();

            Enum2PropNameTranslation.Add(3, "NavigLeft");
            Enum2PropNameTranslation.Add(50, "WindowMain");
            Enum2PropNameTranslation.Add(205, "Card_Network_Speed_Pwd");
            Enum2PropNameTranslation.Add(212, "Card_Settings_Hotspot");
            Enum2PropNameTranslation.Add(236, "PageOM2b_Settings");
            Enum2PropNameTranslation.Add(51, "PageCnfWLANProfileManual");
        } 
    }
}
