// Stand-in for FFImageLoading.ImageService: the entry point of image loading (ImageService.Instance.LoadUrl(...)).
namespace FFImageLoading
{
    public class ImageService
    {
        public static ImageService Instance { get; } = new ImageService();

        public TaskParameter LoadUrl(string url) => new TaskParameter(url);
    }
}
