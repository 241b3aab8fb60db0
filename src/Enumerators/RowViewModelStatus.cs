namespace ReadyShipper.Enumerators
{
    /// <summary>
    /// Row load states; IsEmpty is zero and thus the default value.
    /// </summary>
    public enum RowViewModelStatus
	{
		IsEmpty,
		NotLoaded,
		Loading,
		Loaded
	}
}
