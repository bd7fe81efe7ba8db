/*
 * Reports whether code runs inside a visual designer by reading the default value of WPF's
 * IsInDesignMode property metadata for DependencyObject.
 */
using System.ComponentModel;
using System.Windows;

namespace ObmeRia.MView.Helper
{
    public static class HelperDesignTime
    {
        public static bool IsInDesignTime
        {
            get
            {
                return (bool)DependencyPropertyDescriptor.
                    FromProperty(DesignerProperties.IsInDesignModeProperty, typeof(DependencyObject)).
                    Metadata.DefaultValue;
            }
        }
    }



}
