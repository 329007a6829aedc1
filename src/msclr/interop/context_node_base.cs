/*
 * A base class for marshaling nodes, with one static flag set to true.
 */
namespace msclr.interop
{
	internal class context_node_base
	{
		public static bool _Needs_Context = true;
	}
}
