namespace AppServices.Model
{
    /// <summary>
    /// A contact a message can be forwarded to, as the caller passes the list in JSON (Bundle key
    /// "listUserForward").
    /// </summary>
    public class AppUserForward
    {
        public string SnCode { get; set; }
        public string FullName { get; set; }
    }
}
