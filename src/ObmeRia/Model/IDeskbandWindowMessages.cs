/*
 * Declares a single parameterless notification, DeskbandSaysHello, without result.
 */
namespace ObmeRia.Model
{
    public interface IDeskbandWindowMessages
    {
        void DeskbandSaysHello();
    }
}
