namespace ReadyShipper.Enumerators
{
    /// <summary>
    /// Three inspector modes: custom, report and product.
    /// </summary>
    public enum InspectorMode
    {
        Custom,
        Report,
        Product        
    }
}
