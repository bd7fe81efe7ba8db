/*
 * Defines the error and hint notifications for the router WLAN page as static NewErrorDescription
 * values. Each one pairs a field name (SSID, key, Encryption or empty) with settings such as the
 * notification text, the notification image and per-field brush flags. NoError sets all of these
 * to null or false. Every other description passes NoError as its first argument and lists only
 * the settings it changes. Notification texts come from the language resource manager under this
 * page's ID, and they are fetched once while the class's static fields are initialized.
 */
using System;

using ObmeRia.View.Helper;
using WizConnectionNS.Shared.MView;
using WizConnectionNS.Shared.View.Helper;

namespace WizConnectionNS.Pages.PageCnfRouterWLAN2
{
	// Kodefabrik Visual Studio 2010 Macro zum Erstellen von Aufzählungen und Notifications
	// Basis .xlsx: Control_List_DlgCConfigureWizardPage
	// (Alle vorhandenen Aufzählungen und Notifications werden ersetzt)

	//-------------------------
	//-------------------------
	// Error notifications class
	public class CnfRouterWLANDialogueNotifications
	{
		private static object GetRDEntry(string key)
		{
			// Looks up a text for this page in the resource manager. C# runs static field
			// initializers in textual order, so _pageID is set before NoKey and the later fields
			// call this method. Moving _pageID below them would pass null as the page ID.
			return WizConnectionVMStatic.ViewModelFactory.LanguageResourceManager.GetRDEntry(_pageID, key);
		}
		//-------------------------
		// Fields for Resource manager:
		private static Nullable<int> _pageID = (int)PageIDWizConnection.PageCnfRouterWLAN2;	// PageID				// Eindeutige, fortlaufende Zahl
		//-------------------------
		// Basic error notifications
		public static NewErrorDescription NoError = new NewErrorDescription(null, "", new ErrorSetting[] { 
		    new ErrorSetting("notification", null), 
		    new ErrorSetting("notification_image", null), 
		    new ErrorSetting("Encryption_brush", false), 
		    new ErrorSetting("key_brush", false),
		    new ErrorSetting("SSID_brush", false)
		});                                                        

        /// <summary>
        /// A missing key marks the key field brush and shows the error image. NoKey, NoSSID,
        /// SSIDNotFound and RouterWrongEncryption each set their own field's brush to true.
        /// </summary>
        public static NewErrorDescription NoKey = new NewErrorDescription(NoError, "key", new ErrorSetting[] { 
		    new ErrorSetting("notification", GetRDEntry("Error_NoKey")), 
            new ErrorSetting("key_brush", true),
		    new ErrorSetting("notification_image", ImagesEnum.InfoError)
        });                                                        

        public static NewErrorDescription NoSSID = new NewErrorDescription(NoError, "SSID", new ErrorSetting[] { 
		    new ErrorSetting("notification", GetRDEntry("Error_NoSSID")), 
            new ErrorSetting("SSID_brush", true),
		    new ErrorSetting("notification_image", ImagesEnum.InfoError)
        });

        /// <summary>
        /// SSIDNotFound carries the same settings as NoSSID and differs only in the resource text
        /// key.
        /// </summary>
        public static NewErrorDescription SSIDNotFound = new NewErrorDescription(NoError, "SSID", new ErrorSetting[] { 
		    new ErrorSetting("notification", GetRDEntry("Error_SSIDNotFound")), 
            new ErrorSetting("SSID_brush", true), 
            new ErrorSetting("notification_image",ImagesEnum.InfoError)
        });                                                        

        /// <summary>
        /// This SSID input hint sets no brush and uses the note image instead of the error image,
        /// like SSIDMaxChars, so the field itself is not marked.
        /// </summary>
        public static NewErrorDescription WrongSSIDInput = new NewErrorDescription(NoError, "SSID", new ErrorSetting[] { 
		    new ErrorSetting("notification", GetRDEntry("Error_WrongSSIDInput")),  
            new ErrorSetting("notification_image", ImagesEnum.InfoNote)
        });                                                        

        public static NewErrorDescription RouterWrongEncryption = new NewErrorDescription(NoError, "Encryption", new ErrorSetting[] { 
		    new ErrorSetting("notification", GetRDEntry("Error_RouterWrongEncryption")), 
            new ErrorSetting("Encryption_brush",true),
		    new ErrorSetting("notification_image", ImagesEnum.InfoError)
        });

        // notification to show max characters
        public static NewErrorDescription SSIDMaxChars = new NewErrorDescription(NoError, "SSID", new ErrorSetting[] { 
		    new ErrorSetting("notification_image", ImagesEnum.InfoNote), 
		    new ErrorSetting("notification", GetRDEntry("SSIDMaxChars"))
        });

        /// <summary>
        /// KeyTooLong, InvalidKey, KeyTooShort and InvalidWEPKey set key_brush and also
        /// notification_brush, a setting that NoError does not list.
        /// </summary>
        public static NewErrorDescription KeyTooLong = new NewErrorDescription(NoError, "key", new ErrorSetting[] { 
		    new ErrorSetting("notification", GetRDEntry("Error_WPA_WPA2KeyLengthTooLong")), 
		    new ErrorSetting("notification_brush", true), 
		    new ErrorSetting("notification_image", ImagesEnum.InfoError),   
            new ErrorSetting("key_brush", true)
        });

        public static NewErrorDescription InvalidKey = new NewErrorDescription(NoError, "key", new ErrorSetting[] { 
		    new ErrorSetting("notification", GetRDEntry("Error_WPA_WPA2InvalidPassphrase")), 
		    new ErrorSetting("notification_brush", true), 
		    new ErrorSetting("notification_image", ImagesEnum.InfoError),   
            new ErrorSetting("key_brush", true)
        });                                                        

        public static NewErrorDescription KeyTooShort = new NewErrorDescription(NoError, "key", new ErrorSetting[] { 
		    new ErrorSetting("notification", GetRDEntry("Error_WPA_WPA2KeyLengthTooShort")), 
		    new ErrorSetting("notification_brush", true), 
		    new ErrorSetting("notification_image", ImagesEnum.InfoError),   
            new ErrorSetting("key_brush", true)
        });                                                        
        public static NewErrorDescription InvalidWEPKey = new NewErrorDescription(NoError, "key", new ErrorSetting[] { 
		    new ErrorSetting("notification", GetRDEntry("Error_InvalidWEPKey")), 
		    new ErrorSetting("notification_brush", true), 
		    new ErrorSetting("notification_image", ImagesEnum.InfoError),   
            new ErrorSetting("key_brush", true)
        });
		/// <summary>
		/// Sets only the notification to null and leaves images and brushes out of its list.
		/// </summary>
		public static NewErrorDescription CleanupNotification = new NewErrorDescription(NoError, "", new ErrorSetting[] {
            new ErrorSetting("notification", null)
        }); 

    }
}
