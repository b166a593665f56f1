using System.Linq;
using Google.Android.Material.Tabs;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Express.Tests
{
    /// <summary>Profile → skills: a skill typed on the add-skill screen is saved, and removed again from my skills.</summary>
    public class DroidSkillsTests
    {
        [Fact]
        public void ATypedSkillIsSavedAndRemoved()
        {
            using (var host = new DroidTestHost(s => Seeds.Account(s)))
            {
                host.SignInToTabs();
                host.App.Find<TabLayout>("tab_bar_tabs").GetTabAt(4).Select();
                host.TapText("Skills");
                host.TapWhenReady("skills_add");
                host.App.Type("textInputNewUserSkill", "Welding");
                // no job title matches: the typed text itself is offered
                host.TapWhenReady("skill_name");
                host.TapWhenReady("skill_save");

                JToken Skills() => host.Server.Store.Accounts[Seeds.User].Profile.TryGetValue("api/profile/skills", out var list) ? list : new JArray();
                Assert.True(host.WaitForServer(() => Skills().Any(s => (string)s["Description"] == "Welding"), 15000), host.App.Show());
                // the "Saved" notice closes by itself, then my skills are listed again
                host.TapWhenReady("saved_skill_remove");
                Assert.True(host.WaitForServer(() => !Skills().Any(), 15000), host.App.Show());
            }
        }
    }
}
