/*
 * Five social networks numbered 1 to 5; zero matches none.
 */
namespace Obvaria.Core.FrameWork.Enum
{
    public enum EnumTypeRed
    {
        Twitter = 1,
        Facebook = 2,
        Instagram = 3,
        YouTube = 4,
        Whatsapp = 5
    }
}
