namespace ReadyShipper.Model.FieldDescriptions
{
    /// <summary>
    /// A field's display name and tooltip text, both read-only.
    /// </summary>
    public interface IFieldDescription
    {
        string DisplayName { get; }
        string ToolTip { get; }
    }
}
