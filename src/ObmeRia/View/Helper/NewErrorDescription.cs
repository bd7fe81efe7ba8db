/*
 * Describes how the UI presents an error: a set of keyed settings plus the key of the control that
 * should take focus. ErrorSetting pairs a non-empty key with any value, and NewErrorDescription
 * copies these pairs into a dictionary on construction, turning ImagesEnum values into loaded
 * images, then answers key lookups and focus checks. DefaultValues refers to another description,
 * or to the instance itself when none is given.
 */
using System;
using System.Collections.Generic;

namespace ObmeRia.View.Helper
{
    public class ErrorSetting
    {
        public string settingKey { get; set; }
        public object settingValue { get; set; }

        /// <summary>
        /// Throws ArgumentException for a null or empty key; a null value is allowed.
        /// </summary>
        public ErrorSetting(string key, object val)
        {
            if (key == null || String.Empty == key)
            {
                throw new ArgumentException("Empty setting key given!");
            }

            this.settingKey = key;
            this.settingValue = val;
        }
    }

    public class NewErrorDescription
    {
        #region data

        // the setting keys the WLAN profile descriptions (the main program's VMLOM2Helper) set
        public const string CReserveWLANProfileKeyEmpty = "ReserveWLANProfileKeyEmpty";
        public const string CReserveImageElementName = "ReserveImageElementName";
        public const string CEnableWaitingCursor = "EnableWaitingCursor";
        public const string CSetErrorMarks = "SetErrorMarks";
        public const string CMarkFieldSSID = "MarkFieldSSID";

        /// <summary>
        /// Refers to the instance itself when no defaults are passed, so it is never null after
        /// construction.
        /// </summary>
        public NewErrorDescription DefaultValues;
        public string strErrorKey;
        private string _focus_key;
        private Dictionary<string, object> _dict;

        #endregion data
        #region construct
        public NewErrorDescription(NewErrorDescription defValues, string focus, params ErrorSetting[] set)
        {
            this.DefaultValues = defValues != null ? defValues : this;
            this.Init(focus, set);
        }
        #endregion construct
        #region methods
        /// <summary>
        /// Dictionary.Add throws ArgumentException when two settings share a key, so each key may
        /// appear only once in set.
        /// </summary>
        private void Init(string focus, params ErrorSetting[] set)
        {
            this._dict = new Dictionary<string, object>();
            this._focus_key = focus;

            foreach (ErrorSetting item in set)
            {
                // The exact-type test matches only a boxed ImagesEnum; the converted image is
                // written back into the caller's ErrorSetting object as well as into the
                // dictionary.
                if (item.settingValue != null && item.settingValue.GetType() == typeof(ImagesEnum))
                {
                    item.settingValue = ImageLoaderExt.GetImageFromEnum((ImagesEnum?)item.settingValue);
                }// it's ImagesEnum

                this._dict.Add(item.settingKey, item.settingValue);
            }
        }// method
        #endregion methods


        /// <summary>
        /// Plain string equality, case-sensitive; a null focus key matches a null controlKey.
        /// </summary>
        public bool ThisGetsFocus(String controlKey)
        {
            return controlKey == this._focus_key;
        }

        public bool contains_key(String key)
        {
            return this._dict.ContainsKey(key);
        }

        /// <summary>
        /// Returns null both for a missing key and for a key stored with a null value; use
        /// contains_key to tell the two apart.
        /// </summary>
        public object key_exists(String key)
        {
            if (!this._dict.ContainsKey(key))
            {
                return null;
            }

            return this._dict[key];
        }
    }
}
