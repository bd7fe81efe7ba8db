namespace Fendavel.MSystemHlp.HSDB
{
    public enum Continents
    {
        Europe,
        Asia,
        Africa,
        NorthAmerica,
        SouthAmerica,
        Oceania,
    }
}
