namespace Zenvafen.Ralvolor.Droid.Helpers
{
    /// <summary>
    /// Where FileStorageHelper keeps a file: the app's own folder or the shared external storage.
    /// </summary>
    public enum Storage
    {
        Internal,
        External
    }
}
