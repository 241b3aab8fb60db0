namespace ReadyShipper.Printing
{
    /// <summary>
    /// One method, Select, returning a printer choice as a string.
    /// </summary>
    public interface ISelectPrinterHandler
    {
        string Select();
    }
}
