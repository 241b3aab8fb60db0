using System.Runtime.CompilerServices;

namespace ReadyShipper.Cordage
{

	/// <summary>
	/// Wrapper interface for indirect access to cordage entity
	/// </summary>
	public interface ICordageDataEntity
	{
		/// <summary>
		/// CallerMemberName fills propertyName, so a property getter needs no name argument.
		/// </summary>
		T GetFieldValue<T>([CallerMemberName] string propertyName = "", bool effectiveValue = true);
	}
}
