using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using ObmeRia.MView.DatabindingHelper;

namespace ObmeRia.View.Helper
{
    /// <summary>
    ///     Hilfsklasse, die Informationen über einen Knopf (z.B. in der MainView) hält
    /// </summary>
    public class CustomCommandTarget : ICommand
    {
        /// <summary>
        ///     Der TEXT, der im Element angezeigt werden soll
        /// </summary>
        public MViewType<string> Text { get; set; }

        /// <summary>
        /// Der TOOLTIP, der im Element angezeigt werden soll
        /// </summary>
        public MViewType<string> ToolTip { get; set; }

        /// <summary>
        ///     Das IMAGE, das im Element angezeigt werden soll
        /// </summary>
        public MViewType<ImageSource> Image { get; set; }

        /// <summary>
        ///     Die VISIBILITY, die im Element gesetzt werden soll
        /// </summary>
        public MViewType<Visibility> Visibility { get; set; }

        /// <summary>
        ///     Wenn dieser Wert auf <code>true</code> gesetzt ist, handelt es sich bei diesem <see cref="CustomCommandTarget" />
        ///     einfach
        ///     um ein HILFSELEMENT (das eigentlich mit Daten gefüllt werden muss)
        /// </summary>
        public MViewType<bool> IsStaticElement { get; set; }


        /// <summary>
        ///     Erstellt eine neue Instanz der <see cref="CustomCommandTarget" />-Klasse
        /// </summary>
        public CustomCommandTarget()
        {
            Text = new MViewType<string>(null);
            ToolTip = new MViewType<string>(null);
            Image = new MViewType<ImageSource>(null);
            // Entries start hidden until a caller sets Visibility to another value.
            Visibility = new MViewType<Visibility>(System.Windows.Visibility.Collapsed);
            IsStaticElement = new MViewType<bool>(false);
        }

        /// <summary>
        ///     Erstellt eine neue Instanz der <see cref="CustomCommandTarget" />-Klasse
        /// </summary>
        /// <param name="text">Der TEXT, der im Element angezeigt werden soll</param>
        /// <param name="image">Das IMAGE, das im Element angezeigt werden soll</param>
        /// <param name="toolTip">Der TOOLTIP, der im Element angezeigt werden soll</param>
        public CustomCommandTarget(string text, ImageSource image, string toolTip)
        {
            Text = new MViewType<string>(text);
            ToolTip = new MViewType<string>(toolTip);
            Image = new MViewType<ImageSource>(image);
            Visibility = new MViewType<Visibility>(System.Windows.Visibility.Collapsed);
            IsStaticElement = new MViewType<bool>(false);
        }

        /// <summary>
        ///     Erstellt eine neue Instanz der <see cref="CustomCommandTarget" />-Klasse
        /// </summary>
        /// <param name="text">Der TEXT, der im Element angezeigt werden soll</param>
        /// <param name="image">Das IMAGE, das im Element angezeigt werden soll</param>
        /// <param name="toolTip">Der TOOLTIP, der im Element angezeigt werden soll</param>
        /// <param name="visibility">Die VISIBILITY, mit der das Element initialisiert werden soll</param>
        public CustomCommandTarget(string text, ImageSource image, string toolTip, Visibility visibility)
            : this(text, image, toolTip)
        {
            // The chained constructor has already created the wrapper with Collapsed. Only its
            // value is replaced here.
            Visibility.Value = visibility;
        }

        #region COMMAND MGMT

        /// <summary>
        ///     <see cref="CanExecute" /> gibt IMMER <code>true</code> zurück
        /// </summary>
        /// <param name="parameter"></param>
        /// <returns>IMMER <code>true</code></returns>
        public bool CanExecute(object parameter)
        {
            // Controls bound to this command are therefore never disabled through it. Use
            // Visibility to hide an entry instead.
            return true;
        }

        /// <summary>
        ///     Triggert das <see cref="Executed" />-Event (mit diesem <see cref="CustomCommandTarget" /> als SENDER-PARAMETER)
        /// </summary>
        /// <param name="parameter"></param>
        public void Execute(object parameter)
        {
            // A handler that throws is caught here and the caller never sees it. Because the
            // handlers run in subscription order, any handlers after the failing one are skipped
            // for this call.
            try
            {
                // With no subscribers the event field is null, and invoking it would throw.
                if (Executed != null)
                {
                    // The entry itself is passed as the sender, so a handler shared by several
                    // entries can tell which one was chosen.
                    Executed(this, parameter);
                }
            }
            catch (Exception)
            {
            }
        }        

        public event CustomMenuItemEventHandler Executed;
        public event EventHandler CanExecuteChanged;

        #endregion

        public override string ToString()
        {
            // This returns null for an entry built with the parameterless constructor, unless Text
            // is set later.
            return Text.Value;
        }
    }
}
