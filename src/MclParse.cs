using System;
using System.Runtime.InteropServices;
using msclr.interop;

internal partial class MclParse : IDisposable
{
	/// <summary>
	/// Released through ReleaseParser, and only when Dispose runs with disposing true.
	/// </summary>
	public unsafe clParse* parse;

	public unsafe MclParse()
	{
		clParse* ptr = (clParse*)Module1.operator_new((uint)sizeof(clParse));
		parse = (ptr != null) ? Module1.Parse_ctor(ptr) : null;
	}

	private unsafe void ReleaseParser()
	{
		if (parse != null)
		{
			Module1.Parse_dtor(parse);
			Module1.operator_delete(parse);
		}
	}

	/// <summary>
	/// Reads text, one value a line: a latitude or longitude when the hemisphere letters are given,
	/// else plain degrees. Returns how many values it read, or minus the number of the line that it
	/// could not read.
	/// </summary>
	public unsafe int read(string text, char positive, char negative)
	{
		using (marshal_context context = new marshal_context())
		{
			char* native;
			context._clean_up_list.AddLast(new HGlobalStringMarshaler(&native, text));
			return Module1.Parse_read(parse, native, positive, negative);
		}
	}

	/// <summary>
	/// The values that the last read found.
	/// </summary>
	public unsafe double[] getValues()
	{
		double[] values = new double[parse->count];
		Marshal.Copy((IntPtr)parse->values, values, 0, values.Length);
		return values;
	}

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
