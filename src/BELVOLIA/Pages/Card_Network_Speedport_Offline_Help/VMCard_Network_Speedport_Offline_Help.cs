/*
 * View model of the offline help page. It builds a fixed two-entry help list, and each entry has a
 * resource text and two images. It also sets a resource-based page title and an empty list count.
 * Its logic object is resolved through GetVML.
 */
namespace BELVOLIA.Pages.Card_Network_Speedport_Offline_Help
{
   using System.Windows.Media;
   using ObmeRia.MView;
   using ObmeRia.MView.BaseClasses;
   using ObmeRia.MView.DatabindingHelper;
   using ObmeRia.View.Helper;
   using BELVOLIA.Shared.View.Helper;

   /// <summary>
   /// Card_Network_Speedport_Offline_Help ViewModel Class
   /// </summary>
   internal class VMCard_Network_Speedport_Offline_Help : VMPageBase
   {
      public VMCard_Network_Speedport_Offline_Help()
      {
         // Both entries are created here once; nothing in this class adds or removes items later.
         this.HelpList = new CustomObservableCollection<ObmeRia.MView.DatabindingHelper.MViewType<OM2ListItem>>
                            {
                                new ObmeRia.MView.DatabindingHelper.MViewType<OM2ListItem>(
                                        new OM2ListItem(
                                            Fendavel.MCommon.UiA.R.B(76004), 
                                            ImageLoaderExt.GetImageFromEnum(ImagesEnum.ssImg_CL), 
                                            ImageLoaderExt.GetImageFromEnum(ImagesEnum.ssImg_CR)))
                                ,
                               new ObmeRia.MView.DatabindingHelper.MViewType<OM2ListItem>(
                                        new OM2ListItem(
                                            Fendavel.MCommon.UiA.R.B(76045), 
                                            ImageLoaderExt.GetImageFromEnum(ImagesEnum.ssImg_UL), 
                                            ImageLoaderExt.GetImageFromEnum(ImagesEnum.ssImg_UR)))
                            };

         // The title comes from a resource string rather than staying empty.
         this.pageTitel = new MViewType<string>(Fendavel.MCommon.UiA.R.B(76070));
         // Starts as an empty string; this class never updates it.
         this.listCount = new MViewType<string>(string.Empty);
      }

      /// <summary>
      /// Gets  the Page specific viewModel Logic
      /// </summary>
      public new VMLCard_Network_Speedport_Offline_Help vml
      {
         // The new modifier hides the base member, so callers typed as this class get the
         // page-specific logic type.
         get { return this.GetVML<VMLCard_Network_Speedport_Offline_Help>(); }
      }

      /// <summary>
      /// Gets or Sets the pageTitel Property.
      /// </summary>
      public MViewType<string> pageTitel { get; set; }

      public MViewType<string> listCount { get; set; }

      /// <summary>
      /// Not initialised in the constructor, so it stays null until assigned from outside.
      /// </summary>
      public MViewType<ImageSource> BackgroundImageSrc { get; set; }

      public CustomObservableCollection<MViewType<OM2ListItem>> HelpList { get; set; }

      /// <summary>
      /// Also null until assigned, so bindings must tolerate a missing selection.
      /// </summary>
      public MViewType<MViewType<OM2ListItem>> SelectedHelp { get; set; }

   }
}
