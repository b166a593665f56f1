namespace Dorvodor.Rp1210Api
{
    using System.IO;

    /// <summary>
    /// Where the RP1210 INI files live on the platform and how they are opened.
    /// </summary>
    public interface IRp1210FileSupport
    {
        string Combine(params string[] paths);

        bool FileExists(string file);

        string GetApiPath();

        string GetDebugIniPath();

        string GetIniPath();

        Stream OpenRead(string path);
    }
}
