/*
 * Sync state, read together with the type name as Sync.Ing, Sync.Ed or Sync.Error.
 */
namespace ReadyShipper.ViewModels
{
	public enum Sync
	{
		Ing,
		Ed,
		Error
	}
}
