/*
 * Declares delegate signatures for callbacks taking zero, one or two object arguments, or
 * returning an object.
 */
using System;


namespace PrideRia
{
	namespace DelegateMethodType
	{
		public delegate void DelegateCallback_NoReturnArg0();
		public delegate void DelegateCallback_NoReturnArg1( object arg1 );
		public delegate void DelegateCallback_NoReturnArg2( object arg1, object arg2 );
		public delegate System.Object DelegateCallback_ReturnObjectArg0();
	}
}
