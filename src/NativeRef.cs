/*
 * A marker struct for a native class. Assign and Destroy have empty bodies and do nothing.
 */
using System.Runtime.CompilerServices;
using Microsoft.VisualC;

[NativeCppClass]
[MiscellaneousBits(64)]
[DebugInfoInPDB]
internal struct NativeRef
{
	[SpecialName]
	public static unsafe void Assign(NativeRef* target, NativeRef* source)
	{
	}

	[SpecialName]
	public static unsafe void Destroy(NativeRef* target)
	{
	}
}
