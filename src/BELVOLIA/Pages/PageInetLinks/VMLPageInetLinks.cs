/*
 * Logic side of the internet links page. The first time the page becomes active, it loads the list
 * of link super categories from an XML file into its view model. All lifecycle overrides forward
 * to the matching PageCalled methods of the base class with this page. Loading errors are
 * swallowed, which leaves the view model's current list in place.
 */
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Text;
using ObmeRia.MView.BaseClasses;
using System.Xml.Serialization;
using A;

namespace BELVOLIA.Pages.PageInetLinks
{
    /// <summary>
    /// Paired with VMPageInetLinks, reached through the vm property.
    /// </summary>
    public class VMLPageInetLinks : VMLPageBase
    {
        /// <summary>
        /// Also serves as a load-once flag: while it is null, the link file has not been read yet.
        /// </summary>
        private XmlSerializer _serializer = null;

        /// <summary>
        /// The file read on first activation. If the path is relative, StreamReader resolves it
        /// against the process's current directory.
        /// </summary>
        private string _filename = R.B(30221);

        #region constructor / destructor
        public VMLPageInetLinks()
        {
        }
        #endregion

        /// <summary>
        /// underlying own VM
        /// </summary>
        public VMPageInetLinks vm
        {
            get { return GetVM<VMPageInetLinks>(); }
        }

        #region PageLifecycle
        public override void OnInitPage()
        {
            base.OnInitPage();

            base.PageCalledOnInitPage(this);
        }

        /// <summary>
        /// The serializer is assigned before the read is attempted. A failed or missing file
        /// therefore is not retried on later activations, and the list keeps whatever it held
        /// before.
        /// </summary>
        public override bool OnSetActive()
        {
            if (null == _serializer)
            {
                _serializer = new XmlSerializer(typeof(ObservableCollection<SuperCategoryContainer>));

                StreamReader textReader = null;
                try
                {
                    // Encoding.Default is the system's default encoding, so the file's bytes are
                    // read using that code page.
                    textReader = new StreamReader(_filename, Encoding.Default);
                    // The deserialized collection replaces the view model's list instance instead
                    // of being merged into it.
                    vm.SuperCategoryContainerList = (ObservableCollection<SuperCategoryContainer>)_serializer.Deserialize(textReader);
                }
                catch (Exception)
                {
                }
                finally
                {
                    // The reader is closed only if it was opened, so an exception in the
                    // StreamReader constructor skips cleanup safely.
                    if (null != textReader)
                    {
                        textReader.Close();
                        textReader.Dispose();
                    }
                    textReader = null;
                }
            }
            // Activation continues through the base class whether or not loading succeeded.
            return base.PageCalledOnSetActive(this);
        }

        public override void OnShowPage()
        {
            base.PageCalledOnShowPage(this);
        }

        public override bool OnKillActive()
        {
            return base.PageCalledOnKillActive(this);
        }

        public override void OnHidePage()
        {
            base.PageCalledOnHidePage(this);
        }

        public override void OnCleanupPage()
        {
            base.PageCalledOnCleanupPage(this);
        }

        public override bool OnQueryIsModified()
        {
            return base.PageCalledOnQueryIsModified(this);
        }

        public override bool OnQueryCancel()
        {
            return base.PageCalledOnQueryCancel(this);
        }

        public override void OnCancel()
        {
            base.PageCalledOnCancel(this);
        }
        #endregion

        internal void OnCMDOpenLink(string strURI)
        {
            if (null != strURI)
            {
                if (strURI.Length > 0)
                {
                }
            }
        }
    }
}
