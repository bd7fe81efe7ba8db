/*
 * Holds one resource dictionary per wizard page and a table from each page ID, as an integer, to a
 * name. Each name is spelled exactly like the matching dictionary property. Because Dictionary.Add
 * throws on a repeated key, each page ID can appear only once.
 */
using ObmeRia.MView.Helper;

namespace WizOM2b_ConnectionNS.Shared.View.Helper
{
    public class WizOM2b_ConnectionResourceContainer : BaseLanguageResourceContainer
    {
        public System.Collections.Generic.Dictionary<int, string> Enum2PropNameTranslation;

        public System.Windows.ResourceDictionary PageWLAN_SSID { get; private set; }
        public System.Windows.ResourceDictionary PageWLAN_Password { get; private set; }

        public WizOM2b_ConnectionResourceContainer()
        {
            Enum2PropNameTranslation = new System.Collections.Generic.Dictionary<int, string>();

            Enum2PropNameTranslation.Add((int)PageIDWizOM2b_Connection.PageWLAN_SSID, "PageWLAN_SSID");
            Enum2PropNameTranslation.Add((int)PageIDWizOM2b_Connection.PageWLAN_Password, "PageWLAN_Password");
        }
    }

}
