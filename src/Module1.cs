using System;
using System.Runtime.InteropServices;

/// <summary>
/// The native half: its heap, the triangulator behind TriangulatorHandle and the parser behind
/// clParse. Each function is named for the native member that it stands for: Triangulator_setNOM
/// for Triangulator::setNOM, operator_new for operator new.
/// </summary>
internal static class Module1
{
	// operator new
	internal static unsafe void* operator_new(uint size)
	{
		return Marshal.AllocHGlobal((int)size).ToPointer();
	}

	// operator delete; a null block is ignored.
	internal static unsafe void operator_delete(void* block)
	{
		Marshal.FreeHGlobal((IntPtr)block);
	}

	// operator delete[] for a char buffer
	internal static unsafe void operator_delete_array(sbyte* buffer)
	{
		operator_delete(buffer);
	}

	// Triangulator::Triangulator()
	internal static unsafe TriangulatorHandle* Triangulator_ctor(TriangulatorHandle* handle)
	{
		handle->nom = 0;
		handle->magVar = 0.0;
		handle->pos_in = null;
		handle->bearings = null;
		handle->pos_out = (double*)operator_new(3 * sizeof(double));
		Triangulator_clearFix(handle);
		return handle;
	}

	// Triangulator::~Triangulator()
	internal static unsafe void Triangulator_dtor(TriangulatorHandle* handle)
	{
		operator_delete(handle->pos_in);
		operator_delete(handle->bearings);
		operator_delete(handle->pos_out);
	}

	// Triangulator::setNOM(int): makes room for n positions and bearings.
	internal static unsafe void Triangulator_setNOM(TriangulatorHandle* handle, int n)
	{
		operator_delete(handle->pos_in);
		operator_delete(handle->bearings);
		handle->nom = n;
		handle->pos_in = (double*)operator_new((uint)(3 * n * sizeof(double)));
		handle->bearings = (double*)operator_new((uint)(n * sizeof(double)));
	}

	// Triangulator::setPos_in(double*, double*, double*)
	internal static unsafe void Triangulator_setPos_in(TriangulatorHandle* handle, double* lat_deg, double* lon_deg, double* alt)
	{
		int n = handle->nom;
		for (int i = 0; i < n; i++)
		{
			handle->pos_in[i] = lat_deg[i];
			handle->pos_in[n + i] = lon_deg[i];
			handle->pos_in[2 * n + i] = alt[i];
		}
	}

	// Triangulator::setBearings(double*)
	internal static unsafe void Triangulator_setBearings(TriangulatorHandle* handle, double* angle_deg)
	{
		for (int i = 0; i < handle->nom; i++)
		{
			handle->bearings[i] = angle_deg[i];
		}
	}

	// Triangulator::setMagVar(double): east positive, true bearing = magnetic bearing + mv.
	internal static unsafe void Triangulator_setMagVar(TriangulatorHandle* handle, double mv)
	{
		handle->magVar = mv;
	}

	// Triangulator::getPos_out(double*, double*, double*)
	internal static unsafe void Triangulator_getPos_out(TriangulatorHandle* handle, double* lat_deg, double* lon_deg, double* alt)
	{
		*lat_deg = handle->pos_out[0];
		*lon_deg = handle->pos_out[1];
		*alt = handle->pos_out[2];
	}

	// Triangulator::getGdop()
	internal static unsafe double Triangulator_getGdop(TriangulatorHandle* handle)
	{
		return handle->gdop;
	}

