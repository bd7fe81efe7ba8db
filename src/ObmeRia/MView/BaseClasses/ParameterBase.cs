/*
 * Declares an empty class that serves as the common type for page parameters.
 */
namespace ObmeRia.MView.BaseClasses {
  public class ParameterBase {
  }
}
