// Stand-in for the Unity engine: the UnityScript runtime helpers that converted scripts call.
using System;

namespace Boo.Lang.Runtime
{
	public static class RuntimeServices
	{
		public static string op_Addition(string lhs, object rhs) { return lhs + rhs; }
	}
}

namespace UnityScript.Lang
{
	public static class Extensions
	{
		public static int get_length(this Array a) { return a.Length; }
	}
}
