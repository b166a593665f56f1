namespace Sense
{
    /// <summary>
    /// Error notice of the database classes. It is shown through the running app's attention box
    /// (ShowMessageOk) without waiting for the OK; the text also goes to the app's log.
    /// </summary>
    public static class MessageBoxAttention
    {
        public static void Show(string strText, string strCaption)
        {
            ClassAppBase app = GlobalsDb.theApp;
            if (app == null)
            {
                System.Console.WriteLine(strCaption + ": " + strText);
                return;
            }
            app.WriteLog(strCaption + ": " + strText);
            app.RunOnUiThread(async () => await app.ShowMessageOk(strText, app.GetKonfigString("Allgemein", "OK"), strCaption));
        }
    }
}
