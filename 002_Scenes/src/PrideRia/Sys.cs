/*
 * Gives the project static assert and log entry points with Unity-style overloads; every body is
 * empty, so calls have no effect beyond evaluating their arguments.
 */
using System;
using UnityEngine;

namespace PrideRia
{
	public class Sys
	{

		public static void Assert( bool exp, string message )
		{
		}

		public static void Log( System.Object message )
		{
		}


		public static void Log( System.Object message, UnityEngine.Object context )
		{
		}


		public static void Log( System.Object message, string color_ )
		{
		}


		public static void LogError( System.Object message )
		{
		}


		public static void LogError( System.Object message, UnityEngine.Object context )
		{
		}


		public static void LogWarning( System.Object message )
		{
		}


		public static void LogWarning( System.Object message, UnityEngine.Object context )
		{
		}

	}
}
