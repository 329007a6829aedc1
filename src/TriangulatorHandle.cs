/// <summary>
/// The native triangulator's fields, 48 bytes in a 64-bit process. The arrays are the
/// triangulator's own copies, made by Module1 and freed by Triangulator_dtor.
/// </summary>
internal struct TriangulatorHandle
{
	public int nom;

	public double magVar;

	public double gdop;

	/// <summary>
	/// nom latitudes, then nom longitudes, then nom altitudes.
	/// </summary>
	public unsafe double* pos_in;

	public unsafe double* bearings;

	/// <summary>
	/// The fix: latitude, longitude, altitude.
	/// </summary>
	public unsafe double* pos_out;
}
