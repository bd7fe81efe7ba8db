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
            ImagesEnum? bmap = null;
            // Same mapping as GetImageFromIconIndex with 1000 added, e.g. 1008 gives the white
            // games icon, as 8 gives the outline one.
            if (iconIndex == 1008)
            {
                bmap = ImagesEnum.OM2_d3_games_outline_white;
            }
            else if (iconIndex == 1006)
            {
                bmap = ImagesEnum.OM2_d3_media_receiver_outline_white;
            }
            else if (iconIndex == 1007)
            {
                bmap = ImagesEnum.OM2_d3_sd_card_outline_white;
            }
            else if (iconIndex == 1002)
            {
                // 1001, 1002 and 1015 all map to the computer icon.
                bmap = ImagesEnum.OM2_d3_computer_outline_white;
            }
            else if (iconIndex == 1001)
            {
                bmap = ImagesEnum.OM2_d3_computer_outline_white;
            }
            else if (iconIndex == 1004)
            {
                bmap = ImagesEnum.OM2_d3_print_outline_white;
            }
            else if (iconIndex == 1003)
            {
                bmap = ImagesEnum.OM2_d3_router_outline_white;
            }
            else if (iconIndex == 1005)
            {
                bmap = ImagesEnum.OM2_d3_wi_fi_repeater_outline_white;
            }
            else if (iconIndex == 1015)
            {
                bmap = ImagesEnum.OM2_d3_computer_outline_white;
            }
            else if (iconIndex == 1009)
            {
                bmap = ImagesEnum.OM2_d3_speedphone_outline_white;
            }
            else if (iconIndex == 1010)
            {
                bmap = ImagesEnum.OM2_d3_powerline_white;
            }
            else if (iconIndex == 1011)
            {
                bmap = ImagesEnum.OM2_d3_iptv_outline_white;
            }
            else if (iconIndex == 1012)
            {
                bmap = ImagesEnum.OM2_d3_smartphone_outline_white;
            }
            else if (iconIndex == 1013)
            {
                bmap = ImagesEnum.OM2_d3_tablet_pc_outline_white;
            }
            else if (iconIndex == 1014)
            {
                bmap = ImagesEnum.OM2_d3_server_outline_white;
            }

            return bmap;
        }
        /// <summary>
        /// Maps indices 1–15 to outline icons; 0, negatives and anything above 15 return null.
        /// </summary>
        public static ImagesEnum? GetImageFromIconIndex(int iconIndex)
        {

            ImagesEnum? bmap = null;
            if (iconIndex == 8)
            {
                bmap = ImagesEnum.OM2_d3_games_outline;
            }
            else if (iconIndex == 6)
            {
                bmap = ImagesEnum.OM2_d3_media_receiver_outline;
            }
            else if (iconIndex == 7)
            {
                bmap = ImagesEnum.OM2_d3_sd_card_outline;
            }
            else if (iconIndex == 2)
            {
                // 1, 2 and 15 all map to the computer icon.
                bmap = ImagesEnum.OM2_d3_computer_outline;
            }
            else if (iconIndex == 1)
            {
                bmap = ImagesEnum.OM2_d3_computer_outline;
            }
            else if (iconIndex == 4)
            {
                bmap = ImagesEnum.OM2_d3_print_outline;
            }
            else if (iconIndex == 3)
            {
                bmap = ImagesEnum.OM2_d3_router_outline;
            }
            else if (iconIndex == 5)
            {
                bmap = ImagesEnum.OM2_d3_wi_fi_repeater_outline;
            }
            else if (iconIndex == 15)
            {
                bmap = ImagesEnum.OM2_d3_computer_outline;
            }
            else if (iconIndex == 9)
            {
                bmap = ImagesEnum.OM2_d3_speedphone_outline;
            }
            else if (iconIndex == 10)
            {
                bmap = ImagesEnum.OM2_d3_powerline;
            }
            else if (iconIndex == 11)
            {
                bmap = ImagesEnum.OM2_d3_iptv_outline;
            }
            else if (iconIndex == 12)
            {
                bmap = ImagesEnum.OM2_d3_smartphone_outline;
            }
            else if (iconIndex == 13)
            {
                bmap = ImagesEnum.OM2_d3_tablet_pc_outline;
            }
            else if (iconIndex == 14)
            {
                bmap = ImagesEnum.OM2_d3_server_outline;
            }

            return bmap;
        }
    }
}
