/*
 * XAML markup extensions that turn attribute values into help command parameter objects. Each
 * ProvideValue builds a new object from the extension's own properties. The overlay variant also
 * records the element the markup is applied to. CHMHelpEnumExt turns a HelpTopic into a nullable
 * uint, the same type as TargetHelpTopic.
 */
using System;
using System.Windows;
using System.Windows.Markup;


namespace ObmeRia.View.Helper
{
    public class VMOverlayHelpCMDParameterExt : MarkupExtension
    {
        public OverlayHelpTopic OverlayHelpTopic { get; set; }

        public object PageID { get; set; }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            // If the service is missing or its target is not a UIElement, PlacementTarget stays
            // null instead of throwing.
            IProvideValueTarget service = (serviceProvider.GetService(typeof(IProvideValueTarget)) as IProvideValueTarget);
            UIElement relativeViewUIElement = null;
            if (service != null)
            {
                relativeViewUIElement = (service.TargetObject as DependencyObject) as UIElement;
            }

            return new VMOverlayHelpCMDParameter { OverlayHelpTopic = this.OverlayHelpTopic, PlacementTarget = relativeViewUIElement, PageID = PageID };
        }
    }

    public class VMCHMHelpCMDParameter
    {
        public uint? TargetHelpTopic { get; set; }

        public override string ToString()
        {
            // A null topic concatenates as empty text, so null gives "TargetHelpTopic:" and 42
            // gives "TargetHelpTopic:42".
            return "TargetHelpTopic:" + TargetHelpTopic;
        }
    }

    public class VMCHMHelpCMDParameterExt : MarkupExtension
    {
        public uint? TargetHelpTopic { get; set; }
        
        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return new VMCHMHelpCMDParameter { TargetHelpTopic = this.TargetHelpTopic };
        }
    }

    public class CHMHelpEnumExt : MarkupExtension
    {
        public HelpTopic? HelpTopic { get; set; }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            if (HelpTopic == null)
            {
                // Boxes to plain null, so a nullable target receives no topic at all.
                return default(uint?);
            }
            else
            {
                return (uint)HelpTopic;
            }
        }
    }



}
