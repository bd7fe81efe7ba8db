/*
 * Declares OM2ButtonCommand, a public class with no fields, properties or methods.
 */
namespace ObmeRia.View.Helper
{
    public class OM2ButtonCommand
    {
    }
}
