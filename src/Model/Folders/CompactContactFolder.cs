/*
 * Specializes the generic compact folder for contacts, with a native contact filter and a
 * ReadyCloudFilter.
 */
using ReadyShipper.Model.Addresses;
using ReadyShipper.Model.Filters;

namespace ReadyShipper.Model.Folders
{
	public abstract class CompactContactFolder : CompactFolder<NativeContact, NativeFilter<NativeContact>, ReadyCloudFilter>
	{
		protected CompactContactFolder()
		{
		}
	}
}
