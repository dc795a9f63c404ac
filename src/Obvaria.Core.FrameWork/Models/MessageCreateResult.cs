namespace Obvaria.Core.FrameWork.Models
{
    /// <summary>
    /// Id is filled from the procedure's Value column.
    /// </summary>
    public class MessageCreateResult : MessageResult
    {
        public int Id { get; set; }
        public string Value { get; set; }
    }
}
