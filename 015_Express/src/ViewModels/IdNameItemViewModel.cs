namespace Express.ViewModels
{
    /// <summary>
    /// Pairs an id with a display name; ToString returns Name so list controls show the name.
    /// </summary>
    public class IdNameItemViewModel
    {
        public int Id { get; set; }
        public string Name { get; set; }
        /// <summary>
        /// Useful when we need not only display Id Name, but also underlying Object.
        /// </summary>
        public object Model { get; set; }

        public IdNameItemViewModel(int id, string name)
        {
            Id = id;
            Name = name;
        }

        public override string ToString()
        {
            return Name;
        }
    }
}
