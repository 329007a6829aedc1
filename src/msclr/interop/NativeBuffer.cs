using System;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;

namespace msclr.interop
{
	internal class NativeBuffer : context_node_base, IDisposable
	{
		private unsafe sbyte* _ptr;

		private unsafe void FreeBuffer()
		{
			Module1.operator_delete_array(_ptr);
		}

		[HandleProcessCorruptedStateExceptions]
		protected virtual unsafe void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
		{
			// Both branches give _ptr to operator_delete_array. disposing only chooses the direct call
			// over FreeBuffer.
			if (disposing)
			{
				Module1.operator_delete_array(_ptr);
				return;
			}
			FreeBuffer();
		}

		public void Dispose()
		{
			Dispose(disposing: true);
			GC.SuppressFinalize(this);
		}
	}
}
