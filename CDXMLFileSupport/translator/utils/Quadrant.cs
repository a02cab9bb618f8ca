/*
 * Names four quadrants whose default underlying integer values run from 0 for First to 3 for
 * Fourth.
 */
namespace translator.utils
{
    public enum Quadrant { First, Second, Third, Fourth }
}
