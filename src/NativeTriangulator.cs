using System;
using System.Runtime.InteropServices;

/// <summary>
/// Owns one native handle. Dispose is the only path shown here that releases it.
/// </summary>
internal class NativeTriangulator : IDisposable
{
	public unsafe TriangulatorHandle* Handle;

	public unsafe NativeTriangulator()
	{
		TriangulatorHandle* ptr = (TriangulatorHandle*)global::Module1.operator_new(48u);
		// flag stays false only if Triangulator_ctor throws. The finally then passes the raw block to
		// operator_delete so it is not left allocated.
		bool flag = false;
		TriangulatorHandle* handle;
		try
		{
			if (ptr != null)
			{
				handle = global::Module1.Triangulator_ctor(ptr);
				flag = true;
			}
			else
			{
				handle = null;
				flag = true;
			}
		}
		finally
		{
			if (!flag)
			{
				global::Module1.operator_delete((void*)ptr);
			}
		}
		// Handle is null when the allocation returned null. The methods below still pass it
		// through unchanged.
		Handle = handle;
	}

	private unsafe void ReleaseHandle()
	{
		TriangulatorHandle* handle = this.Handle;
		// A null handle skips both Triangulator_dtor and operator_delete, so disposing after a null
		// allocation does nothing.
		if (handle != null)
		{
			global::Module1.Triangulator_dtor(handle);
			global::Module1.operator_delete((void*)handle);
		}
	}

	public unsafe void setPos_in(double* lat_deg, double* lon_deg, double* alt)
	{
		global::Module1.Triangulator_setPos_in(Handle, lat_deg, lon_deg, alt);
	}

	public unsafe void getPos_out(double* lat_deg, double* lon_deg, double* alt)
	{
		global::Module1.Triangulator_getPos_out(Handle, lat_deg, lon_deg, alt);
	}

	public unsafe void setBearings(double* angle_deg)
	{
		global::Module1.Triangulator_setBearings(Handle, angle_deg);
	}

	public unsafe void setNOM(int n)
	{
		global::Module1.Triangulator_setNOM(Handle, n);
	}

	public unsafe void setMagVar(double mv)
	{
		global::Module1.Triangulator_setMagVar(Handle, mv);
	}

	public unsafe double getGdop()
	{
		return global::Module1.Triangulator_getGdop(Handle);
	}

	public unsafe void triangulate()
	{
		global::Module1.Triangulator_triangulate(Handle);
	}

	protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
	{
		if (disposing)
		{
			ReleaseHandle();
		}
	}

	public void Dispose()
	{
		Dispose(disposing: true);
		GC.SuppressFinalize(this);
	}
}
