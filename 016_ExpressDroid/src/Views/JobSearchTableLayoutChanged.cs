/*
 * Parameterless callback for changes in the job search table layout.
 */
namespace Express.Droid.Views
{
    public delegate void JobSearchTableLayoutChanged();
}
