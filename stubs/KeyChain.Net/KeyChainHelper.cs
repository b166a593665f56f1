// Stand-in for KeyChain.Net.XamarinAndroid.KeyChainHelper: keys kept in the app's private shared preferences file
// "KeyChain" (the real library encrypts them in the Android key store).
using System;
using Android.Content;

namespace KeyChain.Net.XamarinAndroid
{
    public class KeyChainHelper
    {
        private readonly Func<Context> _contextProvider;

        public KeyChainHelper(Func<Context> contextProvider)
        {
            _contextProvider = contextProvider;
        }

        private ISharedPreferences Store => _contextProvider().GetSharedPreferences("KeyChain", FileCreationMode.Private);

        public string GetKey(string key) => Store.GetString(key, null);

        public bool SetKey(string key, string value)
        {
            var editor = Store.Edit();
            editor.PutString(key, value);
            return editor.Commit();
        }

        public bool DeleteKey(string key)
        {
            var editor = Store.Edit();
            editor.Remove(key);
            return editor.Commit();
        }
    }
}
