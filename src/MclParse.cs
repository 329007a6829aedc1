using System;
using System.Runtime.InteropServices;

internal partial class MclParse : IDisposable
{
	/// <summary>
	/// Released through ReleaseParser, and only when Dispose runs with disposing true.
	/// </summary>
	public unsafe clParse* parse;

	protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
	{
		if (disposing)
		{
			ReleaseParser();
		}
	}

	public void Dispose()
	{
		Dispose(disposing: true);
		GC.SuppressFinalize(this);
	}
}
