/*
 * Three notification process kinds numbered 1 to 3, none at zero.
 */
namespace Obvaria.Core.FrameWork.Enum
{
    public enum EnumTypeProcess
    {
        NotifyProductFavorites = 1,
        NotifyPharmacyReview = 2,
        NotifyPharmacyProductStock = 3
    }
}
