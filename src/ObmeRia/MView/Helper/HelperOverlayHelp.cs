using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Media;
using ObmeRia.Model;
using ObmeRia.MView.BaseClasses;
using ObmeRia.View.Helper;

namespace ObmeRia.MView.Helper
{
    /// <summary>
    /// Shows the overlay help of a page: the text of the help topic from the page's language
    /// dictionary (key: the topic's name; a string or a FlowDocument) in a popup below its
    /// placement target, else over the current window. The popup closes on the next click
    /// outside of it. Without a text nothing is shown.
    /// </summary>
    public class HelperOverlayHelp
    {
        private readonly VMLMainBase _vmlMain;
        private readonly ITAHMAppModelMain _appModel;
        private Popup _popup;

        public HelperOverlayHelp(VMLMainBase vmlMain, ITAHMAppModelMain appModel)
        {
            _vmlMain = vmlMain;
            _appModel = appModel;
        }

        /// <summary>
        /// As ShowLocalizedOverlayHelp; the page id of para is a value of the page id enum TPageID.
        /// </summary>
        public bool ShowLocalizedOverlayHelp<TPageID>(VMOverlayHelpCMDParameter para, ILanguageResourceManager languageResources)
        {
            return ShowLocalizedOverlayHelp(para, languageResources);
        }

        /// <summary>
        /// True when a help text was found and shown.
        /// </summary>
        public bool ShowLocalizedOverlayHelp(VMOverlayHelpCMDParameter para, ILanguageResourceManager languageResources)
        {
            if (para == null || languageResources == null || para.PageID == null)
                return false;
            object text = languageResources.GetRDEntry(Convert.ToInt32(para.PageID), para.OverlayHelpTopic.ToString());
            UIElement content = CreateContent(text);
            if (content == null)
                return false;

            if (_popup != null)
                _popup.IsOpen = false;
            _popup = new Popup
            {
                Child = new Border
                {
                    Child = content,
                    Background = SystemColors.InfoBrush,
                    BorderBrush = Brushes.Gray,
                    BorderThickness = new Thickness(1),
                    Padding = new Thickness(8),
                    MaxWidth = 400
                },
                StaysOpen = false,
                AllowsTransparency = true
            };
            if (para.PlacementTarget != null)
            {
                _popup.PlacementTarget = para.PlacementTarget;
                _popup.Placement = PlacementMode.Bottom;
            }
            else
            {
                _popup.PlacementTarget = CurrentWindow();
                _popup.Placement = PlacementMode.Center;
            }
            _popup.IsOpen = true;
            return true;
        }

        private Window CurrentWindow()
        {
            Window wnd = _vmlMain != null && _vmlMain._ivmFactory != null ? _vmlMain._ivmFactory.GetCurrentWindow() : null;
            if (wnd == null && _appModel != null && _appModel.GetAppXWindowHandling() != null)
                wnd = _appModel.GetAppXWindowHandling().GetCurrentActiveMainWindow();
            return wnd;
        }

        private static UIElement CreateContent(object text)
        {
            FlowDocument document = text as FlowDocument;
            if (document != null)
                return new FlowDocumentScrollViewer { Document = document, VerticalScrollBarVisibility = ScrollBarVisibility.Auto };
            string str = text as string;
            if (!string.IsNullOrEmpty(str))
                return new TextBlock { Text = str, TextWrapping = TextWrapping.Wrap };
            return null;
        }
    }
}
