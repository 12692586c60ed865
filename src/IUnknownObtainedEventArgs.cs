/*
 * Defines a handler delegate and an event-argument class that stores a COM object given at
 * construction and exposes it read-only.
 */
using System;
using System.Security.Permissions;

namespace Sage.UI.WindowsAPI
{
	public delegate void IUnknownObtainedEventHandler(object sender , IUnknownObtainedEventArgs args);

	/// <summary>
	/// Carries the IUnknown object that was obtained.
	/// </summary>
	public class IUnknownObtainedEventArgs : EventArgs
	{
		private object _iunknown;

		public IUnknownObtainedEventArgs(object iunknown)
		{
			_iunknown = iunknown;
		}

		public object IUnknown
		{
			get {return _iunknown;}
		}
	}

}
