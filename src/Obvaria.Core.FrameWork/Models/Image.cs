/*
 * Image record that ties a URL and Name to IdPharmacy, with Relation, IdRelation and Dimension
 * kept as strings, a Default flag and the uploading UserName.
 */
namespace Obvaria.Core.FrameWork.Models
{
    public class Image
    {
        public long Id { get; set; }
        public int IdPharmacy { get; set; }
        public string ALT { get; set; }
        public bool Default { get; set; }
        public string Dimension { get; set; }
        public string IdRelation { get; set; }
        public string Reference { get; set; }
        public string Relation { get; set; }
        public string URL { get; set; }
        public string Name { get; set; }
        public string UserName { get; set; }
    }
}
