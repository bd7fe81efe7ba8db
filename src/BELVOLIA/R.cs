// STAND-IN: the program hides its texts behind numbered
// decoders whose classes are missing. This stand-in decodes nothing: each text reads "#" + its id (or name),
// so every id stays distinct. The README names it.

/// <summary>Hidden-string decoder stand-in; the decoders A.R, d.R, UiA.R, Fendavel.R, ... hand on to it.</summary>
public static class R
{
    public static string B(int id)
    {
        return "#" + id;
    }

    public static string M(int id)
    {
        return B(id);
    }

    public static string S(string name)
    {
        return "#" + name;
    }

    public static string BA(string name)
    {
        return S(name);
    }

    // named texts of the firmware update calls (034 CallWizFWUpdate)
    public static string FWUpdate { get { return S("FWUpdate"); } }
    public static string RepeaterUpdateNotPossible { get { return S("RepeaterUpdateNotPossible"); } }
    public static string RepeaterUpdateNotPossibleAdapter { get { return S("RepeaterUpdateNotPossibleAdapter"); } }
}
