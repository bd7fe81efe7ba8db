using Fendavel.MSystemHlp.OS;

using ObmeRia.MView;


using BELVOLIA.Shared;

namespace BELVOLIA.Pages.PageConnOverview
{
    /// <summary>
    /// Represents the direct links to the used search engine providers.
    /// </summary>
    internal enum SearchProvider
    {
        /// <summary>
        /// The direct link will be [Link prefix]eLogo/send1.pl?si=[url search parameter]
        /// </summary>
        Brirenix = 1,

        /// <summary>
        /// The direct link will be [Link prefix]search?q=[url search parameter]
        /// </summary>
        Google
    }
}
