// Stands in for TinyXamarinFirebase.Forms' FirebaseFileResult.
namespace TinyXamarinFirebase.Forms
{
    /// <summary>
    /// The outcome of a file upload: where the stored file can be downloaded.
    /// </summary>
    public class FirebaseFileResult
    {
        public string DownloadUrl { get; set; }
    }
}
