using System;
namespace translator
{
	
	/// <summary>
	/// A generic exception class for parser instantiation problems.
	/// </summary>
	[System.Serializable]
	public class ParserInstantiationException:TranslatorException
	{
		/// <summary>
		/// Creates a new <code>ParserInstantiationException</code> without specifying
		/// a detail message.
		/// </summary>
		public ParserInstantiationException()
		{
		}
		
		/// <summary>
		/// Creates a new <code>ParserInstantiationException</code> with the specified
		/// message.
		/// </summary>
		/// <param name="message">Detail message</param>
		public ParserInstantiationException(System.String message):base(message)
		{
		}
		
		/// <summary>
		/// Creates a new <code>ParserInstantiationException</code> with the specified
		/// message and cause.
		/// </summary>
		/// <param name="message">Detail message</param>
		/// <param name="cause">Cause of the exception (if any)</param>
		public ParserInstantiationException(System.String message, System.Exception cause):base(message, cause)
		{
		}
	}
}
