/*
 * Holds a key and a type name as plain navigation data.
 */
namespace Express.ViewModels
{
    public class NavigationParameters
    {
        public string Key { get; set; }
        public string TypeName { get; set; }
    }
}
