namespace Obvaria.Core.FrameWork.Enum
{
    public enum EnumStatus
    {
        /// <summary>
        /// Numbers are fixed explicitly, so renaming a member keeps the stored value.
        /// </summary>
        Inactivo = 0,
        Activo = 1,
        Todos = 2
    }
}
