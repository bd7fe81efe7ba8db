/*
 * Provides one shared set of status descriptions for the router password dialogue, built once as
 * static fields. Each description holds three ErrorSetting entries with the same three keys from
 * UiA.R.B. In _NoError those entries carry null, null and false. Each error variant passes
 * _NoError as its first constructor argument. It then fills the entries with a page-localised text
 * looked up through GetRDEntry, the ssImg_Error_k image and a flag. That flag is true only for
 * _WrongPassword and _WrongCharacterInput.
 */
namespace BELVOLIA.Pages.Card_Network_Speedport_Offline
{
   using ObmeRia.View.Helper;
   using Fendavel.MCommon;
   using static BELVOLIA.Shared.MView.TAHMVMStatic;

   public class CnfRouterPwdDialogueNotifications
   {
      /// <summary>
      /// Static initialisers run in textual order, so this must stay above every field whose
      /// initialiser calls GetRDEntry; declared later, it would still be null when those lookups
      /// run.
      /// </summary>
      private static int? _pageID = (int)BELVOLIA.Shared.View.Helper.PageIDApp.Card_Network_Speedport;

      /// <summary>
      /// This must stay declared before the variants, because each one reads _NoError in its
      /// initialiser; moving it below them would pass null instead.
      /// </summary>
      public static NewErrorDescription _NoError = new NewErrorDescription(null, string.Empty, new[]
        {
           new ErrorSetting(UiA.R.B(74659), null),
           new ErrorSetting(UiA.R.B(74684), null),
           new ErrorSetting(UiA.R.B(74721), false),
        });

      /// <summary>
      /// The third setting is true here, unlike the configuration and TR64 variants below, which
      /// pass false.
      /// </summary>
      public static NewErrorDescription _WrongPassword = new NewErrorDescription(_NoError,
                                                                    UiA.R.B(74738),
                                                                    new[]
        {
           new ErrorSetting(UiA.R.B(74659), GetRDEntry(UiA.R.B(74751))),

           new ErrorSetting(UiA.R.B(74684),
            ImageLoaderExt.GetImageFromEnum(ImagesEnum.ssImg_Error_k)),

           new ErrorSetting(UiA.R.B(74721), true),
        });

      /// <summary>
      /// Differs from _WrongPassword only in the resource key used for its text.
      /// </summary>
      public static NewErrorDescription _WrongCharacterInput = new NewErrorDescription(_NoError,
                                                                    UiA.R.B(74738),
                                                                    new[]
        {
           new ErrorSetting(UiA.R.B(74659), GetRDEntry(UiA.R.B(76305))),

           new ErrorSetting(UiA.R.B(74684),
            ImageLoaderExt.GetImageFromEnum(ImagesEnum.ssImg_Error_k)),

           new ErrorSetting(UiA.R.B(74721), true),
        });

      public static NewErrorDescription _OtherWebConfigurationActive = new NewErrorDescription(_NoError,
                                                                    UiA.R.B(74738),
                                                                    new[]
        {
           new ErrorSetting(UiA.R.B(74659), GetRDEntry(UiA.R.B(76344))),

           new ErrorSetting(UiA.R.B(74684),
            ImageLoaderExt.GetImageFromEnum(ImagesEnum.ssImg_Error_k)),

           new ErrorSetting(UiA.R.B(74721), false),
        });

      public static NewErrorDescription _AAKConfigurationActive = new NewErrorDescription(_NoError,
                                                                    UiA.R.B(74738),
                                                                    new[]
        {
           new ErrorSetting(UiA.R.B(74659), GetRDEntry(UiA.R.B(76399))),

           new ErrorSetting(UiA.R.B(74684),
            ImageLoaderExt.GetImageFromEnum(ImagesEnum.ssImg_Error_k)),

           new ErrorSetting(UiA.R.B(74721), false),
        });

      public static NewErrorDescription _OtherTR64ConfigurationActive = new NewErrorDescription(_NoError,
                                                                    UiA.R.B(74738),
                                                                    new[]
        {
           new ErrorSetting(UiA.R.B(74659), GetRDEntry(UiA.R.B(76444))),

           new ErrorSetting(UiA.R.B(74684),
            ImageLoaderExt.GetImageFromEnum(ImagesEnum.ssImg_Error_k)),

           new ErrorSetting(UiA.R.B(74721), false),
        });

      public static NewErrorDescription _TR64RouterNotAvailable = new NewErrorDescription(_NoError,
                                                                     UiA.R.B(74738),
                                                                     new[]
        {
           new ErrorSetting(UiA.R.B(74659), GetRDEntry(UiA.R.B(76501))),

           new ErrorSetting(UiA.R.B(74684),
            ImageLoaderExt.GetImageFromEnum(ImagesEnum.ssImg_Error_k)),

           new ErrorSetting(UiA.R.B(74721), false),
        });

      public static NewErrorDescription _TR64RouterUnknownError = new NewErrorDescription(_NoError,
                                                                    UiA.R.B(74738),
                                                                    new[]
        {
           new ErrorSetting(UiA.R.B(74659), GetRDEntry(UiA.R.B(76546))),

           new ErrorSetting(UiA.R.B(74684),
            ImageLoaderExt.GetImageFromEnum(ImagesEnum.ssImg_Error_k)),

           new ErrorSetting(UiA.R.B(74721), false),
        });

      /// <summary>
      /// Every text lookup in this class goes through here, so all of them are resolved against the
      /// Card_Network_Speedport page ID rather than the page that shows them.
      /// </summary>
      private static object GetRDEntry(string key)
      {
         // Runs during static initialisation, so the language resource manager must already be
         // available when this class is first touched.
         return ViewModelFactory.LanguageResourceManager.GetRDEntry(_pageID, key);
      }
   }
}