	// Triangulator::triangulate(): the least-squares crossing of the bearing lines, in a flat plane
	// about the mean position with x east and y north, both in degrees of latitude. Line i has the
	// normal (cos t, -sin t); the fix p solves (sum of n n^T) p = sum of n n^T q.
	internal static unsafe void Triangulator_triangulate(TriangulatorHandle* handle)
	{
		int n = handle->nom;
		double* lat = handle->pos_in;
		double* lon = lat + n;
		double* alt = lon + n;
		double lat0 = 0.0;
		double lon0 = 0.0;
		double alt0 = 0.0;
		for (int i = 0; i < n; i++)
		{
			lat0 += lat[i] / n;
			lon0 += lon[i] / n;
			alt0 += alt[i] / n;
		}
		double scale = Math.Cos(lat0 * Math.PI / 180.0);
		double a11 = 0.0;
		double a12 = 0.0;
		double a22 = 0.0;
		double b1 = 0.0;
		double b2 = 0.0;
		for (int i = 0; i < n; i++)
		{
			double t = (handle->bearings[i] + handle->magVar) * Math.PI / 180.0;
			double nx = Math.Cos(t);
			double ny = -Math.Sin(t);
			double d = nx * (lon[i] - lon0) * scale + ny * (lat[i] - lat0);
			a11 += nx * nx;
			a12 += nx * ny;
			a22 += ny * ny;
			b1 += nx * d;
			b2 += ny * d;
		}
		double det = a11 * a22 - a12 * a12;
		double trace = a11 + a22;
		// Fewer than two bearings, or all of them parallel: the matrix is singular and there is no fix.
		if (!(det > 1e-10 * trace * trace))
		{
			Triangulator_clearFix(handle);
			return;
		}
		handle->pos_out[0] = lat0 + (a11 * b2 - a12 * b1) / det;
		handle->pos_out[1] = lon0 + (a22 * b1 - a12 * b2) / det / scale;
		handle->pos_out[2] = alt0;
		handle->gdop = Math.Sqrt(trace / det);
	}

	// Triangulator::clearFix(): no position, infinite GDOP.
	private static unsafe void Triangulator_clearFix(TriangulatorHandle* handle)
	{
		handle->pos_out[0] = handle->pos_out[1] = handle->pos_out[2] = double.NaN;
		handle->gdop = double.PositiveInfinity;
	}

	// Parse::Parse()
	internal static unsafe clParse* Parse_ctor(clParse* parse)
	{
		parse->values = null;
		parse->count = 0;
		return parse;
	}

	// Parse::~Parse()
	internal static unsafe void Parse_dtor(clParse* parse)
	{
		operator_delete(parse->values);
	}

	// Parse::read(const wchar_t*, wchar_t, wchar_t): one value a line, blank lines skipped. With a
	// hemisphere letter pair a line is H00:00.000, negative for the second letter; without, plain
	// degrees. Returns the number of values read, or minus the number of a line that cannot be read.
	internal static unsafe int Parse_read(clParse* parse, char* text, char positive, char negative)
	{
		int lines = 1;
		for (char* c = text; *c != '\0'; c++)
		{
			if (*c == '\n')
			{
				lines++;
			}
		}
		operator_delete(parse->values);
		parse->values = (double*)operator_new((uint)(lines * sizeof(double)));
		parse->count = 0;
		char* p = text;
		for (int line = 1; line <= lines; line++)
		{
			char* end = p;
			while (*end != '\0' && *end != '\n')
			{
				end++;
			}
			char* next = (*end == '\n') ? (end + 1) : end;
			while (p < end && char.IsWhiteSpace(*p))
			{
				p++;
			}
			while (end > p && char.IsWhiteSpace(end[-1]))
			{
				end--;
			}
			if (p < end)
			{
				if (!Parse_readLine(p, end, positive, negative, parse->values + parse->count))
				{
					return -line;
				}
				parse->count++;
			}
			p = next;
		}
		return parse->count;
	}

	// Parse::readLine(): the whole of one trimmed line, [p, end), as one value.
	private static unsafe bool Parse_readLine(char* p, char* end, char positive, char negative, double* value)
	{
		if (positive == '\0')
		{
			return Parse_readNumber(&p, end, value) && p == end;
		}
		double sign = (*p == negative) ? (-1.0) : 1.0;
		if (*p != positive && *p != negative)
		{
			return false;
		}
		p++;
		double degrees;
		double minutes;
		if (!Parse_readNumber(&p, end, &degrees) || p == end || *p != ':')
		{
			return false;
		}
		p++;
		if (!Parse_readNumber(&p, end, &minutes) || p != end)
		{
			return false;
		}
		*value = sign * (degrees + minutes / 60.0);
		return true;
	}

	// Parse::readNumber(): digits with an optional decimal point; false when there is no digit.
	private static unsafe bool Parse_readNumber(char** p, char* end, double* number)
	{
		double value = 0.0;
		double scale = 1.0;
		bool point = false;
		bool digits = false;
		for (; *p < end; (*p)++)
		{
			char c = **p;
			if (c == '.' && !point)
			{
				point = true;
				continue;
			}
			if (c < '0' || c > '9')
			{
				break;
			}
			value = value * 10.0 + (c - '0');
			scale *= point ? 10.0 : 1.0;
			digits = true;
		}
		*number = value / scale;
		return digits;
	}
}
