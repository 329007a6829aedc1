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
		TriangulatorHandle* ptr = (TriangulatorHandle*)Module1.operator_new((uint)sizeof(TriangulatorHandle));
		// completed stays false only if Triangulator_ctor throws. The finally then passes the raw
		// block to operator_delete so it is not left allocated.
		bool completed = false;
		TriangulatorHandle* handle;
		try
		{
			if (ptr != null)
			{
				handle = Module1.Triangulator_ctor(ptr);
				completed = true;
			}
			else
			{
				handle = null;
				completed = true;
			}
		}
		finally
		{
			if (!completed)
			{
				Module1.operator_delete(ptr);
			}
		}
		// Handle is null when the allocation returned null. The methods below still pass it
		// through unchanged.
		Handle = handle;
	}

	private unsafe void ReleaseHandle()
	{
		// A null handle skips both Triangulator_dtor and operator_delete, so disposing after a null
		// allocation does nothing.
		if (Handle != null)
		{
			Module1.Triangulator_dtor(Handle);
			Module1.operator_delete(Handle);
		}
	}

	public unsafe void setPos_in(double* lat_deg, double* lon_deg, double* alt)
	{
		Module1.Triangulator_setPos_in(Handle, lat_deg, lon_deg, alt);
	}

	public unsafe void getPos_out(double* lat_deg, double* lon_deg, double* alt)
	{
		Module1.Triangulator_getPos_out(Handle, lat_deg, lon_deg, alt);
	}

	public unsafe void setBearings(double* angle_deg)
	{
		Module1.Triangulator_setBearings(Handle, angle_deg);
	}

	public unsafe void setNOM(int n)
	{
		Module1.Triangulator_setNOM(Handle, n);
	}

	public unsafe void setMagVar(double mv)
	{
		Module1.Triangulator_setMagVar(Handle, mv);
	}

	public unsafe double getGdop()
	{
		return Module1.Triangulator_getGdop(Handle);
	}

	public unsafe void triangulate()
	{
		Module1.Triangulator_triangulate(Handle);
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
