using System.Collections.Generic;
using System.Windows.Controls;

namespace ObmeRia.View.BaseClasses
{
    /// <summary>
    /// Base of the page factories of a frame: keeps each page made, by page id, so a page keeps
    /// its state when it is shown again.
    /// </summary>
    public class VPageFactoryBase
    {
        protected Dictionary<int, Page> _cache = new Dictionary<int, Page>();
    }
}
