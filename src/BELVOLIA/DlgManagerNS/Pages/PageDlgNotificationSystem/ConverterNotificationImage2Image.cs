/*
 * Maps a NotificationIconType to an image for WPF binding. Convert tries the default image for
 * None, then a custom image for values at or above CustomImage, then the static lookup table
 * through the two private helpers, and finally the same default image. A null value or one of
 * another type gives null at once. The table is static and is only read after initialization here,
 * so all converter instances share it. ConvertBack is unsupported.
 */
using System;
using System.Collections.Generic;
using System.Windows.Data;
using System.Windows.Media;
using ObmeRia.View.Helper;
using NotificationSystem;

namespace DlgManagerNS.Pages.PageDlgNotificationSystem
{
    /// <summary>
    /// Holds no per-instance state; all data lives in the static table, so any instance gives the
    /// same results.
    /// </summary>
    class ConverterNotificationImage2Image : IValueConverter
    {
        /// <summary>
        /// Order of checks matters: None never reaches the table, and a custom image wins over a
        /// table entry. Example: a value at or above CustomImage for which CustomImageLoader
        /// returns null still gets a table lookup. If it has no entry there either, it ends with
        /// the OperatorAnsagehinweis image.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)

        {
            // The as-cast to a nullable enum gives null for a null value or for any object that is
            // not a boxed NotificationIconType, so bindings of other types return null instead of
            // throwing.
            var id = value as NotificationIconType?;

            if (!id.HasValue)
            {
                return null;
            }

            // None is answered before the range test and the table, and it uses the same image as
            // the final fallback, so None and unmapped values look alike.
            if (id == NotificationIconType.None)
            {
                return ImageLoaderExt.GetImageFromEnum(ImagesEnum.OperatorAnsagehinweis);
            }

            // Lifted comparison on the nullable. It relies on the enum's numeric order and treats
            // CustomImage and every value above it as custom; values below it skip the custom
            // loader entirely.
            if (id >= NotificationIconType.CustomImage)
            {
                // id.Value cannot throw here because HasValue was checked above.
                var image = CustomImageLoader.GetCustomImage(id.Value);
                // A null from the custom loader is not final. Control falls through to the table,
                // so a custom-range value that also has a table entry can still be shown.
                if (image != null)
                {
                    return image;
                }
            }
            // Gives null when the value has no table entry or the loader returns null, and that
            // sends control on to the fallback below.
            var drawingImage = GetImageFromNotificationIconType(id.Value);
            // A null from the loader is treated like a missing entry and also ends in the default
            // image.
            if (drawingImage != null)
            {
                return drawingImage;
            }
            // If we couldn't find any matching image, we will fall back to default icon
            return ImageLoaderExt.GetImageFromEnum(ImagesEnum.OperatorAnsagehinweis);
        }

        /// <summary>
        /// Images cannot be turned back into icon types, so a two-way binding that writes back
        /// fails here.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Chains the table lookup and the image loader, so null means either that the table had no
        /// entry or that the loader returned null.
        /// </summary>
        private DrawingImage GetImageFromNotificationIconType(NotificationIconType iconType)
        {
            var imageEnum = GetImageEnumFromNotificationIconType(iconType);
            // A miss is passed up as null rather than as a default, so Convert alone decides the
            // fallback image.
            if (!imageEnum.HasValue)
            {
                return null;
            }
            // The same static loader that Convert uses for its default image, so table images and
            // the fallback come from one source.
            return ImageLoaderExt.GetImageFromEnum(imageEnum.Value);
        }

        /// <summary>
        /// TryGetValue avoids the KeyNotFoundException that an indexer would raise for unmapped
        /// values, and turns a miss into a null nullable.
        /// </summary>
        private ImagesEnum? GetImageEnumFromNotificationIconType(NotificationIconType image)
        {
            ImagesEnum imageEnum;
            if (_notificationIconTypeToImagesEnum.TryGetValue(image, out imageEnum))
            {
                return imageEnum;
            }
            return null;
        }

