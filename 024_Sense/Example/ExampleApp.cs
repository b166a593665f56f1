using Android.App;
using Android.OS;

namespace Sense.Example
{
    /// <summary>
    /// The shortest app on the framework: a landscape kiosk app (design size 1024 x 600) with one
    /// SQLite form. Started by: dotnet run --project stubs/AndroidHost -- 024_Sense
    /// </summary>
    [Activity(Label = "Sense Example", MainLauncher = true)]
    public class ExampleApp : ClassDbAppBase
    {
        protected override async void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            AppName = "SenseExample";
            iDefaultWidth = 1024;
            iDefaultHeight = 600;
            iWidth = 1024;
            iHeight = 600;

            if (await InitApp())
            {
                await SwitchToForm(new FormCustomer(this));
            }
        }
    }
}
