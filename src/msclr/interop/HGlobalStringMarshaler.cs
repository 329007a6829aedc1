/*
 * Copies a managed string into unmanaged memory as UTF-16 and writes its address into the caller's
 * pointer. That pointer stays valid only until this node is disposed. Both Dispose paths free the
 * block when it is non-zero.
 */
using System;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;

namespace msclr.interop
{
	internal class HGlobalStringMarshaler : context_node_base, IDisposable
	{
		private IntPtr _ip;

		public unsafe HGlobalStringMarshaler(char** _to_object, string _from_object)
		{
			_ip = Marshal.StringToHGlobalUni(_from_object);
			*_to_object = (char*)_ip.ToPointer();
		}

		private void FreeString()
		{
			if (_ip != IntPtr.Zero)
			{
				Marshal.FreeHGlobal(_ip);
			}
		}

		[HandleProcessCorruptedStateExceptions]
		protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
		{
			if (disposing)
			{
				if (_ip != IntPtr.Zero)
				{
					Marshal.FreeHGlobal(_ip);
				}
				return;
			}
			FreeString();
		}

		public void Dispose()
		{
			Dispose(disposing: true);
			GC.SuppressFinalize(this);
		}
	}
}
