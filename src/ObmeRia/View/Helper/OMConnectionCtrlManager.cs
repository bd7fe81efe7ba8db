/*
 * Turns the application model's connection data into the images, labels, colors and visibilities
 * of a connection-status control. UpdateStatus rebuilds a shared static snapshot under a lock and
 * then raises OnStateChange. UpdateViewModel reads that snapshot under the same lock, picks one
 * connection of the requested type, and fills a local-device row, a router image, three internet
 * access slots and a globe image. Until one UpdateStatus call succeeds, UpdateViewModel leaves the
 * view model untouched.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using ObmeRia.Model;
using ObmeRia.View.Controls;

using ObmeRia.View.Helper.OMConnectionControl;

namespace ObmeRia.View.Helper
{
    public static class OMConnectionCtrlManager
    {
      /// <summary>
      /// Serializes snapshot replacement with whole UpdateViewModel passes, so one pass never mixes
      /// two snapshots.
      /// </summary>
      private static object reentranceLock = new object();

      public delegate void StateChangeHandler();
      
      public static event StateChangeHandler OnStateChange;
      
      /// <summary>
      /// Shared snapshot; null until the first successful UpdateStatus.
      /// </summary>
      private static OMConnectionCtrlDataModel ConnCtrlModel { get; set; } 
      
      public static void UpdateStatus(ITAHMAppModelMain modelMain)
      {
        if (modelMain == null)
          return;

        lock (reentranceLock)
        {
          // If building the model throws ArgumentException, the previous snapshot is kept and no
          // event is raised.
          try
          {
            ConnCtrlModel = CreateDataModel(modelMain);
          }
          catch (ArgumentException) { return; }
        }

        // Raised after the lock is released, so handler code never runs while the lock is held.
        RaiseStateChange();
      }

      public static void UpdateViewModel(VMOMConnectionCtrl vmConnCtrl, OMConnectionType connType)
      {
        lock (reentranceLock)
        {
          if (ConnCtrlModel == null || vmConnCtrl == null)
            return;

          var selectedconn   = SelectConnectionForDisplay(connType);
          // One loader is reused: each ProvideValue call renders whatever Image was assigned just
          // before it, so the set-then-provide order must be kept.
          var imageProvider  = new ImageLoaderExt();

          imageProvider.Image = ImagesEnum.OM_graphic_small_laptop;
          vmConnCtrl.ImageLocalDevice.Image.Value     = (DrawingImage)imageProvider.ProvideValue(null); 
          vmConnCtrl.ImageLocalDevice.IsVisible.Value = GetDrawingImageElementVisiblity(imageProvider.Image); 
          
          imageProvider.Image                         = GetLocalConnStateImage(selectedconn);
          vmConnCtrl.ImageLocalConnState.Image.Value  = (DrawingImage)imageProvider.ProvideValue(null); 
          vmConnCtrl.ImageLocalConnState.IsVisible.Value = GetDrawingImageElementVisiblity(imageProvider.Image); 

          var localConnTypeText                   = GetLocalConnTypeText(connType);
          vmConnCtrl.TextLocalConn.Text.Value     = localConnTypeText;
          vmConnCtrl.TextLocalConn.IsVisible.Value= GetStringElementVisiblity(localConnTypeText); 
          // The text is highlighted only when the chosen connection is both established and the
          // default route.
          vmConnCtrl.TextLocalConn.TextColor.Value= new SolidColorBrush(GetLocalConnTextColor(selectedconn));

          imageProvider.Image                     = GetConnDeviceImage(selectedconn);
          vmConnCtrl.ImageConnDevice.Image.Value  = (DrawingImage)imageProvider.ProvideValue(null); 
          vmConnCtrl.ImageConnDevice.IsVisible.Value = GetDrawingImageElementVisiblity(imageProvider.Image); 

          ImagesEnum?[] access_types;
          string[]      access_names;
          Color[]       access_colors;
          GetInetConnTypeImagesAndTexts(selectedconn, out access_types, out access_names, out access_colors);

          // Always exactly three slots: index 1 holds a single DSL or LTE access, and indexes 0
          // and 2 hold the LTE and DSL legs of hybrid access. TextInetConn and ImageInetConnState
          // must each have at least three entries.
          for (int i = 0; i < 3; i++)
          {
            vmConnCtrl.TextInetConn[i].Text.Value       = access_names[i];
            vmConnCtrl.TextInetConn[i].TextColor.Value  = new SolidColorBrush(access_colors[i]);
            vmConnCtrl.TextInetConn[i].IsVisible.Value  = GetStringElementVisiblity(access_names[i]);


            // Slots left null by GetInetConnTypeImagesAndTexts get Collapsed visibility.
            imageProvider.Image                         = access_types[i];
            vmConnCtrl.ImageInetConnState[i].Image.Value= (DrawingImage)imageProvider.ProvideValue(null); 
            vmConnCtrl.ImageInetConnState[i].IsVisible.Value = GetDrawingImageElementVisiblity(imageProvider.Image); 
            
          }

          imageProvider.Image                     = ImagesEnum.OM_graphic_small_globe;
          vmConnCtrl.ImageInet.Image.Value        = (DrawingImage)imageProvider.ProvideValue(null); 
          vmConnCtrl.ImageInet.IsVisible.Value    = GetDrawingImageElementVisiblity(imageProvider.Image); 
        }
      }

      private static void RaiseStateChange()
      {
        // Copying the delegate first keeps a handler that unsubscribes between the check and the
        // call from causing a null invocation.
        var handler = OnStateChange;
        if (handler != null)
        {
          handler();
        }
      }
      #region Notifications - Connection Control
      private static OMConnectionCtrlDataModel CreateDataModel(ITAHMAppModelMain modelMain)
      {
        return new OMConnectionCtrlDataModel(modelMain);
      }

      /// <summary>
      /// Picks by priority: the default route, then an established connection whose WAN is known
      /// connected, then any established one, then the first in the list; returns null for a null
      /// or empty list. Example: [A not established, B established with WAN unknown] has no default
      /// route and no WAN-connected entry, so B is chosen.
      /// </summary>
      private static OMConnection SelectConnectionForDisplay(OMConnectionType connType)
      {
        OMConnection selconn = null;

        var conn_typelist = ConnCtrlModel.Connections.GetList(connType);

        if (conn_typelist != null && conn_typelist.Count != 0)
        {
          selconn = conn_typelist.FirstOrDefault(p => p.IsDefaultRoute);

          if (selconn == null)
          {
            selconn = conn_typelist.FirstOrDefault(p => p.IsEstablished && (p.IsWANConnected.HasValue && p.IsWANConnected.Value));
            
            if (selconn == null)
            {
              selconn = conn_typelist.FirstOrDefault(p => p.IsEstablished);
              
              if (selconn == null)
              {
                selconn = conn_typelist[0];
              }
            }
          }
        }
        return selconn;
      }
      
      #region Visibility helpers

      private static Visibility GetStringElementVisiblity(string str)
      {
        if (string.IsNullOrEmpty(str))
          return Visibility.Collapsed;
        else
          return Visibility.Visible;
      }

      private static Visibility GetDrawingImageElementVisiblity(ImagesEnum? img)
      {
        if (img == null)
          return Visibility.Collapsed;
        else
          return Visibility.Visible;
      }
      #endregion

      #region Style Helpers

      /// <summary>
      /// True gives the accent color used for the active path; false gives the neutral text color.
      /// </summary>
      private static Color GetConnTextColor(bool magenta)
      {
        if (!magenta)
          return Color.FromArgb(255, 75, 75, 75);
        else
          return Color.FromArgb(255, 226, 0, 116);
      }

      #endregion

      #region local conn

      /// <summary>
      /// Mobile is labelled "LTE"; Other, RAS and any other type yield an empty string, which
      /// collapses the label.
      /// </summary>
      private static string GetLocalConnTypeText (OMConnectionType connType)
      {
        string displayText = string.Empty;

        switch (connType)
        {
          case OMConnectionType.WLAN:
            displayText = "WLAN";
            break;
          case OMConnectionType.LAN:
            displayText = "LAN";
            break;
          case OMConnectionType.Mobile:
            displayText = "LTE";
            break;
          case OMConnectionType.Other:
          case OMConnectionType.RAS:
          default:
            break;
        }

        return displayText;
      }

      private static Color GetLocalConnTextColor(OMConnection conn)
      {
        if (conn == null)
          return GetConnTextColor(false);

        return GetConnTextColor(conn.IsEstablished && conn.IsDefaultRoute);
      }

      /// <summary>
      /// With no connection of the type, the error icon is shown rather than hiding the state.
      /// </summary>
      private static ImagesEnum? GetLocalConnStateImage(OMConnection conn)
      {
        ImagesEnum? ret = ImagesEnum.OM_icon_connection_err;
        if (conn != null)
        {
          ret = GetConnStateImage(conn.IsEstablished);
        }
        return ret;
      }

      /// <summary>
      /// A null state counts as not connected, so an unknown WAN status shows the error icon.
      /// </summary>
      private static ImagesEnum GetConnStateImage(bool? connState)
      {
        if (connState == null || !connState.Value)
          return ImagesEnum.OM_icon_connection_err;
        return ImagesEnum.OM_icon_connection_ok;
      }


      #endregion

      #region inet conn

      /// <summary>
      /// Returns null, which hides the device image, when there is no connection or it is neither
      /// via hotspot nor established. Hotspot wins over every other state.
      /// </summary>
      private static ImagesEnum? GetConnDeviceImage(OMConnection conn)
      {
        ImagesEnum? ret = null;

        if (conn != null)
        {
          if (conn.ViaHotspot) ret =ImagesEnum.OM_graphic_small_hotspot;
          else if (conn.IsEstablished)
          {
            // A WAN known to be down shows the warning router for any access type; an unknown WAN
            // status falls through to the access-type switch.
            if (conn.IsWANConnected.HasValue && !conn.IsWANConnected.Value)
              ret = ImagesEnum.OM_graphic_small_router_warning;
            else
            switch (conn.WANAccessType)
            {
              case OMWANAccessType.LTE:
                ret = ImagesEnum.OM_graphic_small_router_lte_available;
                break;
              // Hybrid modes where one leg is down also show the warning router.
              case OMWANAccessType.HybridDSL:
              case OMWANAccessType.HybridLTE:
                ret = ImagesEnum.OM_graphic_small_router_warning;
                break;

              case OMWANAccessType.DSL:
              case OMWANAccessType.HybridBonding:
              case OMWANAccessType.Unknown:
              default:
                ret = ImagesEnum.OM_graphic_small_router;
                break;
              } 
          }
        }
        return ret;
      }

      /// <summary>
      /// Always allocates three entries per array; entries a case does not set stay null, so their
      /// elements collapse in UpdateViewModel. A null or unestablished connection leaves all three
      /// empty.
      /// </summary>
      private static void GetInetConnTypeImagesAndTexts(OMConnection conn, out ImagesEnum?[] images, out string[] texts, out Color[] colors)
      {
        images= new ImagesEnum?[3];
        texts = new string[3];
        colors= new Color[3];

        if (conn != null && conn.IsEstablished)
        {
          // Parses as (IsWANConnected ?? false) ? IsDefaultRoute : false, so highlighting needs
          // the WAN known up and the default route. Example: WAN null with default route true
          // gives false.
          var is_default = conn.IsWANConnected ?? false ? conn.IsDefaultRoute: false;
        
          switch (conn.WANAccessType)
          {
            case OMWANAccessType.LTE:
              {
                texts[1] = "LTE";
                colors[1]= GetConnTextColor(is_default);
                // Single-access types use the middle slot; the state icon follows the WAN status,
                // not IsEstablished.
                images[1]= GetConnStateImage(conn.IsWANConnected);
                break;
              }
            case OMWANAccessType.DSL:
              {
                texts[1] = "DSL";
                colors[1]= GetConnTextColor(is_default);
                images[1]= GetConnStateImage(conn.IsWANConnected);
                break;
              }
            // Bonding shows both legs with the same highlight and the same WAN-based state.
            case OMWANAccessType.HybridBonding:
              {
                texts[0] = "LTE";
                texts[2] = "DSL";
                colors[0]= GetConnTextColor(is_default);
                colors[2]= GetConnTextColor(is_default);
                images[0]=images[2] = GetConnStateImage(conn.IsWANConnected);
                break;
              }
            // The LTE leg is forced to the error icon and neutral color; only the DSL leg reflects
            // WAN status and default route.
            case OMWANAccessType.HybridDSL:
              {
                texts[0] = "LTE";
                texts[2] = "DSL";
                colors[0]= GetConnTextColor(false);
                colors[2]= GetConnTextColor(is_default);
                images[0]= GetConnStateImage(false);
                images[2]= GetConnStateImage(conn.IsWANConnected);
                break;
              }
            // Mirror of HybridDSL: the LTE leg reflects WAN status and the DSL leg is forced to
            // error.
            case OMWANAccessType.HybridLTE:
              {
                texts[0] = "LTE";
                texts[2] = "DSL";
                colors[0]= GetConnTextColor(is_default);
                colors[2]= GetConnTextColor(false);
                images[0]= GetConnStateImage(conn.IsWANConnected);
                images[2]= GetConnStateImage(false);
                break;
              }
            // Unknown access shows only a middle state icon with no label.
            case OMWANAccessType.Unknown:
            default:
              {
                images[1]= GetConnStateImage(conn.IsWANConnected);
                break;
              }
          }
        }

      }

      #endregion
      #endregion

    }
}
