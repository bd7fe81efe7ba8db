/*
 * Logic for the feedback page. It registers itself as a query-cancel target for its lifetime and,
 * on the send command, opens the system mail client with a prefilled complaint message. The body
 * carries the software version, the OS name with architecture and a blank reason line, plus model
 * and firmware lines when the main state snapshot knows a router model. The recipient is the text
 * bound to vm.text_URL_right, and any failure to open the mail client is reported in an error
 * message box.
 */
using System;
using ObmeRia.MView.Helper;

using BELVOLIA.Shared.MView;
using System.Runtime;
using System.Security.Cryptography.X509Certificates;
using Microsoft.Win32;
using System.Windows.Controls;
using System.Windows;
using ObmeRia.MView;
using ObmeRia.MView.DatabindingHelper;
using System.Windows.Controls.Primitives;
using ObmeRia.View.Controls;

namespace BELVOLIA.OM2bPages.PageOM2b_feedback
{
    class VMLPageOM2b_feedback : BELVOLIA.Shared.MView.VML_OM2b_FullPageBase<VMLPageOM2b_feedback, VMPageOM2b_feedback>
    {
        ObmeRia.MView.Helper.HelperOverlayHelp _pHelperOverlay;
        public VMLPageOM2b_feedback()
            : base(BELVOLIA.Shared.View.Helper.PageIDApp.PageOM2b_feedback)
        {
        }

        public override void OnInitPage()
        {
            base.OnInitPage();

            _appxWindowHandling.RegisterQueryCancelTarget(this);
        }

        public override void OnCleanupPage()
        {
            _appxWindowHandling.UnregisterQueryCancelTarget(this);
            base.OnCleanupPage();
        }

        public override bool OnSetActive()
        {
            return base.OnSetActive();
        }
        public override bool OnKillActive()
        {
            return base.OnKillActive();
        }

        public void Pageloaded()
        {
        }

        internal void CMD_Send_Mail()
        {
            var messageBody = GetMailContent();

            var to = vm.text_URL_right.Value;
            var subject = "Reklamation";

            // The body is percent-encoded so line breaks and spaces survive in the mailto URI. The
            // error callback receives the exception plus the headline and content to show.
            Fendavel.MSystemHlp.OS.EmailClient.OpenEmailClientOverMailto(to, subject, Uri.EscapeDataString(messageBody),
                 new Action<Exception, string, string>(OpenEmialClientErrorHandler));
        }

        private void OpenEmialClientErrorHandler(Exception ex, string DialogHeadline, string DialogContent)
        {
            // SafeOwner from the base supplies the dialog's owner window.
            DlgManagerNS.MessageBox.Show(base.SafeOwner(), DialogHeadline, DialogContent, DlgManagerNS.OM2MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
        }

        private string GetMailContent()
        {
            var os = Fendavel.MSystemHlp.OS.OSInfo.GetOSName();
            var arc = Fendavel.MSystemHlp.OS.OSInfo.GetOSArchitecture();
            // Architecture is appended only for x64 and x86, giving the name plus " x64" for
            // example; other values leave the OS name unchanged.
            if (arc == Fendavel.MSystemHlp.OS.OSInfo.OSArchitecture.x64 || arc == Fendavel.MSystemHlp.OS.OSInfo.OSArchitecture.x86)
                os = os + " " + arc.ToString();

            string messageBody;
            var appName = BELVOLIA.Shared.Model.AppBaseData.GetAssemblyVersionStringEx();

            string model = "";
            string version = "";
            var m_MainState_Snap = _om2bMM.MainState_Snap;
            // A missing snapshot or missing router data leaves model empty, which selects the
            // short body.
            if (m_MainState_Snap != null)
            {
                if (m_MainState_Snap.bestRtrVMD != null)
                {
                    model = m_MainState_Snap.bestRtrVMD.ModelName;
                    version = m_MainState_Snap.bestRtrVMD.FirmwareVersion;
                }
            }

            // The short form has three labelled lines ending with an empty reason line; the long
            // form adds a dashed separator and the model and firmware lines.
            if (string.IsNullOrEmpty(model))
            {
                messageBody = string.Format("Software Version: {0}" + Environment.NewLine + "Betriebssystem: {1}" + Environment.NewLine + "Reklamationsgrund: " + Environment.NewLine,
                        appName,
                        os);
            }
            else
            {
                messageBody = string.Format("Software Version: {0}" + Environment.NewLine + "Betriebssystem: {1}" + Environment.NewLine + "Reklamationsgrund: " + Environment.NewLine + "-------------------------------------------------------" + Environment.NewLine + "Modellnummer: {2}" + Environment.NewLine + "Firmware Version: {3}" + Environment.NewLine,
                        appName, 
                        os, 
                        model,
                        version); 
            }

            return messageBody;

        }
    }
}
