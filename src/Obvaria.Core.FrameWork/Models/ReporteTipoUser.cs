namespace Obvaria.Core.FrameWork.Models
{
    /// <summary>
    /// The signed-in user's group name, handed to report pages.
    /// </summary>
    public class ReporteTipoUser
    {
        public string tipoUser { get; set; }
    }
}
