/*
 * Wraps a native capture-capabilities response handle. The base holder keeps the pointer, status
 * and capability data are read through it, and disposal frees the native object.
 */
using System;
using System.Runtime.InteropServices;
using GooglePlayGames.Native.Cwrapper;

namespace GooglePlayGames.Native.PInvoke
{
	internal class GetCaptureCapabilitiesResponse : BaseReferenceHolder
	{
		internal GetCaptureCapabilitiesResponse(IntPtr selfPointer)
			: base(selfPointer)
		{
		}

		protected override void CallDispose(HandleRef selfPointer)
		{
			VideoManager.VideoManager_GetCaptureCapabilitiesResponse_Dispose(SelfPtr());
		}

		internal CommonErrorStatus.ResponseStatus GetStatus()
		{
			return VideoManager.VideoManager_GetCaptureCapabilitiesResponse_GetStatus(SelfPtr());
		}

		/// <summary>
		/// Any status above zero counts as success; zero or negative counts as failure.
		/// </summary>
		internal bool RequestSucceeded()
		{
			return GetStatus() > 0;
		}

		internal NativeVideoCapabilities GetData()
		{
		    return NativeVideoCapabilities.FromPointer(
		        VideoManager.VideoManager_GetCaptureCapabilitiesResponse_GetVideocapabilities(SelfPtr()));
		}

		/// <summary>
		/// A zero pointer gives null, not a wrapper, so callers must check for null.
		/// </summary>
		internal static GetCaptureCapabilitiesResponse FromPointer(IntPtr pointer)
		{
			if (pointer.Equals(IntPtr.Zero))
			{
				return null;
			}
			return new GetCaptureCapabilitiesResponse(pointer);
		}
	}
}
