using System;
namespace translator
{
	
	/// <summary>
	/// A generic ParserException exception class.
	/// </summary>
	[System.Serializable]
	public class ParserException:TranslatorException
	{
		/// <summary>
		/// Creates a new <code>ParserException</code> without specifying
		/// a detail message.
		/// </summary>
		public ParserException()
		{
		}
		
		/// <summary>
		/// Creates a new <code>ParserException</code> with the specified
		/// message.
		/// </summary>
		/// <param name="message">Detail message</param>
		public ParserException(System.String message):base(message)
		{
		}
	}
}
