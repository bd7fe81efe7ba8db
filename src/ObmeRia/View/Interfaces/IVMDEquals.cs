using System;
using ObmeRia.MView.BaseClasses;

using ObmeRia;

namespace ObmeRia.View.Interfaces
{
    public interface IVMDEquals
    {
        /// <summary>
        /// Compares against another IVMDEquals instance instead of object, so comparisons stay
        /// between view-model data types.
        /// </summary>
        Boolean VMDEquals(IVMDEquals vmd);

        /// <summary>
        /// Der Unterschied zu Equals ist, das manche Properties intern schon normalisiert sind,
        /// um den Binding-Superlativ  Convertern zu sparen.
        /// Da man aber dann bei einer Prüfung auf Wertgleichheit wieder den Superlativ hätte, pro Property
        /// wird diese Methode benötigt, die auch die internen Werte prüft oder bei können direkt in equals
        /// anfangs prüfen, ob gleiche viele
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        Boolean VMDViewRelevantEquals(IVMDEquals obj);
    }
}
