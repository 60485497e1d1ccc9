// Stand-in for UnityEngine.UnityException: the engine's own error.
using System;

namespace UnityEngine
{
	public class UnityException : Exception
	{
		public UnityException() { }

		public UnityException(string message) : base(message) { }
	}
}
