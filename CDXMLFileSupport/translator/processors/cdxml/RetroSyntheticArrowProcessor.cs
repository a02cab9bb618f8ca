/*
 * Declares a class with only an empty constructor and no other members.
 */
using translator;
using translator.graphics;
using translator.utils;

namespace translator.processors.cdxml
{
    public class RetroSyntheticArrowProcessor
    {
        public RetroSyntheticArrowProcessor()
        {
        }
    }
}
