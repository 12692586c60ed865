using System.Security.Permissions;

namespace Sage.UI.WindowsAPI
{
	/// <summary>
	/// Delegate for the event raised when an IUnknown pointer is obtained.
	/// </summary>
	public delegate void IUnknownObtainedEventHandler(object sender , IUnknownObtainedEventArgs args);

}
