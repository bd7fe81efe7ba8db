/*
 * Holds the bindable state and commands for a WPF card that shows a data volume, its usage
 * progress, the remaining time, roaming cost and volume notifications. Each shown value is wrapped
 * in an MViewType so the view can bind to it. The constructor fills labels from the resource
 * manager, starts the values empty or zero, and collapses the optional sections. Three routed
 * commands are paired with handlers through CommandBinding objects. Each handler hands its work to
 * the object returned by vml, so what a button actually does is decided there.
 */
using System;
using System.Timers;
using System.Web;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using ObmeRia;
using ObmeRia.MView.BaseClasses;
using ObmeRia.MView.DatabindingHelper;
using ObmeRia.View.Helper;
using ImagesEnum = ObmeRia.View.Helper.ImagesEnum;

namespace BELVOLIA
{
    namespace OM2bPages
    {
        namespace Card_Apollo
        {
            /// <summary>
            /// View model for the card; it adds no logic of its own on top of VMPageBase beyond
            /// building its bindable values and sending commands on to vml.
            /// </summary>
            internal class VMCardApollo : VMPageBase
            {

                #region Declarations

                /// <summary>
                /// Sets up the first state before any data arrives: labels are filled, values are
                /// empty strings or zero, and the spinner, notification, roaming, order and Apollo
                /// data sections are all collapsed.
                /// </summary>
                public VMCardApollo()
                {
                    pageTitel = new MViewType<string>(LORRAVEXResourceManager.GetString_online_manager("card_apollo_title_ApolloCard"));

                    headerCapitation = new MViewType<string>(LORRAVEXResourceManager.GetString_online_manager("card_apollo_label_DataVolume"));
                    headerConnection = new MViewType<string>(LORRAVEXResourceManager.GetString_online_manager("card_apollo_label_Connection"));

                    CircularProgressVisibility = new MViewType<Visibility>(Visibility.Collapsed);

                    dataVolumen = new MViewType<string>("");
                    progressUsedDataVolumen = new MViewType<string>("");
                    progressDataVolumen = new MViewType<string>("");
                    progressCurrentValueUnit = new MViewType<string>(string.Empty);
                    progressMaxValueUnit = new MViewType<string>(string.Empty);
                    pdataVolumen = new MViewType<double>(0);
                    pusedDataVolumen = new MViewType<double>(0);
                    // BlueBrush is an instance field initializer, and those run before the
                    // constructor body, so it is already set here; if it were set inside the
                    // constructor after this line, the progress color would start as null.
                    progressColor = new MViewType<Brush>(BlueBrush);

                    remainingTimeLable = new MViewType<string>(LORRAVEXResourceManager.GetString_online_manager("card_apollo_label_remainingTimeLable"));
                    remainingTime = new MViewType<string>(String.Empty);
                    dataVolumenLable = new MViewType<string>(LORRAVEXResourceManager.GetString_online_manager("card_apollo_label_monthlyDataVolume"));
                    remainingDataVolumenLable = new MViewType<string>(LORRAVEXResourceManager.GetString_online_manager("card_apollo_label_remainingDataVolume"));

                    // The roaming header text comes from the resource key for a second header, not
                    // from a roaming-specific key.
                    roamingCostLabel = new MViewType<string>(LORRAVEXResourceManager.GetString_online_manager("card_apollo_label_second_header"));

                    // Both "last checked" labels read from the IdentityAuthorization resource set,
                    // while the other labels use the online resource set.
                    updateTimeLable = new MViewType<string>(LORRAVEXResourceManager.GetString_IdentityAuthorization_manager("connection_negative_lastChecked"));

                    remainingDataVolumen = new MViewType<string>(String.Empty);
                    updateTime = new MViewType<string>(String.Empty);

                    roamingCost = new MViewType<string>(String.Empty);
                    roamingUpdateTimeLabel = new MViewType<string>(LORRAVEXResourceManager.GetString_IdentityAuthorization_manager("connection_negative_lastChecked"));

                    // A CommandBinding only takes effect once the view adds it to some element's
                    // CommandBindings; otherwise the routed command never reaches this handler.
                    BindingCMDBtn_Consent_80_Percent_OK = new CommandBinding(CMDBtn_Consent_80_Percent_OK, CMDBtn_Consent_80_Percent_OK_Executed);

                    BindingCMDBtn_Order_DataVolumen = new CommandBinding(CMDBtn_Order_DataVolumen, CMDBtn_Order_DataVolumen_Executed);

                    BindingCMDBtn_ApolloDataAvailable = new CommandBinding(CMDBtn_ApolloDataAvailable, CMDBtn_ApolloDataAvailable_Executed);

                    VolumenNotificationVisibility = new MViewType<Visibility>(Visibility.Collapsed);
                    // This label is looked up through GetString_OnlineManager, a different
                    // accessor from the GetString_online_manager used everywhere else.
                    VolumenNotificationHyperlinkBtnLabel = new MViewType<string>(LORRAVEXResourceManager.GetString_OnlineManager("more"));
                    Btn_Order_DataVolumen_Normal_Visibility = new MViewType<Visibility>(Visibility.Collapsed);
                    // Of the notification's buttons, only the consent button starts visible, and
                    // its text is the 80 percent message set below. The notification as a whole
                    // stays collapsed until VolumenNotificationVisibility is changed.
                    Btn_Consent_80_Percent_OK_Visibility = new MViewType<Visibility>(Visibility.Visible);
                    VolumennotificationText = new MViewType<string>(LORRAVEXResourceManager.GetString_online_manager("volume_notification_optional_order_80_percent_arrived"));
                    VolumenNotificationImageSource = new MViewType<ImageSource>(ImageLoaderExt.GetImageFromEnum(ImagesEnum.VolumenNotificationWarningExcl));

                    RoamingVisibility = new MViewType<Visibility>(Visibility.Collapsed);
                    RoamingImageSource = new MViewType<ImageSource>(ImageLoaderExt.GetImageFromEnum(ImagesEnum.RoamingPhone));

                    ApolloData_Visibility = new MViewType<Visibility>(Visibility.Collapsed);
                    Btn_Order_DataVolumen_TotalCharge_Visibility = new MViewType<Visibility>(Visibility.Collapsed);

                    ApolloDataAvailableImageSource = new MViewType<ImageSource>(ImageLoaderExt.GetImageFromEnum(ImagesEnum.MagentaGigaKombiPhone));
                    ApolloDataAvailableContentHeaderText = new MViewType<string>(LORRAVEXResourceManager.GetString_online_manager("apolloSummary_currently_useable_data_label"));
                    ApolloDataAvailableContentSublineText = new MViewType<string>(LORRAVEXResourceManager.GetString_online_manager("apolloSummary_questions_to_data_volumes_and_rates_label"));
                }

