/*
 * Two image sizes numbered 1 and 2; default zero matches neither.
 */
namespace Obvaria.Core.FrameWork.Enum
{ 
    public enum EnumTypeImage
    {
        ShortImage = 1,
        BigImage = 2,
    }
}
