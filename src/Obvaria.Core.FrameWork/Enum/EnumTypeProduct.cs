/*
 * Product categories run 1 to 6 in sequence, with destacados set apart at 10004.
 */
namespace Obvaria.Core.FrameWork.Enum
{
    public enum EnumTypeProduct
    {
        medicinas = 1,
        miscelaneos = 2,
        cosmeticos = 3,
        alimento = 4,
        naturales = 5,
        psicotropicos = 6,
        destacados = 10004
    }
}
