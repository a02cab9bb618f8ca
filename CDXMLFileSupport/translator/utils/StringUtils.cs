/*
 * String constants and a case-insensitive equality check.
 */
# pragma warning disable 1591

namespace translator.utils
{
	
	
	public class StringUtils
	{
		
		public const string EMPTY_STRING = "";
		public const string UNDERSCORE = "_";		
		public const char CHARACTER_NULL = '\0';
				
		public StringUtils()
		{
		}
		
		public static bool EqualsIgnoreCase(string firstString, string secondString)
		{
				bool retorno = false;
				// string.Compare with ignoreCase uses the current culture and treats two nulls as
				// equal.
				if (string.Compare(firstString, secondString, true) == 0)
				{
						retorno = true;
				}
				
				return retorno;
		}
	}
}
