/*
 * Base for every folder: adds change notification and uses the abstract title as its string form.
 */
using ReadyShipper.Utils.PropertyNotifiers;

namespace ReadyShipper.Model.Folders
{
	/// <summary>
	/// Abstract Folder
	/// </summary>
	public abstract class Folder : PropertyNotifier, IFolder
	{
		public override string ToString()
		{
			return Title;
		}

		public abstract string Title { get; }
	}
}
