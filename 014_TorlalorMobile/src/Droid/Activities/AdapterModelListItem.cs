namespace Torlalor.Mobile.Droid.Activities
{
    /// <summary>
    /// One row of the adapter model list: a caption and an image.
    /// </summary>
    internal class AdapterModelListItem
    {
        public AdapterModelListItem(string text, int imageResourceId)
        {
            Text = text;
            ImageResourceId = imageResourceId;
        }

        public string Text { get; private set; }

        /// <summary>
        /// The drawable id, or -1 for none.
        /// </summary>
        public int ImageResourceId { get; private set; }
    }
}
