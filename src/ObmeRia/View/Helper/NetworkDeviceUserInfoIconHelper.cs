/*
 * Turns a numeric device icon code into an ImagesEnum image for display. The two static methods
 * each cover one code range: GetImageFromIconIndex maps the plain codes to outline images, and
 * GetImageFromIconWhiteIndex maps the white codes to the matching white images. Each method casts
 * NetworkDeviceUserInfoIcon members to int, compares the index against them in turn, and returns
 * the first match or null. They share no state and need no call order, so the caller picks the
 * method that fits the code range it holds.
 */
namespace ObmeRia.View.Helper
{
    public class NetworkDeviceUserInfoIconHelper
    {
        /// <summary>
        /// Maps the 1001–1015 white-icon range; returns null for any other index. bselected is not
        /// read.
        /// </summary>
        public static ImagesEnum? GetImageFromIconWhiteIndex(int iconIndex, bool bselected)
        {
            // Starts as null so that any index no branch matches, such as a plain code like 8 or
            // 0, comes back as null.
            ImagesEnum? bmap = null;
            // Same mapping as GetImageFromIconIndex with 1000 added, e.g. 1008 gives the white
            // games icon, as 8 gives the outline one.
            if (iconIndex == (int)NetworkDeviceUserInfoIcon.gameconsole_white)
            {
                bmap = ImagesEnum.OM2_d3_games_outline_white;
            }
            else if (iconIndex == (int)NetworkDeviceUserInfoIcon.mediareceiver_white)
            {
                bmap = ImagesEnum.OM2_d3_media_receiver_outline_white;
            }
            else if (iconIndex == (int)NetworkDeviceUserInfoIcon.nas_white)
            {
                // NAS devices are shown with the SD-card image rather than an image of their own.
                bmap = ImagesEnum.OM2_d3_sd_card_outline_white;
            }
            else if (iconIndex == (int)NetworkDeviceUserInfoIcon.networkpc_white)
            {
                // ownpc_white, networkpc_white and unknown_white all map to the computer icon.
                bmap = ImagesEnum.OM2_d3_computer_outline_white;
            }
            else if (iconIndex == (int)NetworkDeviceUserInfoIcon.ownpc_white)
            {
                bmap = ImagesEnum.OM2_d3_computer_outline_white;
            }
            else if (iconIndex == (int)NetworkDeviceUserInfoIcon.printer_white)
            {
                bmap = ImagesEnum.OM2_d3_print_outline_white;
            }
            else if (iconIndex == (int)NetworkDeviceUserInfoIcon.router_white)
            {
                bmap = ImagesEnum.OM2_d3_router_outline_white;
            }
            else if (iconIndex == (int)NetworkDeviceUserInfoIcon.repeater_white)
            {
                bmap = ImagesEnum.OM2_d3_wi_fi_repeater_outline_white;
            }
            else if (iconIndex == (int)NetworkDeviceUserInfoIcon.unknown_white)
            {
                bmap = ImagesEnum.OM2_d3_computer_outline_white;
            }
            else if (iconIndex == (int)NetworkDeviceUserInfoIcon.telefon_white)
            {
                bmap = ImagesEnum.OM2_d3_speedphone_outline_white;
            }
            else if (iconIndex == (int)NetworkDeviceUserInfoIcon.powerlan_white)
            {
                // Powerline is the one branch whose image name has no outline part, in both the
                // white and the plain chain.
                bmap = ImagesEnum.OM2_d3_powerline_white;
            }
            else if (iconIndex == (int)NetworkDeviceUserInfoIcon.tv_white)
            {
                bmap = ImagesEnum.OM2_d3_iptv_outline_white;
            }
            else if (iconIndex == (int)NetworkDeviceUserInfoIcon.Handy_white)
            {
                bmap = ImagesEnum.OM2_d3_smartphone_outline_white;
            }
            else if (iconIndex == (int)NetworkDeviceUserInfoIcon.Tablet_PC_white)
            {
                bmap = ImagesEnum.OM2_d3_tablet_pc_outline_white;
            }
            else if (iconIndex == (int)NetworkDeviceUserInfoIcon.Server_white)
            {
                bmap = ImagesEnum.OM2_d3_server_outline_white;
            }

            // Null here means the index was outside the white range, so callers must check for it
            // before using the image.
            return bmap;
        }
        /// <summary>
        /// Maps indices 1–15 to outline icons; 0, negatives and anything above 15 return null.
        /// </summary>
        public static ImagesEnum? GetImageFromIconIndex(int iconIndex)
        {

            // Each branch compares against an enum member cast to int, so a
            // NetworkDeviceUserInfoIcon member added later returns null until a branch is written
            // for it here.
            ImagesEnum? bmap = null;
            // The first equal comparison wins, so the order of branches only matters if two enum
            // members share a value. An index of 1008 never matches here and returns null, because
            // white codes belong to the other method.
            if (iconIndex == (int)NetworkDeviceUserInfoIcon.gameconsole)
            {
                bmap = ImagesEnum.OM2_d3_games_outline;
            }
            else if (iconIndex == (int)NetworkDeviceUserInfoIcon.mediareceiver)
            {
                bmap = ImagesEnum.OM2_d3_media_receiver_outline;
            }
            else if (iconIndex == (int)NetworkDeviceUserInfoIcon.nas)
            {
                // As in the white chain, nas uses the SD-card image.
                bmap = ImagesEnum.OM2_d3_sd_card_outline;
            }
            else if (iconIndex == (int)NetworkDeviceUserInfoIcon.networkpc)
            {
                // ownpc, networkpc and unknown all map to the computer icon.
                bmap = ImagesEnum.OM2_d3_computer_outline;
            }
            else if (iconIndex == (int)NetworkDeviceUserInfoIcon.ownpc)
            {
                bmap = ImagesEnum.OM2_d3_computer_outline;
            }
            else if (iconIndex == (int)NetworkDeviceUserInfoIcon.printer)
            {
                bmap = ImagesEnum.OM2_d3_print_outline;
            }
            else if (iconIndex == (int)NetworkDeviceUserInfoIcon.router)
            {
                bmap = ImagesEnum.OM2_d3_router_outline;
            }
            else if (iconIndex == (int)NetworkDeviceUserInfoIcon.repeater)
            {
                bmap = ImagesEnum.OM2_d3_wi_fi_repeater_outline;
            }
            else if (iconIndex == (int)NetworkDeviceUserInfoIcon.unknown)
            {
                bmap = ImagesEnum.OM2_d3_computer_outline;
            }
            else if (iconIndex == (int)NetworkDeviceUserInfoIcon.telefon)
            {
                bmap = ImagesEnum.OM2_d3_speedphone_outline;
            }
            else if (iconIndex == (int)NetworkDeviceUserInfoIcon.powerlan)
            {
                // This branch uses OM2_d3_powerline and not an outline variant, which matches the
                // white chain's OM2_d3_powerline_white.
                bmap = ImagesEnum.OM2_d3_powerline;
            }
            else if (iconIndex == (int)NetworkDeviceUserInfoIcon.tv)
            {
                bmap = ImagesEnum.OM2_d3_iptv_outline;
            }
            else if (iconIndex == (int)NetworkDeviceUserInfoIcon.Handy)
            {
                bmap = ImagesEnum.OM2_d3_smartphone_outline;
            }
            else if (iconIndex == (int)NetworkDeviceUserInfoIcon.Tablet_PC)
            {
                bmap = ImagesEnum.OM2_d3_tablet_pc_outline;
            }
            else if (iconIndex == (int)NetworkDeviceUserInfoIcon.Server)
            {
                bmap = ImagesEnum.OM2_d3_server_outline;
            }

            // Returns null for any index that matched no branch, which includes the whole white
            // range.
            return bmap;
        }
    }
}
