/*
 * Owns the nodes created while marshaling. Dispose walks the list in insertion order, disposes
 * each item that is IDisposable and skips the rest.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace msclr.interop
{
	internal class marshal_context : IDisposable
	{
		public class NodeMarker
		{
		}

		internal readonly LinkedList<object> _clean_up_list = new LinkedList<object>();

		private void CleanUp()
		{
			LinkedList<object>.Enumerator enumerator = _clean_up_list.GetEnumerator();
			// An empty list returns at once, with nothing to dispose.
			if (!enumerator.MoveNext())
			{
				return;
			}
			do
			{
				IDisposable disposable = enumerator.Current as IDisposable;
				if (disposable != null)
				{
					disposable.Dispose();
				}
			}
			while (enumerator.MoveNext());
		}

		protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
		{
			if (disposing)
			{
				CleanUp();
			}
		}

		public void Dispose()
		{
			Dispose(disposing: true);
			GC.SuppressFinalize(this);
		}
	}
}
