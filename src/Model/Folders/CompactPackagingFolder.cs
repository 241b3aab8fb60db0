/*
 * Specializes the generic compact folder for packagings, with a native packaging filter and a
 * ReadyCloudFilter.
 */
using ReadyShipper.Model.Filters;
using ReadyShipper.Model.Packagings;

namespace ReadyShipper.Model.Folders
{
	public abstract class CompactPackagingFolder : CompactFolder<Packaging, NativeFilter<Packaging>, ReadyCloudFilter>
	{
		protected CompactPackagingFolder()
		{
		}
	}
}
