/*
 * Drives the Android screens for registration, activation and the profile wizard through an app
 * driver, then checks what the test server stored. Registration must reject a wrong activation key
 * with a dialog before the key from the store opens the wizard. The wizard tests sign an existing
 * member in and step through its pages. The birthday picker shows years of the Republic era, so
 * the number on the label is the calendar year minus 1911.
 */
using galratro.droid;
using Xunit;

namespace Galratro.Tests
{
    public class DroidAccountTests
    {
        /// <summary>
        /// Sets an edit text's value, then pumps the UI queue so the screen has handled the new
        /// text before the next step.
        /// </summary>
        static void Fill(AndroidHost.AppDriver d, string id, string text)
        {
            d.Find<CustomEditText>(id).Text = text;
            d.Pump();
        }

        [Fact]
        public void RegisteringAndTypingTheMailedKeyOpensTheProfileWizard()
        {
            var d = DroidHost.Start();
            d.WaitFor(() => d.Find("btnRegistry") != null);
            d.Tap("btnRegistry");
            Assert.True(d.WaitFor(() => d.Current is RegistryActivity), d.Show());
            var account = Run.NewAccount();
            Fill(d, "txtAccount", account);
            Fill(d, "txtPassword", "secret123");
            Fill(d, "txtConfirmPassword", "secret123");
            Fill(d, "txtNickname", "Newbie");
            d.Check("btnPolicy");
            d.Tap("btnConfirm");
            Assert.True(d.WaitFor(() => d.Current is ActiveKeyActivity && d.Find("txtActiveKey") != null, 20000), d.Show());
            // A wrong key goes in first. Its error dialog must appear and be dismissed with
            // positive before the real key is typed.
            d.Type("txtActiveKey", "000000");
            d.Tap("btnConfirm");
            Assert.True(d.WaitFor(() => d.Dialog != null, 20000), d.Show());
            d.Tap("positive");
            // The real key is read from the server store for this account.
            d.Type("txtActiveKey", TestServer.Store.ActiveKeyOf(account));
            d.Tap("btnConfirm");
            Assert.True(d.WaitFor(() => d.Current is SetProfileActivity && d.Find("radioButtonMale") != null, 20000), d.Show());
            // A completed activation shows up as profile.active set to "1".
            Assert.Equal("1", (string)TestServer.Store.Get("accounts['" + account + "'].profile.active"));
        }

        /// <summary>Signs <paramref name="account"/> in, up to the profile wizard's first page.</summary>
        static AndroidHost.AppDriver StartProfileWizard(string account)
        {
            var d = DroidHost.Start();
            DroidHost.LogIn(d, account, "secret123");
            // The wizard's first page is recognised by its male radio button.
            Assert.True(d.WaitFor(() => d.Find("radioButtonMale") != null, 20000), d.Show());
            return d;
        }

        [Fact]
        public void TheProfileWizardStoresTheAnswersAndLeadsThroughEquipmentToHome()
        {
            var account = Run.Member(purpose: null).Account;
            var d = StartProfileWizard(account);

            // Each page is answered and then left with SetProfileNextQues. The order is sex,
            // birthday, height, weight, whom the account follows, and the goal.
            d.Check("radioButtonMale");
            d.Tap("SetProfileNextQues");
            d.Tap("btnSetBirthDay");
            d.Select("pcYear", 80);
            d.Tap("btnOk");
            d.Tap("SetProfileNextQues");
            d.Type("txtHeight", "170");
            d.Tap("SetProfileNextQues");
            d.Type("txtWeight", "65");
            d.Tap("SetProfileNextQues");
            d.Check("radioButtonFollowSelf");
            d.Tap("SetProfileNextQues");
            d.Check("radioButtonWeight");
            d.Tap("SetProfileNextQues");
            // The equipment step follows the last page. Skipping it leads to the start button and
            // then to home, where the answers are already on the server.
            Assert.True(d.WaitFor(() => d.Find("btnSkip") != null, 20000), d.Show());
            d.Tap("btnSkip");
            Assert.True(d.WaitFor(() => d.Find("btnStart") != null), d.Show());
            d.Tap("btnStart");
            Assert.True(d.WaitFor(() => d.Current is HomeTabActivity, 20000), d.Show());
            // The height is saved exactly as typed.
            Assert.Equal("170", (string)TestServer.Store.Get("accounts['" + account + "'].profile.height"));
            // the year wheel counts the years of the Republic era: 80 is 1991
            Assert.StartsWith("1991-", (string)TestServer.Store.Get("accounts['" + account + "'].profile.birthday"));
        }

        [Fact]
        public void TheBirthdayPickerOffersTheTwentyNinthOfFebruaryInALeapYear()
        {
            var account = Run.Member(purpose: null).Account;
            var d = StartProfileWizard(account);

            d.Check("radioButtonMale");
            d.Tap("SetProfileNextQues");
            d.Tap("btnSetBirthDay");
            // 89 is 2000, a leap year
            d.Select("pcYear", 89);
            // The month and day wheels take calendar values. Day 29 can only be picked in February
            // here because 2000 is a leap year.
            d.Select("pcMonth", 2);
            d.Select("pcDay", 29);
            d.Tap("btnOk");
            // The label shows Republic year 89, month 2, day 29.
            Assert.EndsWith("89年2月29日", d.Find<Android.Widget.TextView>("txtBirthDay").Text);
        }

        [Fact]
        public void ABirthdayPickedOverTheAccountsOneIsStillShownWhenTheWizardComesBackToIt()
        {
            var account = Run.Member(purpose: null).Account;
            // The account's stored birthday is seeded first. Its year 1980 shows as Republic year
            // 69, since 1980 − 1911 = 69.
            TestServer.Store.Put("accounts." + account + ".profile.birthday", "\"1980-05-05\"");
            var d = StartProfileWizard(account);

            d.Check("radioButtonMale");
            d.Tap("SetProfileNextQues");
            Assert.EndsWith("69年5月5日", d.Find<Android.Widget.TextView>("txtBirthDay").Text);
            d.Tap("btnSetBirthDay");
            d.Select("pcYear", 80);
            d.Tap("btnOk");
            d.Tap("SetProfileNextQues");
            Assert.True(d.WaitFor(() => d.Find("txtHeight") != null), d.Show());
            // Going forward a page and back must keep the birthday picked on the wheel, not reload
            // the account's.
            d.Tap("SetProfilePreQues");
            Assert.True(d.WaitFor(() => d.Find("txtBirthDay") != null), d.Show());
            // the wheel opens on January 1st: the year picked, 80, is 1991
            Assert.EndsWith("80年1月1日", d.Find<Android.Widget.TextView>("txtBirthDay").Text);
        }
    }
}
