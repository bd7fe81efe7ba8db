namespace BELVOLIA.OM2bPages.PageOM2b_Security
{
    /// <summary>
    /// Order gives Red the value zero, so a default value reads as Red.
    /// </summary>
    public enum TrafficLightState
    {
        Red, 
        Orange, 
        Green
    }
}
