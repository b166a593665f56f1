using Express.MobileApi.Dto.Interfaces.TimeCard;
using Express.MobileApi.Dto.Parameters.Autocomplete;
using Express.MobileApi.Dto.Parameters.TimeCard;
using Express.MobileApi.Dto.Parameters.TimeCard.Enums;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Dorvodor.Tests
{
    public class DtoJsonTests
    {
        /// <summary>A time card as api/timecard answers it.</summary>
        private const string TimeCardJson = @"{
  ""Key"": ""TC-42"",
  ""CarryOverHours"": 1.5,
  ""Days"": [
    { ""Status"": 2, ""Hours"": 7, ""Minutes"": 30, ""NextWeekCarryOverHours"": 0,
      ""Events"": [ { ""TimeCaptureId"": 9, ""StartTime"": ""2024-03-04T08:00:00"", ""EventType"": 0,
                      ""Coordinates"": { ""Latitude"": 41.5, ""Longitude"": -93.6 } } ] }
  ]
}";

        [Fact]
        public void TimeCardResponseAndUpdateRequestGoThroughJson()
        {
            // Response: the interface-typed lists come back as the DTO's concrete classes.
            var card = JsonConvert.DeserializeObject<TimeCard>(TimeCardJson);
            var day = Assert.IsType<TimeCardDay>(Assert.Single(card.Days));
            Assert.Equal(TimeCardDayStatus.Submitted, day.Status);
            Assert.Equal(30, day.Minutes);
            var timeEvent = Assert.IsType<TimeCardEvent>(Assert.Single(day.Events));
            Assert.Equal(41.5, timeEvent.Coordinates.Latitude);

            // Request: the edited card is posted as the body of UpdatedTimeCardParams and reads
            // back as a TimeCard.
            var request = new UpdatedTimeCardParams { TimeCard = card, Force = true };
            var body = JsonConvert.SerializeObject(request);
            Assert.Equal("TC-42", (string)JObject.Parse(body)["TimeCard"]["Key"]);
            Assert.Equal("api/timecard", request.Endpoint);

            var back = JsonConvert.DeserializeObject<UpdatedTimeCardParams>(body);
            var backCard = Assert.IsType<TimeCard>(back.TimeCard);
            Assert.Equal(1.5m, backCard.CarryOverHours);
            Assert.Equal(7, backCard.Days[0].Hours);
        }

        [Fact]
        public void GetRequestPutsOnlyChangedPropertiesInItsQuery()
        {
            Assert.Equal("api/autocomplete/skills?parameters.Query=fork%20lift&parameters.Limit=5",
                new AutocompleteSkillsParams { Query = "fork lift", Limit = 5 }.Endpoint);
            Assert.Equal("api/autocomplete/skills", new AutocompleteSkillsParams { Limit = 0 }.Endpoint);
        }
    }
}
