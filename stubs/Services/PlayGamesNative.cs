/*
 * Stand-in for the sign-in service's native wrapper (GooglePlayGames.Native.Cwrapper and .PInvoke):
 * only what the capture-capabilities response derives from and calls. There is no native library
 * here, so the handle is a plain pointer, the status is an error, and the capabilities hold nothing.
 */
using System;
using System.Runtime.InteropServices;

namespace GooglePlayGames.Native.Cwrapper
{
	public static class CommonErrorStatus
	{
		public enum ResponseStatus
		{
			VALID = 1,
			VALID_BUT_STALE = 2,
			ERROR_LICENSE_CHECK_FAILED = -1,
			ERROR_INTERNAL = -2,
			ERROR_NOT_AUTHORIZED = -3,
			ERROR_VERSION_UPDATE_REQUIRED = -4,
			ERROR_TIMEOUT = -5,
		}
	}

	public static class VideoManager
	{
		public static void VideoManager_GetCaptureCapabilitiesResponse_Dispose(HandleRef self) { }

		public static CommonErrorStatus.ResponseStatus VideoManager_GetCaptureCapabilitiesResponse_GetStatus(HandleRef self)
		{
			return CommonErrorStatus.ResponseStatus.ERROR_NOT_AUTHORIZED;
		}

		public static IntPtr VideoManager_GetCaptureCapabilitiesResponse_GetVideocapabilities(HandleRef self)
		{
			return IntPtr.Zero;
		}
	}
}

namespace GooglePlayGames.Native.PInvoke
{
	public abstract class BaseReferenceHolder : IDisposable
	{
		HandleRef _self;

		protected BaseReferenceHolder(IntPtr pointer)
		{
			_self = new HandleRef(this, pointer);
		}

		protected HandleRef SelfPtr() { return _self; }

		protected abstract void CallDispose(HandleRef selfPointer);

		public void Dispose()
		{
			if (_self.Handle == IntPtr.Zero) return;
			CallDispose(_self);
			_self = new HandleRef(this, IntPtr.Zero);
		}
	}

	public class NativeVideoCapabilities : BaseReferenceHolder
	{
		NativeVideoCapabilities(IntPtr pointer) : base(pointer) { }

		protected override void CallDispose(HandleRef selfPointer) { }

		public static NativeVideoCapabilities FromPointer(IntPtr pointer)
		{
			return pointer == IntPtr.Zero ? null : new NativeVideoCapabilities(pointer);
		}
	}
}