        /// <summary>
        /// One entry per icon type. The collection initializer calls Add, so a repeated key would
        /// throw while the class's static fields initialize, and the converter could not be used at
        /// all. Image values may repeat: UnitDiasablebOn serves both RadioDisabled and CryptObj,
        /// and OperatorAnsagehinweis, the default image in Convert, is also the entry for
        /// Telephone. Icon types missing here, apart from None and found custom images, get that
        /// default.
        /// </summary>
        private static Dictionary<NotificationIconType, ImagesEnum> _notificationIconTypeToImagesEnum = new Dictionary
            <NotificationIconType, ImagesEnum>
        {
            {NotificationIconType.AcceptCall, ImagesEnum.CallSystemTelephone},
            {NotificationIconType.AcceptVideoCall, ImagesEnum.CallSystemVideophone},
            {NotificationIconType.GroupCall, ImagesEnum.CallSystemGroupCall},
            {NotificationIconType.PrivateCall, ImagesEnum.CallSystemPrivateCall},
            {NotificationIconType.TelephoneCall, ImagesEnum.CallSystemTelephoneCall},
            {NotificationIconType.Telephone, ImagesEnum.OperatorAnsagehinweis},
            {NotificationIconType.TelephoneDisabled, ImagesEnum.ConnectionStatus2},
            {NotificationIconType.TelephoneDisabled2, ImagesEnum.ConnectionStatus1},
            {NotificationIconType.TelephoneRequest, ImagesEnum.CallSystemTelephoneRequest},
            {NotificationIconType.VideoCall, ImagesEnum.CallSystemVideoCall},
            {NotificationIconType.VirtualSession, ImagesEnum.CallLogLightBlue1},
            {NotificationIconType.VirtualSessionRequest, ImagesEnum.CT},
            {NotificationIconType.Videophone, ImagesEnum.OperatorVideophoneSmall},
            {NotificationIconType.VideophoneDisabled, ImagesEnum.OperatorPhoneOff},
            {NotificationIconType.VideophoneDisabled2, ImagesEnum.OperatorPhone},
            {NotificationIconType.VideophoneRequest, ImagesEnum.CallSystemVideophoneRequest},
            {NotificationIconType.Radio, ImagesEnum.Radio},
            {NotificationIconType.RadioDisabled, ImagesEnum.UnitDiasablebOn},
            {NotificationIconType.RadioDisabled2, ImagesEnum.Voice},
            {NotificationIconType.RadioRequest, ImagesEnum.CallSystemRadio},
            {NotificationIconType.RadioGroupCall, ImagesEnum.CallSystemRadioGroupCall},
            {NotificationIconType.Error, ImagesEnum.LinkStateArrowDown},
            {NotificationIconType.ErrorLevel1, ImagesEnum.Validationwarning},
            {NotificationIconType.ErrorLevel2, ImagesEnum.SimWarnung},
            {NotificationIconType.ErrorLevel3, ImagesEnum.LogLevelNormalHigh},
            {NotificationIconType.ErrorLevel4, ImagesEnum.LogLevelMinimal},
            {NotificationIconType.ErrorLevel5, ImagesEnum.ValidationLevelInformation},
            {NotificationIconType.ErrorCode1, ImagesEnum.LogForwardStateError},
            {NotificationIconType.ErrorCode2, ImagesEnum.LinkErrorStateRedStart},
            {NotificationIconType.ErrorCode3, ImagesEnum.LinkErrorStateYellowStartEnd},
            {NotificationIconType.ErrorCode4, ImagesEnum.LogLevelNormal},
            {NotificationIconType.Connection, ImagesEnum.SmallClockRedFrozen},
            {NotificationIconType.Connection1LevelBroken, ImagesEnum.ComputerClockBroken},
            {NotificationIconType.Connection1LevelFailed, ImagesEnum.ComputerClockFailed},
            {NotificationIconType.Connection2LevelNormalBroken, ImagesEnum.ComputerClockYellowBroken},
            {NotificationIconType.Connection2LevelNormalFailed, ImagesEnum.ComputerClockYellowFailed},
            {NotificationIconType.Connection3LevelHighBroken, ImagesEnum.ComputerClockRedBroken},
            {NotificationIconType.Connection3LevelHighFailed, ImagesEnum.AttentionOrangeLarge},
            {NotificationIconType.ConnectionLevel1, ImagesEnum.AttentionRedLarge},
            {NotificationIconType.ConnectionLevel2, ImagesEnum.ComputerClockYellowFrozen},
            {NotificationIconType.ConnectionLevel3, ImagesEnum.ComputerClockRedFrozen},
            {NotificationIconType.Satcom, ImagesEnum.GsmAntenna},
            {NotificationIconType.HFRadio, ImagesEnum.HFModem},
            {NotificationIconType.IPRadio, ImagesEnum.LogoIPR},
            {NotificationIconType.Iridium, ImagesEnum.IRIDIUM},
            {NotificationIconType.DigitalSatellite, ImagesEnum.Hardware},
            {NotificationIconType.Level1, ImagesEnum.RatingStar0_25},
            {NotificationIconType.Level2, ImagesEnum.RatingStar1_25},
            {NotificationIconType.Level3, ImagesEnum.RatingStar1_5},
            {NotificationIconType.Level4, ImagesEnum.RatingStar1_75},
            {NotificationIconType.Level5, ImagesEnum.RatingStar1},
            {NotificationIconType.Level6, ImagesEnum.RatingStar2_25},
            {NotificationIconType.Level7, ImagesEnum.RatingStar2_5},
            {NotificationIconType.Level8, ImagesEnum.RatingStar2_75},
            {NotificationIconType.Level9, ImagesEnum.RatingStar2},
            {NotificationIconType.Broken, ImagesEnum.ConnectionStateErrorBroken},
            {NotificationIconType.Failed, ImagesEnum.ConnectionStateErrorFailed},
            {NotificationIconType.Frozen, ImagesEnum.ConnectionStateErrorFrozen},
            {NotificationIconType.Statistic, ImagesEnum.StatisticalData},
            {NotificationIconType.Extkey, ImagesEnum.CallSystemExtkeyC2},
            {NotificationIconType.ExtkeyAccept, ImagesEnum.CallSystemExtkeyAnswer},
            {NotificationIconType.ExtkeyLogin, ImagesEnum.CallSystemExtkeyLogIn},
            {NotificationIconType.ExtkeyLogout, ImagesEnum.CallSystemExtkeyLogOut},
            {NotificationIconType.ExtkeyPtt0, ImagesEnum.CallSystemExtkeyPTT0},
            {NotificationIconType.ExtkeyPtt1, ImagesEnum.CallSystemExtkeyPTT1},
            {NotificationIconType.ExtkeyPtt0Receive, ImagesEnum.CallSystemExtkeyPTT0Receiving},
            {NotificationIconType.ExtkeyPtt1Receive, ImagesEnum.CallSystemExtkeyPTT1Receiving},
            {NotificationIconType.WLAN, ImagesEnum.Wifi},
            {NotificationIconType.WLANConnecting, ImagesEnum.WifiConnecting},
            {NotificationIconType.WLANActive, ImagesEnum.WifiActive},
            {NotificationIconType.WLANDisabled, ImagesEnum.WifiDisconnected},
            {NotificationIconType.WLANInitializing, ImagesEnum.UndockedMod},
            {NotificationIconType.WLANError, ImagesEnum.WifiError},
            {NotificationIconType.WLANSwitching, ImagesEnum.WifiSwitching},
            {NotificationIconType.WLANLimitation, ImagesEnum.WifiWarning1},
            {NotificationIconType.WLANTelephoning, ImagesEnum.CallSystemWifiTelephone},
            {NotificationIconType.Call, ImagesEnum.Call44},
            {NotificationIconType.CryptObj, ImagesEnum.UnitDiasablebOn},
            {NotificationIconType.Telephone01, ImagesEnum.Call43},
            {NotificationIconType.Telephone02, ImagesEnum.Call42},
            {NotificationIconType.Telephone03, ImagesEnum.Call41},
            {NotificationIconType.Telephone04, ImagesEnum.Phone},
            {NotificationIconType.Telephone05, ImagesEnum.Call40},
            {NotificationIconType.CallSystemTransitInactive, ImagesEnum.CallSystemTransitInactive},
            {NotificationIconType.Mission, ImagesEnum.CallSystemQueueInactive},
            {NotificationIconType.MissionAccept, ImagesEnum.CallSystemQueueActive},
            {NotificationIconType.Radiocast, ImagesEnum.CallSystemMultipleCastInactive},
            {NotificationIconType.RadiocastInactive, ImagesEnum.CallSystemMultipleCastActive},
            {NotificationIconType.Mute, ImagesEnum.CallSystemMute},
            {NotificationIconType.Unmute, ImagesEnum.CallSystemUnmute},
            {NotificationIconType.CallSystemCallList, ImagesEnum.CallSystemCallList},
            {NotificationIconType.CallSystemCallReceived, ImagesEnum.CallSystemCallReceived},
            {NotificationIconType.CallSystemCallTransmited, ImagesEnum.CallSystemCallTransmitted},
            {NotificationIconType.IMS, ImagesEnum.CallSystemIMSCall},
            {NotificationIconType.Satcom2, ImagesEnum.CallSystemSatcomCall},
            {NotificationIconType.CryptoChannel, ImagesEnum.CallSystemCryptoChannel},
            {NotificationIconType.CryptoChannelDisabled, ImagesEnum.CallSystemCryptoChannelDisabled},
            {NotificationIconType.CryptoChannelEnabledSplitscreen, ImagesEnum.CallSystemCryptoChannelEnabledSplitscreen},
            {NotificationIconType.RadioTelephone, ImagesEnum.CallSystemRadioCall},
            {NotificationIconType.RadioChannelDisabled, ImagesEnum.CallSystemRadioChannelDisabled},
            {NotificationIconType.RadioObj, ImagesEnum.CallSystemRadioObject},
            {NotificationIconType.PrivacyLevel0Enabled, ImagesEnum.CallSystemPrivacyLevel0Enabled},
            {NotificationIconType.PrivacyLevel0Disabled, ImagesEnum.CallSystemPrivacyLevel0Disabled},
            {NotificationIconType.PrivacyLevel2Enabled, ImagesEnum.CallSystemPrivacyLevel2Enabled},
            {NotificationIconType.PrivacyLevel2Disabled, ImagesEnum.CallSystemPrivacyLevel2Disabled}, 
            {NotificationIconType.FramePrivacyLevel4Enabled, ImagesEnum.CallSystemPrivacyLevel4Enabled},
            {NotificationIconType.FramePrivacyLevel4Disabled, ImagesEnum.CallSystemPrivacyLevel4Disabled},
            {NotificationIconType.File, ImagesEnum.CF},
            {NotificationIconType.FileDownload, ImagesEnum.CFDownloadFile},
            {NotificationIconType.InstallationDate, ImagesEnum.InstDate},
            {NotificationIconType.FileUpload, ImagesEnum.CFUploadFile},
            {NotificationIconType.Upload, ImagesEnum.Data_Upload},
            {NotificationIconType.Download, ImagesEnum.Data_Download},
            {NotificationIconType.USB, ImagesEnum.USBSticks},
            {NotificationIconType.USBAdd, ImagesEnum.USBGreen1},
            {NotificationIconType.USBRemove, ImagesEnum.USBRed1},
            {NotificationIconType.Datacast, ImagesEnum.CallSystemPTTWAN},
            {NotificationIconType.PTTGroup, ImagesEnum.CallSystemPTTTeamCall},
            {NotificationIconType.PTTPrivate, ImagesEnum.CallSystemPTTSingleCall},
            {NotificationIconType.PTTEnable, ImagesEnum.CallSystemPTTEnable},
            {NotificationIconType.PTTDisable, ImagesEnum.CallSystemPTTDisable},
            {NotificationIconType.KeyRY, ImagesEnum.CallSystemKzRY},
            {NotificationIconType.WithdrawCall, ImagesEnum.withdraw_call},
            {NotificationIconType.LoudspeakerOnOff, ImagesEnum.LoudspeakerOnOff},
            {NotificationIconType.RejectCall, ImagesEnum.RejectCall},
            {NotificationIconType.PhoneX, ImagesEnum.PhoneX},
            {NotificationIconType.Callconf, ImagesEnum.CallConfNew},
            {NotificationIconType.Video, ImagesEnum.VideophoneActive},
            {NotificationIconType.CalConfActive, ImagesEnum.CallConfActive},
            {NotificationIconType.DialingTone, ImagesEnum.DialingTone},
            {NotificationIconType.SipcallActive, ImagesEnum.SipcallActive},
            {NotificationIconType.SipConnecting, ImagesEnum.SipConnecting},
            {NotificationIconType.SipInactive, ImagesEnum.SipInactive},
            {NotificationIconType.ATIS554, ImagesEnum.ATIS554},
            {NotificationIconType.ATIS576, ImagesEnum.ATIS576},
            {NotificationIconType.ATIS702, ImagesEnum.ATIS702},
            {NotificationIconType.ATIS691, ImagesEnum.ATIS691},
        };
    }


}
