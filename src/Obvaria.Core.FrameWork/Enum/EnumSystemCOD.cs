/*
 * Three system codes numbered 1 to 3; default zero names none.
 */
namespace Obvaria.Core.FrameWork.Enum
{
    public enum EnumSystemCOD
    {
        CNLUFI = 1,
        JOBSQL = 2,
        WINSTOCK = 3
    }
}
