/*
 * A WPF Selector that checks whether its items hold a single object. If they do, it selects that
 * item, shows its text through FirstItemString and sets IsMoreThanOneAdapter to false. If not, it
 * sets IsMoreThanOneAdapter to true. Both replacing ItemsSource and changing the Items collection
 * send the new contents through UpdateElements, which asks IsExactlyOneObject to inspect them.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Markup;

namespace ObmeRia.View.Controls
{
  public class ToTextBoxRelapsingComboBox: Selector
  {
    #region "Propety"

    public static readonly DependencyProperty FirstItemStringProperty;
    public static readonly DependencyProperty IsMoreThanOneAdapterProperty;

    #endregion

    #region "Constructor"

    static ToTextBoxRelapsingComboBox()
    {
      FirstItemStringProperty = DependencyProperty.Register( "FirstItemString", typeof (string), typeof (ToTextBoxRelapsingComboBox) );
      IsMoreThanOneAdapterProperty = DependencyProperty.Register( "IsMoreThanOneAdapter", typeof (bool?), typeof (ToTextBoxRelapsingComboBox) );

      // Makes the default theme style keyed to this type, not to Selector, supply the template.
      DefaultStyleKeyProperty.OverrideMetadata( typeof( ToTextBoxRelapsingComboBox ), new FrameworkPropertyMetadata( typeof( ToTextBoxRelapsingComboBox ) ) );
    }

    public ToTextBoxRelapsingComboBox()
    {
      Focusable = false;

      IsMoreThanOneAdapter = false;

    }

    #endregion

    #region "virtual override method"

    public override void OnApplyTemplate()
    {
      base.OnApplyTemplate();
    }

    protected override void OnMouseEnter( System.Windows.Input.MouseEventArgs e )
    {
      base.OnMouseEnter( e );
    }

    #endregion

    #region "get set property"

    public string FirstItemString
    {
      get { return (string) (GetValue( FirstItemStringProperty ) ); }
      set { SetValue( FirstItemStringProperty, value ); }
    }

    public bool? IsMoreThanOneAdapter
    {
      get { return GetValue( IsMoreThanOneAdapterProperty ) as bool?; }
      set { SetValue( IsMoreThanOneAdapterProperty, value ); }
    }

    #endregion

    /// <summary>
    /// Reset rewinds the enumerator so the check starts at the first element. An empty list throws,
    /// and the caller catches it. A null second element still counts as exactly one, so [a, null,
    /// b] yields true with first = a.
    /// </summary>
    private static bool IsExactlyOneObject( IEnumerator numerator, ref object first )
    {
      numerator.Reset();
      if ( numerator.MoveNext() == false )
        throw new ApplicationException();
      first = numerator.Current;

      return (numerator.MoveNext() == false) || (numerator.Current == null);
    }

    protected override void OnItemsSourceChanged( IEnumerable oldValue, IEnumerable newValue )
    {
      // A null new source is ignored, so the properties keep their previous values.
      if ( newValue != null )
        UpdateElements( newValue );
    }

    protected override void OnItemsChanged( NotifyCollectionChangedEventArgs e )
    {
      base.OnItemsChanged( e );
      if ( Items == null )
        return;

      UpdateElements( Items );
    }

    private void UpdateElements( IEnumerable list )
    {
      // Any exception, such as an empty list, is swallowed, and the properties keep their previous
      // values.
      try
      {
        object first = null;

        if ( IsExactlyOneObject( list.GetEnumerator(), ref first ) == true )
        {
          FirstItemString = first.ToString();
          SelectedItem = first;
          IsMoreThanOneAdapter = false;
        } else
        {
          IsMoreThanOneAdapter = true;
        }
      } catch ( Exception ) {}
    }


  }
}
