using System.Windows;
using System.Windows.Controls;
using ObmeRia.View.Helper;

namespace ObmeRia.View.Controls
{
    // https://learn.microsoft.com/de-de/dotnet/desktop/wpf/advanced/how-to-force-a-single-line-on-a-wrapping-textblock?view=netframeworkdesktop-4.8
    public class OneLineTextBlock : TextBlock
    {
        /// <summary>
        /// Adds this type as an owner of TextBlock.Text with a coerce callback, so every value set
        /// on Text is rewritten into a single line.
        /// </summary>
        static OneLineTextBlock()
        {
            //      Dass WPF den Zeilenumbruch vornimmt, kann mit dem CoerceValueCallback von WPF verhindert werden.
            //      Diese Callback-Funktion ersetzt jedes Vorkommen eines Zeilenvorschubs durch ein Leerzeichen, so dass der TextBlock auf eine Zeile beschränkt ist.
            //      Definieren Sie diese Callback-Funktion in der statischen Klassenkonstruktor:
            TextProperty.AddOwner(typeof(OneLineTextBlock),
            new FrameworkPropertyMetadata(null,
                new CoerceValueCallback(CoerceText)));
        }
        /// <summary>
        /// A value that is not a string reaches the helper as null.
        /// </summary>
        private static object CoerceText(DependencyObject d, object value)
        {
            return StringHelper.CoerceText(value as string);
        }
    }
}
