/*
 * Loads the FAQ entries from an XML file into the paired VMPageFAQ and opens the compiled help
 * topic for an entry when that view model asks. Every page lifecycle override hands itself to the
 * matching PageCalled… method of the base class. OnSetActive fetches the application's reporting
 * object on each activation, but it reads the file only on the first one, because the serializer
 * field also serves as a loaded-once flag. OpenFAQLink is reached through VMPageFAQ's command
 * handler. It shows the help topic owned by the page's window and then queues the entry's link and
 * text for reporting.
 */
using System;
using System.Collections.ObjectModel;
using System.Text;
using System.Windows;
using System.Xml.Serialization;
using System.IO;
using System.Windows.Interop;
using MCommon;
using ObmeRia.MView.BaseClasses;
using ObmeRia.Model;
using ObmeRia.View.Helper;

namespace BELVOLIA.Pages.PageFAQ
{
    public class VMLPageFAQ : VMLPageBase
    {
        /// <summary>
        /// Looked up again from Application.Current on each activation, and null when the
        /// application does not implement this interface.
        /// </summary>
        ITAHMAppModelMain _lorravexApp = null;
        /// <summary>
        /// Stays null while no application model is found, and OpenFAQLink then skips the reporting
        /// step.
        /// </summary>
        IDorroLorReporting _reporting = null;
        /// <summary>
        /// Created on the first activation. Once it is set, later activations skip the file, even
        /// if that first read threw.
        /// </summary>
        XmlSerializer _serializer;
        CHMHelp _chmHelper;
        /// <summary>
        /// Both paths are relative, so they resolve against the process's current directory.
        /// </summary>
        String _filename = @"Config\FAQList.xml";              // Datei für FAQ-Einträge
        String _helpFilename = @"Docs\TotalHelpViewer.chm";    // Hilfedatei

        public VMLPageFAQ()
        {
            _chmHelper = new CHMHelp();
        }

        public VMPageFAQ vm
        {
            get { return GetVM< VMPageFAQ >(); }
        }       

        public override void OnInitPage()
        {
            base.OnInitPage();
            PageCalledOnInitPage(this);
        }

        public override bool OnSetActive()
        {       
            _lorravexApp = Application.Current as ITAHMAppModelMain;
            if (_lorravexApp != null)
            {
                _reporting = _lorravexApp.GetIDorroLorReporting();
            }

            // Guards the one-time load, so entries are not read again each time the page is
            // reactivated.
            if( _serializer == null )
            {
                _serializer = new XmlSerializer(typeof(ObservableCollection<SingleFAQLink>) );
                StreamReader reader = null;

                try
                {
                    // Reads with Encoding.Default rather than a fixed encoding. A byte order mark
                    // in the file can still override it.
                    reader = new System.IO.StreamReader(_filename, System.Text.Encoding.Default );

                    // Replaces the empty collection created by the VMPageFAQ constructor. If
                    // opening or parsing throws, the catch leaves that empty list in place.
                    vm.FAQLinkList = (ObservableCollection<SingleFAQLink>) _serializer.Deserialize(reader );
                }
                catch (Exception)
                {
                }
                finally
                {
                    // reader is still null when the StreamReader constructor itself threw, for
                    // example because the file is missing.
                    if (reader != null)
                    {
                        reader.Close();
                        reader.Dispose();
                    }
                    reader = null;
                }                    
            }                
            return PageCalledOnSetActive(this);
        }

        public override void OnShowPage()
        {
            PageCalledOnShowPage(this);
        }

        public override bool OnKillActive()
        {
            return PageCalledOnKillActive(this);
        }

        public override void OnHidePage()
        {
            PageCalledOnHidePage(this);
        }

        public override void OnCleanupPage()
        {
            PageCalledOnCleanupPage(this);
        }

        public override bool OnQueryIsModified()
        {
            return PageCalledOnQueryIsModified(this);
        }

        public override bool OnQueryCancel()
        {
            return PageCalledOnQueryCancel(this);
        }

        public override void OnCancel()
        {
            PageCalledOnCancel(this);
        }

        //-- local Methods ------------------------------------------------

        #region FAQ - Function
        internal void OpenFAQLink(SingleFAQLink faqlink)
        {
            if (faqlink == null)
                return;

            // A negative ChmID marks an entry without a help topic, so nothing is opened and
            // nothing is reported.
            if (faqlink.ChmID < 0)
                return;

            Window funkWindow = SafeOwner() as Window;
            IntPtr hParent = IntPtr.Zero;
            // With no owner window, hParent stays IntPtr.Zero and the help opens without a parent.
            if (funkWindow != null)
                hParent = (new WindowInteropHelper(funkWindow)).Handle;

            // ChmID is known to be non-negative here, so the uint cast keeps its value; for
            // example, 3 stays 3.
            _chmHelper.ShowHelp(hParent, _helpFilename, (uint) faqlink.ChmID );

            // Reporting runs only after the help call, and only if OnSetActive found a reporting
            // object.
            if (_reporting != null)
            {
                _reporting.EnqueueDorroLorFollowRedirects(faqlink.DorrolorLink, faqlink.Text);
            }
        }

        #endregion FAQ - Function

        #region Help - Function
        internal void OnCMDOpenHelpPortal()
        {
        }
        #endregion Help - Function
    }

}
