/// <summary>
/// The native parser's fields: the values that the last reading found.
/// </summary>
internal struct clParse
{
	public unsafe double* values;

	public int count;
}
