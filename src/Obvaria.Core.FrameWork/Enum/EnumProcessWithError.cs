/*
 * Three explicit states numbered 1 to 3, so zero matches none.
 */
namespace Obvaria.Core.FrameWork.Enum
{
    public enum EnumProcessWithError
    {
        Recibido = 1,
        Aceptado = 2,
        Rechazado = 3
    }
}
