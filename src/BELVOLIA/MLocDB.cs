// STAND-IN: the program's numbered text database is missing; like
// the decoders of 053 it decodes nothing, each text reads "#" + its id. The README names it.

/// <summary>Numbered text database that 034 reads as <c>MLocDB.DB.STR(id)</c>; hands on to the decoder stand-in R.</summary>
public sealed class MLocDB
{
    public static readonly MLocDB DB = new MLocDB();

    public string STR(int id)
    {
        return R.B(id);
    }
}
