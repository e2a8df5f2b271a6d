namespace BellaTo.Domain.Model.Api
{
    /// <summary>
    /// One image in the sizes the server keeps, named by their width in pixels.
    /// </summary>
    public class ImagePathDto
    {
        public string _50 { get; set; }
        public string _200 { get; set; }
        public string _560 { get; set; }
    }
}
