using System.Windows;
using System.Windows.Controls;


using ObmeRia.MView.BaseClasses;
using DlgManagerNS.Shared.MView;

namespace DlgManagerNS.Pages.PageDlgPassword
{
  /// <summary>
  /// Interaction logic for VPageDlgPassword.xaml
  /// </summary>
  public partial class VPageDlgPassword : Page
  {

    public VPageDlgPassword(VMPageBase vmBase) 
    {
#pragma warning disable 168
      // A wrong view model type yields null here, and the bindings below would then throw
      // NullReferenceException.
      VMPageDlgPassword VM = vmBase as VMPageDlgPassword;
#pragma warning restore 168
      InitializeComponent();

      this.rootElement.DataContext = VM;

      //-----------------
      // ResourceManager fuer Sprache einstellen
      // Die eigene VM verwendet _ivmFactory.ResourceManager
      //-----------------
      DlgManagerVMStatic.ViewModelFactory.LanguageResourceManager.ChangeResourceDict(this.Resources.MergedDictionaries);

      // The commands are bound on the page, so buttons inside it reach the view model's handlers.
      this.CommandBindings.Add(VM.BtnBindingCMDBtn_Close);
      this.CommandBindings.Add(VM.BtnBindingCMDBtn_Save_SPEEDPORT_PWD);

      // The view model is given direct references to the controls, so it can read them, for
      // example the password text, which the password box does not expose as a bindable property.
      VM.UIElementPasswordbox = this.RouterPasswordbox;
      VM.UIElementRouter_Username_checkbox = this.Router_Username_checkbox;
      VM.UIElementRouter_Username = this.Router_Username_Edit;

      VM.HintTextBorder = this.HintTextBorder;
    }

    // wenn man die Routing-Events registriert, muss der Handler eine bestimmte Signatur hat
    // -> sender   verweist auf das Objekt, wo das Event aufgetreten ist
    // -> RoutedEventArgs  enthält weitere Informationen, z.B. welches Event vorliegt, wer die Event-Quelle ist
    //                     (obwohl das Event ja im sender verfolgt werden kann ???
    // Man muss jedenfalls  e als RoutedEventArgs angeben (man könnte hier natürlich auch  MouseEventArgs nehmen,
    // weil die ja von RoutedEventArgs abgeleitet ist (aber meistens tut man das nicht)
    private void Page_Loaded(object sender, RoutedEventArgs e)
    {
   
    }



  }



}
