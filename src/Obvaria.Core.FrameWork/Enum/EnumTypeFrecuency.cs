/*
 * Values are implicit: Day is 0 (the default), Week 1, Month 2.
 */
namespace Obvaria.Core.FrameWork.Enum
{
    public enum EnumTypeFrecuency
    {
        Day,
        Week,
        Month
    }
}
