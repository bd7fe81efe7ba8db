/*
 * Lets a user pick one ErrorCode for the LAN case and one for the WLAN case from two combo boxes
 * that list every ErrorCode value. After the window closes, the caller checks
 * UseSelectedErrorCodes to learn whether Apply was pressed, and if so reads the two selected
 * properties.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using WizAccessErrorNS.Shared.View.Helper;

namespace WizAccessErrorNS.Shared.View.Controls
{
    /// <summary>
    /// Interaction logic for DebugWizAccErrorCodeSelector.xaml
    /// </summary>
    public partial class DebugWizAccErrorCodeSelector : Window
    {
        public ErrorCode SelectedLANErrorCode
        {
            // Unboxes the selected item, so reading this while nothing is selected throws.
            get { return ((ErrorCode)comboLAN.SelectedValue); }
            set { comboLAN.SelectedValue = value; }
        }
        public ErrorCode SelectedWLANErrorCode
        {
            get { return ((ErrorCode)comboWLAN.SelectedValue); }
            set { comboWLAN.SelectedValue = value; }
        }
        public bool UseSelectedErrorCodes { get; private set; }
        
        public DebugWizAccErrorCodeSelector()
        {
            InitializeComponent();

            foreach( ErrorCode code in System.Enum.GetValues(typeof(ErrorCode))) 
            {
                comboLAN.Items.Add((ErrorCode)code);
                comboWLAN.Items.Add((ErrorCode)code);
            }
        }
        private void ButtonCancel_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
        private void ButtonApply_Click(object sender, RoutedEventArgs e)
        {
            // Set before closing, so it stays false when the window is closed by Cancel.
            UseSelectedErrorCodes = true;
            Close();
        }
    } 
}
