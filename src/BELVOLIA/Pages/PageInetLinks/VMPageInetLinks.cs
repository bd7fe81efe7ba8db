/*
 * View model for the internet links page: a three-level tree of super categories, categories and
 * single links, plus one routed command for opening a link. At run time the list starts empty and
 * is replaced by the deserialized list when the VML page is first activated. In the designer, two
 * sample super categories with IDs 0 and 1 are built, each holding two categories of two links.
 * The container classes below are also the shapes the XmlSerializer reads from the link file.
 */
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Input;
using ObmeRia.MView.BaseClasses;
using A;

namespace BELVOLIA.Pages.PageInetLinks
{
    public class VMPageInetLinks : VMPageBase
    {
        public VMPageInetLinks()
        {
            // Never null after construction, although the VML may replace it with a different
            // instance.
            SuperCategoryContainerList = new ObservableCollection<SuperCategoryContainer>();


            // Attach Bindings
            BindingCMDOpenLink = new CommandBinding(CMDOpenLink);
            BindingCMDOpenLink.Executed += new ExecutedRoutedEventHandler(BindingCMDOpenLink_Executed);

            // Sample data is built only for the designer, so previews show a filled tree without
            // the link file.
            if (ObmeRia.MView.Helper.HelperDesignTime.IsInDesignTime)
            {
                ObservableCollection<CategoryContainer> list_CategoryContainer1 =
                    new ObservableCollection<CategoryContainer>();

                CategoryContainer categoryContainer11 = new CategoryContainer();
                categoryContainer11.CategoryTitle = R.B(30268);
                categoryContainer11.LinkList.Add(new SingleLink(R.B(30287), R.B(30316)));
                categoryContainer11.LinkList.Add(new SingleLink(R.B(30355), R.B(30384)));

                CategoryContainer categoryContainer12 = new CategoryContainer();
                categoryContainer12.CategoryTitle = R.B(30423);
                categoryContainer12.LinkList.Add(new SingleLink(R.B(30442), R.B(30622)));
                categoryContainer12.LinkList.Add(new SingleLink(R.B(30661), R.B(30690)));

                list_CategoryContainer1.Add(categoryContainer11);
                list_CategoryContainer1.Add(categoryContainer12);

                ObservableCollection<CategoryContainer> list_CategoryContainer2 =
                    new ObservableCollection<CategoryContainer>();

                CategoryContainer categoryContainer21 = new CategoryContainer();
                categoryContainer21.CategoryTitle = R.B(30729);
                categoryContainer21.LinkList.Add(new SingleLink(R.B(30748), R.B(30777)));
                categoryContainer21.LinkList.Add(new SingleLink(R.B(30816), R.B(30845)));

                CategoryContainer categoryContainer22 = new CategoryContainer();
                categoryContainer22.CategoryTitle = R.B(30884);
                categoryContainer22.LinkList.Add(new SingleLink(R.B(30903), R.B(30932)));
                categoryContainer22.LinkList.Add(new SingleLink(R.B(30971), R.B(31000)));

                list_CategoryContainer2.Add(categoryContainer21);
                list_CategoryContainer2.Add(categoryContainer22);

                SuperCategoryContainer superCategory11 = new SuperCategoryContainer();
                superCategory11.SuperCategoryTitle = R.B(31039);
                // IDs 0 and 1 match the two explicit cases of ConverterSuperCategoryID2Image, so
                // the preview shows the home and tools icons.
                superCategory11.SuperCategoryID = 0;
                superCategory11.CategoryList = list_CategoryContainer1;

                SuperCategoryContainer superCategory12 = new SuperCategoryContainer();
                superCategory12.SuperCategoryTitle = R.B(31066);
                superCategory12.SuperCategoryID = 1;
                superCategory12.CategoryList = list_CategoryContainer2;

                SuperCategoryContainerList.Add(superCategory11);
                SuperCategoryContainerList.Add(superCategory12);
            }

        }

        #region commands
        /// <summary>
        /// One static command shared by all instances. Each instance routes it through its own
        /// BindingCMDOpenLink.
        /// </summary>
        public static readonly RoutedCommand CMDOpenLink = new RoutedCommand(R.B(31107), typeof(VMPageInetLinks));
        #endregion

        /// <summary>
        /// Resolved through the base class on every access. The command handler checks it for null
        /// before forwarding.
        /// </summary>
        public VMLPageInetLinks vml
        {
            get { return GetVML<VMLPageInetLinks>(); }
        }

        #region visual model values
        /// <summary>
        /// element for internet links page
        /// </summary>
        public ObservableCollection<SuperCategoryContainer> SuperCategoryContainerList { get; set; }
        #endregion
        
        #region binding command properties
        public CommandBinding BindingCMDOpenLink { get; private set; }
        #endregion


        #region binding command event handler
        /// <summary>
        /// Expects the link text as the command parameter. A non-string parameter reaches
        /// OnCMDOpenLink as null because of the as-cast.
        /// </summary>
        private void BindingCMDOpenLink_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            if (vml == null) { return; }

            var strURI=e.Parameter as string;

            vml.OnCMDOpenLink(strURI);
        }
        #endregion
    }

    /// <summary>
    /// One titled group of links. The constructor creates an empty LinkList, so a new instance
    /// never has a null list unless it is set to one.
    /// </summary>
    public class CategoryContainer
    {
        public CategoryContainer()
        {
            LinkList = new ObservableCollection<SingleLink>();
        }
        public string CategoryTitle { get; set; }
        public ObservableCollection<SingleLink> LinkList { get; set; }
    }

    /// <summary>
    /// One link: Text is the shown label and Link is the target.
    /// </summary>
    public class SingleLink
    {
        public SingleLink(string text, string link)
        {
            Text = text;
            Link = link;
        }

        /// <summary>
        /// XmlSerializer needs a public parameterless constructor to build instances while reading
        /// the link file.
        /// </summary>
        public SingleLink() { }

        public string Text { get; set; }
        public string Link { get; set; }
    }

    /// <summary>
    /// Top level of the link tree. SuperCategoryID drives the icon chosen by
    /// ConverterSuperCategoryID2Image: 0, 1 or any other value.
    /// </summary>
    public class SuperCategoryContainer
    {
        public SuperCategoryContainer()
        {
            CategoryList = new ObservableCollection<CategoryContainer>();
        }
        public int SuperCategoryID { get; set; }
        public string SuperCategoryTitle { get; set; }
        public ObservableCollection<CategoryContainer> CategoryList { get; set; }
    }
}
