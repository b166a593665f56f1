/*
 * Abstracts path joining and file-name extraction, and locates the documents, private and
 * temporary paths.
 */
namespace Torlalor.Mobile.Model
{
    public interface IPathSupport
    {
        string Combine(params string[] paths);

        string GetDocumentsPath();

        string GetFileName(string path);

        string GetPrivatePath();

        string GetTempFileName();

        string GetTempPath();
    }
}