                #endregion

                #region Properties

                /// <summary>
                /// Each access calls the base class lookup for the companion object; every command
                /// handler in this class goes through it.
                /// </summary>
                public VMLCardApollo vml
                {
                    get { return GetVML<VMLCardApollo>(); }
                }

                #region Texts


                public MViewType<string> pageTitel { get; set; }
                public MViewType<string> headerCapitation { get; set; }
                public MViewType<string> headerConnection { get; set; }

                public MViewType<Visibility> CircularProgressVisibility { get; set; }

                /// <summary>
                /// Numeric values for the progress bar: the total volume and the used volume. The
                /// string properties below hold the texts shown for them.
                /// </summary>
                public MViewType<double> pdataVolumen { get; set; }

                public MViewType<double> pusedDataVolumen { get; set; }

                public MViewType<string> progressUsedDataVolumen { get; set; }
                public MViewType<string> progressDataVolumen { get; set; }
                public MViewType<string> progressMaxValueUnit { get; set; }
                public MViewType<string> progressCurrentValueUnit { get; set; }
                public MViewType<string> dataVolumen { get; set; }
                public MViewType<Brush> progressColor { get; set; }
                public MViewType<string> remainingTimeLable { get; set; }
                public MViewType<string> remainingTime { get; set; }
                public MViewType<string> dataVolumenLable { get; set; }
                public MViewType<string> remainingDataVolumenLable { get; set; }
                public MViewType<string> remainingDataVolumen { get; set; }
                public MViewType<string> updateTimeLable { get; set; }
                public MViewType<string> updateTime { get; set; }

                /// <summary>
                /// Direct reference to a view control, unlike the other members, which are bindable
                /// wrappers. Only code in this assembly can set it.
                /// </summary>
                public ProgressBar ApolloProgress { get; internal set; }

                public MViewType<Visibility> RoamingVisibility { get; set; }
                public MViewType<ImageSource> RoamingImageSource { get; set; }
                public MViewType<string> roamingCostLabel { get; set; }
                public MViewType<string> roamingCost { get; set; }
                public MViewType<string> roamingUpdateTimeLabel { get; set; }

