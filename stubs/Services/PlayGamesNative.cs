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
			ERROR_NOT_AUTHORIZED = -3,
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
	public abstract class BaseReferenceHolder
	{
		HandleRef _self;

		protected BaseReferenceHolder(IntPtr pointer)
		{
			_self = new HandleRef(this, pointer);
		}

		protected HandleRef SelfPtr() { return _self; }

		protected abstract void CallDispose(HandleRef selfPointer);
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
