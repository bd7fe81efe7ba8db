/*
 * Holds the bindable state of the page: its title, three menu entries, the selected index, the
 * navigation command binding, and references to view elements that the view assigns. Changes to
 * the selected index are pushed to the top navigation control once the view has supplied it. The
 * navigation command is passed to the page logic through vml. The background brush is built and
 * released in step with the page's activation.
 */
#region # using *.*
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;

using ObmeRia;
using ObmeRia.MView;
using ObmeRia.View.Helper;
using ObmeRia.View.Controls;
using ObmeRia.MView.BaseClasses;
using ObmeRia.MView.DatabindingHelper;

using BELVOLIA.Pages.PageOM2b_meinSpeedport;
using BELVOLIA.Shared.MView;
#endregion

namespace BELVOLIA.Pages.PageOM2b_meinSpeedport
{
	internal class VMPageOM2b_meinSpeedport : VMPageBase
	{
		public VMPageOM2b_meinSpeedport()
		{
			this.pageTitel = new MViewType<string>(R.B(68225));
			BindingCMDNavigTakeAction = new CommandBinding(CMDNavigTakeAction, HandleExecutedCMDCMDNavigTakeAction);

			// The entry order (details, devices, WLAN) gives indexes 0 to 2 used by
			// navigateToPageForTheSelectedIndex. UpdateMenu later rewrites the first entry's text.
			MenuEntryList = new MViewType<List<OM2MenuItem>>(new List<OM2MenuItem> {
				new OM2MenuItem(MENU_ENTRY_TEXT_DETAIL),
				new OM2MenuItem(MENU_ENTRY_TEXT_DEVICES),
				new OM2MenuItem(MENU_ENTRY_TEXT_WLAN)
				});
			selectionIndex = new MViewType<Int32>(0);
			selectionIndex.PropertyChanged += new PropertyChangedEventHandler(SelectionIndex_PropertyChanged);
		}
		#region commands

		/// <summary>
		/// This static command is shared by all instances. The view assigns it to the top
		/// navigation control.
		/// </summary>
		public static readonly RoutedCommand CMDNavigTakeAction = new RoutedCommand(R.B(64095), typeof(VMPageOM2b_meinSpeedport));
		#endregion commands


		public VMLPageOM2b_meinSpeedport vml { get { return GetVML<VMLPageOM2b_meinSpeedport>(); } }
		public MViewType<string> pageTitel { get; set; }
		public MViewType<int> selectionIndex { get; set; }
		public MViewType<List<OM2MenuItem>> MenuEntryList { get; set; }
		public CommandBinding BindingCMDNavigTakeAction { get; set; }

		public void HandleExecutedCMDCMDNavigTakeAction(Object sender, ExecutedRoutedEventArgs e)
		{
			// Parameters of any other type are ignored. ID is read as the menu index.
			if (e.Parameter is TopNavigationButtonCmdParam)
			{
				TopNavigationButtonCmdParam cmpParam = e.Parameter as TopNavigationButtonCmdParam;
				vml.navigateToPageForTheSelectedIndex(cmpParam.ID);
			}
		}

		/// <summary>
		/// Set by the view's constructor and null until then.
		/// </summary>
		public System.Windows.Controls.Frame frameCardCenter { get; set; }
		public SecondaryTopNavigation TopNavigation { get; internal set; }

		public Border MainPage { get; internal set; }

		private void SelectionIndex_PropertyChanged(Object sender, PropertyChangedEventArgs e)
		{
			if (this.TopNavigation != null)
			{
				// Writes to the control only when the values differ.
				if (TopNavigation.SelectionIndex != selectionIndex.Value) { TopNavigation.SelectionIndex = selectionIndex.Value; }
			}
		}


		#region MENU

		/// <summary>
		/// Clears every entry first, so at most one entry is marked. A sender that is not an
		/// OM2MenuItem leaves all entries cleared.
		/// </summary>
		internal void SetMenuSelection(object sender)
		{
			ResetMenuSelection();
			if (sender is OM2MenuItem) { ((OM2MenuItem)sender).isCurrentPage = true; }
		}

		internal void ResetMenuSelection()
		{
			foreach (var entry in MenuEntryList.Value)
			{
				entry.isCurrentPage = false;
			}
		}

		#endregion MENU


		#region pageLifeCyle
		internal void PageLoaded(System.Object sender, RoutedEventArgs e)
		{
			vml.Pageloaded();
		}

		#endregion pageLifeCyle

		#region resourceManagement

		/// <summary>
		/// The source is set between BeginInit and EndInit, as BitmapImage requires, before the
		/// brush takes the image.
		/// </summary>
		public void Init_VM_Resources()
		{
			this.imgBrushDefaultPageBackground = new System.Windows.Media.ImageBrush();
			System.Windows.Media.Imaging.BitmapImage _imgDef_SRC = new System.Windows.Media.Imaging.BitmapImage();
			_imgDef_SRC.BeginInit();
			_imgDef_SRC.UriSource = new System.Uri(R.B(63882));
			_imgDef_SRC.EndInit();
			this.imgBrushDefaultPageBackground.ImageSource = _imgDef_SRC;
		}

		public void Free_VM_Resources()
		{
			this.imgBrushDefaultPageBackground = null;
		}
		public System.Windows.Media.ImageBrush imgBrushDefaultPageBackground;

		#endregion resourceManagement


		#region menuentry_text

		/// <summary>
		/// Field initializers run before the constructor body, so these texts already exist when
		/// MenuEntryList is built. DETAIL and DETAIL_Router are the two texts that UpdateMenu
		/// switches between.
		/// </summary>
		public string MENU_ENTRY_TEXT_WLAN = R.B(2627);
		public string MENU_ENTRY_TEXT_DEVICES = R.B(68190);
		public string MENU_ENTRY_TEXT_DETAIL = R.B(68093);
		public string MENU_ENTRY_TEXT_DETAIL_Router = R.B(68064);

		#endregion menuentry_text
	}

}//eof namespace BELVOLIA.Pages.PageOM2b_meinSpeedport