                public MViewType<Visibility> VolumenNotificationVisibility { get; set; }
                public MViewType<Visibility> Btn_Consent_80_Percent_OK_Visibility { get; set; }
                public MViewType<Visibility> Btn_Order_DataVolumen_Normal_Visibility { get; set; }
                public MViewType<Visibility> Btn_Order_DataVolumen_TotalCharge_Visibility { get; set; }
                public MViewType<ImageSource> VolumenNotificationImageSource { get; set; }
                public MViewType<string> VolumennotificationText { get; set; }

                /// <summary>
                /// Pairs the static consent command with the handler below; it is built in the
                /// constructor and cannot be replaced from outside.
                /// </summary>
                public CommandBinding BindingCMDBtn_Consent_80_Percent_OK { get; private set; }

                /// <summary>
                /// Ignores the sender and the parameter and only forwards the consent action.
                /// </summary>
                public void CMDBtn_Consent_80_Percent_OK_Executed(object sender, ExecutedRoutedEventArgs e)
                {
                    vml.CMDBtn_Consent_80_Percent_OK();
                }

                public MViewType<Visibility> ApolloData_Visibility { get; set; }
                public MViewType<ImageSource> ApolloDataAvailableImageSource { get; set; }
                public MViewType<string> ApolloDataAvailableContentHeaderText { get; set; }
                public MViewType<string> ApolloDataAvailableContentSublineText { get; set; }

                public CommandBinding BindingCMDBtn_ApolloDataAvailable { get; private set; }

                /// <summary>
                /// Forwards to the vml method whose name says it opens a browser; the command
                /// parameter is not used.
                /// </summary>
                public void CMDBtn_ApolloDataAvailable_Executed(object sender, ExecutedRoutedEventArgs e)
                {
                    vml.CMB_ApolloDataAvailableOpenBrowser();
                }

            #endregion

            #region Hyperlink-Button

            public MViewType<string> VolumenNotificationHyperlinkBtnLabel { get; set; }

            #endregion

            #region CommandBtn 

            /// <summary>
            /// The commands are static, so one RoutedCommand instance is shared by every card; each
            /// instance's CommandBinding ties it to that instance's handlers.
            /// </summary>
            public static readonly RoutedCommand CMDBtn_Consent_80_Percent_OK = new RoutedCommand("CMDBtn_Consent_80_Percent_OK", typeof(VMCardApollo));

            public static readonly RoutedCommand CMDBtn_ApolloDataAvailable = new RoutedCommand("CMDBtn_ApolloDataAvailable", typeof(VMCardApollo));


            #endregion

            public static readonly RoutedCommand CMDBtn_Order_DataVolumen = new RoutedCommand("CMDBtn_Order_DataVolumen", typeof(VMCardApollo));
            public CommandBinding BindingCMDBtn_Order_DataVolumen { get; private set; }

            /// <summary>
            /// The only handler that reads its command parameter, which picks the kind of order to
            /// pass on.
            /// </summary>
            public void CMDBtn_Order_DataVolumen_Executed(object sender, ExecutedRoutedEventArgs e)
            {
                // Default value passed on when the parameter cannot be read as the order action
                // enum.
                CMDApolloOrderAction action = CMDApolloOrderAction.Unknown;
                try
                {
                    // Unboxing fails if the parameter is null or is not a boxed value of this enum
                    // type, for example a plain string from XAML. The exception is swallowed, so
                    // the order call still happens, with Unknown.
                    action = (CMDApolloOrderAction)e.Parameter;
                }
                catch (Exception)
                {
                }
                vml.CMDBtn_OrderDataVolume(action);
            }

            #endregion

            /// <summary>
            /// Both brushes are parsed once per instance from ARGB hex strings by BrushConverter.
            /// They are public fields, not bindable wrappers, so changing them does not by itself
            /// update the view.
            /// </summary>
            public System.Windows.Media.Brush MagentaBrush = (System.Windows.Media.Brush)new System.Windows.Media.BrushConverter().ConvertFromString("#FFE20074");
            /// <summary>
            /// The starting progress color in the constructor uses this brush.
            /// </summary>
            public System.Windows.Media.Brush BlueBrush = (System.Windows.Media.Brush)new System.Windows.Media.BrushConverter().ConvertFromString("#FF323299");

            }
        }
    }
}
