/*
 * Serializable exception that carries a message and, optionally, the exception that caused it.
 */
# pragma warning disable 1591

namespace translator
{
	using System;
	
	
	[Serializable()]
	public class MalformedElementException : Exception
	{
		
		public MalformedElementException(string message) : 
				base(message)
		{
		}
		
		public MalformedElementException(string message, Exception cause) : 
				base(message, cause)
		{
		}
	}
}
