/*
 * Names three runtime checks, numbered 1 to 3, under the IL2CPP compiler-services namespace.
 */
namespace Unity.IL2CPP.CompilerServices
{
	public enum Option {
		NullChecks			= 1,
		ArrayBoundsChecks	= 2,
		DivideByZeroChecks	= 3
	}
}
