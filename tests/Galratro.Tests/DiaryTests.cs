using System;
using System.Collections.Generic;
using System.Linq;
using galratro.application;
using galratro.domain;
using Xunit;

namespace Galratro.Tests
{
    public class DiaryTests
    {
        [Fact]
        public void DiaryIsWrittenListedLikedAndAnswered()
        {
            var core = Run.SignedIn();
            var diary = new HealthDiary
            {
                diary_id = Guid.NewGuid().ToString(),
                hid = core.CurrentUser.Hid,
                date_time = DateTime.UtcNow.AddMinutes(-5),
                emotion_id = "2",
                activity = new DiaryActivity { type = "walk", time = 30, comment = "park" }
            };
            Run.Call(h => core.updateDiary(diary, core.CurrentUser, h));

            var listed = (IList<HealthDiary>)Run.Call(h => core.diaries(core.CurrentUser, "activity", 1, h));
            Assert.Equal("park", listed.Single().activity.comment);
            Assert.Empty((IList<HealthDiary>)Run.Call(h => core.diaries(core.CurrentUser, "diet", 1, h)));

            var friend = Run.SignedIn();
            Run.Call(h => friend.addRelation(core.CurrentUser.Hid, "1", h));
            Run.Call(h => friend.setHealthDiaryLike(listed[0], "HEART", h));
            Run.Call(h => friend.setHealthDiaryMessage(core.CurrentUser, diary.diary_id, "Well done", h));
            var remote = TestServer.Store.Get("diaries").Single(d => (string)d["diary_id"] == diary.diary_id);
            Assert.Equal(1, (int)remote["like_emotions"].Single(l => (string)l["like_type"] == "HEART")["total"]);
            Assert.Equal("Well done", (string)remote["message"][0]["body"]);
        }
    }
}
