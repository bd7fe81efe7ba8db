/*
 * Defines command parameter objects with nullable page numbers, a stack flag or a payload, each
 * readable through ToString. In both classes CompareTo reports only equal (0) or different (1),
 * never a negative value. The markup extension lets XAML build a VMLPageMngCMDParameter from
 * attribute values.
 */
using System;
using System.Windows.Markup;

namespace ObmeRia.View.Helper
{
    public class VMLPageMngCMDParameter : IComparable
    {
        public int? SourcePage { get; set; }
        public int? TargetPage { get; set; }
        public bool? KillStack { get; set; }

        public override string ToString()
        {
            return String.Format("SourcePage:{0} TargetPage:{1} KillStack:{2}",SourcePage,TargetPage,KillStack);
        }
        /// <summary>
        /// Returns 0 only when all three nullable fields match, where null equals only null, so
        /// SourcePage null against 2 returns 1. Anything else, including null or another type, also
        /// returns 1, so this gives no ordering.
        /// </summary>
        public int CompareTo(object obj)
        {
            VMLPageMngCMDParameter b = obj as VMLPageMngCMDParameter;
            if (b == null) return 1;
            int ret = 0;
            if (this.SourcePage!=b.SourcePage)
            {
                ret = 1;
            }
            else if (this.TargetPage != b.TargetPage)
            {
                ret = 1;
            }
            else if (this.KillStack != b.KillStack)
            {
                ret = 1;
            }
            return ret;
        }
    }
    public class VMLPageMngCMDNotifyPageParameter : IComparable
    {
        public int? TargetPage { get; set; }
        public object Payload { get; set; }
        
        public override string ToString()
        {
            return String.Format("TargetPage:{0} Payload:{1}", TargetPage,Payload);
        }

        public int CompareTo(object obj)
        {
            VMLPageMngCMDNotifyPageParameter b = obj as VMLPageMngCMDNotifyPageParameter;
            if (b == null) return 1;
            int ret = 0;
            // Payload is compared with object !=, which compares references, so two separately
            // boxed 5s count as different and return 1.
            if (this.TargetPage != b.TargetPage || this.Payload != b.Payload)
            {
                ret = 1;
            }
            return ret;
        }
    }

    public class VMLPageMngCMDParameterExt : MarkupExtension
    {
        public int? SourcePage { get; set; }
        public int? TargetPage { get; set; }
        public bool? KillStack { get; set; }

        /// <summary>
        /// Ignores serviceProvider and returns a new parameter each time it is evaluated, copying
        /// the three properties as they were set in markup.
        /// </summary>
        public override object ProvideValue(IServiceProvider serviceProvider)
        {

            return new VMLPageMngCMDParameter() { SourcePage = SourcePage, KillStack = KillStack, TargetPage = TargetPage };

        }
    }

}
