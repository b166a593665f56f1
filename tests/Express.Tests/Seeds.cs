/*
 * Builds the fake server's starting data for the Express tests: lookup lists, one user, offices
 * and jobs, and an assignment with this week's time card. The account seeds build on each other.
 * WithTimeCard calls WithJob, which calls Account, which calls Lookups, so each richer state
 * includes the simpler ones. Each returns the stored account so a test can add more to it. Every
 * date is counted from today, so the data stays current on whatever day the tests run.
 */
using System;
using ExpressServer;
using Newtonsoft.Json.Linq;

namespace Express.Tests
{
    /// <summary>
    /// Data the tests put into the stand-in server before the app starts.
    /// </summary>
    public static class Seeds
    {
        /// <summary>
        /// User is the key under which Account stores the account, and tests read the store back by
        /// it. Password is that account's password.
        /// </summary>
        public const string User = "jane";
        public const string Password = "Secret123!";

        /// <summary>Assignment keys have the form "id-ticks" (the app re-encodes the ticks per week).</summary>
        public const string JobKey = "A1-0";

        /// <summary>
        /// Stores the country and state lists under their API paths. Calling it again overwrites
        /// the same two keys.
        /// </summary>
        public static void Lookups(ExpressStore store)
        {
            // The country with Id 1 is the one the seeded account's CountryCode points at.
            store.Lookups["api/lookup/countries"] = new JObject
            {
                ["Countries"] = new JArray(new JObject { ["Id"] = 1, ["Name"] = "United States" }, new JObject { ["Id"] = 70, ["Name"] = "Canada" })
            };
            store.Lookups["api/lookup/states"] = new JObject
            {
                ["States"] = new JArray(new JObject { ["Id"] = 36, ["Name"] = "Oklahoma", ["Abbreviation"] = "OK" })
            };
        }

        /// <summary>
        /// Seeds the lookups first, then stores a new account under User. The indexer replaces any
        /// account stored before, so only the last account seed's object is kept.
        /// </summary>
        public static ExpressStore.Account Account(ExpressStore store)
        {
            Lookups(store);
            var account = new ExpressStore.Account
            {
                Username = User,
                Password = Password,
                PersonalInformation = new JObject
                {
                    ["Id"] = 7,
                    ["FirstName"] = "Jane",
                    ["LastName"] = "Doe",
                    ["Email"] = "jane@mail.example",
                    ["CellPhone"] = "4055550100",
                    ["CountryCode"] = 1,
                    ["CityName"] = "Springfield"
                }
            };
            store.Accounts[User] = account;
            return account;
        }

        /// <summary>An account whose profile already has skills and a preferred contact method.</summary>
        public static ExpressStore.Account ReadyToApply(ExpressStore store)
        {
            // Profile entries are keyed by API path, like the lookups, and go into the account
            // object that Account just stored.
            var account = Account(store);
            account.Profile["api/profile/skills"] = new JArray(new JObject { ["Id"] = 1, ["Description"] = "Forklift", ["Level"] = 2, ["YearsOfExperience"] = 3 });
            account.Profile["api/profile/preferredcommunicationchannel"] = new JObject { ["PreferredContactMethod"] = 3 };
            account.Profile["api/profile/agreements"] = new JObject { ["MeetsAgeRequirement"] = true, ["IsAuthorized"] = true };
            return account;
        }

        /// <summary>
        /// Builds an office whose street address and email are derived from the site number, so 101
        /// gives "101 Main Street". All offices share the city, state, postal code and phone.
        /// </summary>
        public static JObject Office(int siteCtlNum, string name, double latitude, double longitude) => new JObject
        {
            ["SiteCtlNum"] = siteCtlNum,
            ["OfficeName"] = name,
            ["AddressLine1"] = $"{siteCtlNum} Main Street",
            ["CityName"] = "Springfield",
            ["StateAbbr"] = "OK",
            ["PostalCode"] = "73100",
            ["OfficePhone"] = "4055550199",
            ["EmailAddress"] = $"office{siteCtlNum}@staffing.example",
            ["Coordinates"] = new JObject { ["Latitude"] = latitude, ["Longitude"] = longitude },
            ["PrimaryLanguage"] = 1
        };

        /// <summary>
        /// JobOrderNumber comes from the id, so 3 gives "JO-3". The job was posted two days before
        /// today and expires thirty days after, so a seeded job is never expired.
        /// </summary>
        public static JObject Job(int id, string title, JObject office, double latitude, double longitude) => new JObject
        {
            ["Id"] = id,
            ["Title"] = title,
            ["City"] = "Springfield",
            ["ShortDescription"] = $"{title} for a local client",
            ["Pay"] = "$18.00/hr",
            ["JobOrderNumber"] = $"JO-{id}",
            ["Coordinates"] = new JObject { ["Latitude"] = latitude, ["Longitude"] = longitude },
            ["Office"] = office,
            ["PostedAt"] = DateTime.Today.AddDays(-2),
            ["ExpireDate"] = DateTime.Today.AddDays(30),
            ["TrackedJobStatus"] = 0
        };

        /// <summary>Two offices and three jobs around Springfield, one of them far away.</summary>
        public static void JobsAndOffices(ExpressStore store)
        {
            // The one known place lies at exactly the north office's coordinates.
            store.Places.Add(new JObject { ["Description"] = "Springfield, OK", ["Address"] = "Springfield, OK", ["PlaceId"] = "place-springfield", ["Latitude"] = 35.5, ["Longitude"] = -97.5 });
            var north = Office(101, "Springfield North", 35.50, -97.50);
            // The south office is 0.1 degrees of latitude south of the north office, about 11 km.
            var south = Office(102, "Springfield South", 35.40, -97.50);
            store.Offices.Add(north);
            store.Offices.Add(south);
            // the offices' pictures at the server's address, as the server always gives them: a blank PNG (8x6) each
            foreach (var name in new[] { "background", "banner", "profile" })
                store.Pictures[name + ".png"] = "iVBORw0KGgoAAAANSUhEUgAAAAgAAAAGCAIAAABxZ0isAAAAD0lEQVR42mP4jwMwDKQEAAjcj3H0N8gkAAAAAElFTkSuQmCC";
            // This runs after both offices are added, so every office in the store gets image
            // paths that point at the Pictures entries seeded above.
            foreach (var office in store.Offices)
                office["Images"] = new JObject { ["Background"] = "/pictures/background.png", ["Banner"] = "/pictures/banner.png", ["Profile"] = "/pictures/profile.png" };
            // Jobs 1 and 2 lie within about 1.5 km of their offices. Job 3 has job 1's title but
            // sits at 40, -90, roughly 800 km away, so only distance tells it apart from job 1.
            store.Jobs.Add(Job(1, "Forklift Operator", north, 35.51, -97.50));
            store.Jobs.Add(Job(2, "Warehouse Associate", south, 35.41, -97.51));
            store.Jobs.Add(Job(3, "Forklift Operator", south, 40.00, -90.00));
        }
    
        /// <summary>An active assignment (key A1-0) with this week's shifts, and an interview.</summary>
        public static ExpressStore.Account WithJob(ExpressStore store)
        {
            var account = Account(store);
            // Steps back to this week's Monday. DayOfWeek counts Sunday as 0, so adding 6 and
            // taking the result mod 7 gives the days since Monday: Wednesday (3) gives 2, and
            // Sunday (0) gives 6.
            var monday = DateTime.Today.AddDays(-(((int)DateTime.Today.DayOfWeek + 6) % 7));
            // The assignment began a week before this Monday and ends 60 days after it, so it is
            // active all week. Its shift runs Monday 8:00 to 16:00, and its Key ties it to the
            // time card that WithTimeCard adds.
            account.MyJobs.Add(new JObject
            {
                ["Key"] = JobKey,
                ["Type"] = 1,
                ["JobTitle"] = "Forklift Operator",
                ["ClientName"] = "Acme Storage",
                ["ShiftName"] = "Day",
                ["PayRate"] = "$18.00",
                ["LocationAddressLine1"] = "5 Dock Road",
                ["LocationCity"] = "Springfield",
                ["LocationState"] = "OK",
                ["AssignmentStart"] = monday.AddDays(-7),
                ["AssignmentEnd"] = monday.AddDays(60),
                ["ShiftStart"] = monday.AddHours(8),
                ["ShiftEnd"] = monday.AddHours(16),
                ["IsTimeLoggingEnabled"] = true,
                ["OfficePhone"] = "4055550199",
                ["Coordinates"] = new JObject { ["Latitude"] = 35.5, ["Longitude"] = -97.5 },
                ["WeekSchedule"] = new JArray(),
                ["AssignmentDetails"] = new JArray(),
                ["UnsubmittedTimesheets"] = new JArray()
            });
            // The interview is set two days ahead at 10:00, so it is always upcoming.
            account.Interviews.Add(new JObject
            {
                ["InterviewKey"] = "I1",
                ["Key"] = "I1",
                ["CompanyName"] = "Acme Storage",
                ["InterviewDate"] = DateTime.Today.AddDays(2).AddHours(10)
            });
            return account;
        }
    
        /// <summary>
        /// Uses the same Monday formula as WithJob, recomputed on every read. Tests build their
        /// week parameters from it so they match the seeded card.
        /// </summary>
        public static DateTime BeginningOfWeek => DateTime.Today.AddDays(-(((int)DateTime.Today.DayOfWeek + 6) % 7));

        /// <summary>The assignment A1-0 with this week's time card: Monday worked 8:00-16:30 with a break.</summary>
        public static ExpressStore.Account WithTimeCard(ExpressStore store)
        {
            var account = WithJob(store);
            var monday = BeginningOfWeek;
            // There is one attestation for the whole store, and it replaces any set earlier.
            store.Attestation = new JObject { ["Id"] = 4, ["Message"] = $"I confirm the hours of {JobKey} are correct." };
            // The card is stored under the bare JobKey and spans this Monday to the next one. Its
            // day runs 8:00 to 16:30, which is 8.5 hours. Taking out the 30-minute event from
            // 12:00 to 12:30 gives the stored 8 hours and 0 minutes, and the timesheet tests edit
            // this Hours value.
            account.TimeCards[JobKey] = new JObject
            {
                ["Key"] = JobKey,
                ["CarryOverHours"] = 0,
                ["EarliestPossible"] = monday,
                ["LastPossible"] = monday.AddDays(7),
                ["Days"] = new JArray(new JObject
                {
                    ["Status"] = 1,
                    ["ShiftStart"] = monday.AddHours(8),
                    ["ShiftEnd"] = monday.AddHours(16).AddMinutes(30),
                    ["Hours"] = 8,
                    ["Minutes"] = 0,
                    ["Events"] = new JArray(
                        new JObject { ["EventType"] = 1, ["StartTime"] = monday.AddHours(8), ["EndTime"] = monday.AddHours(16).AddMinutes(30) },
                        new JObject { ["EventType"] = 2, ["StartTime"] = monday.AddHours(12), ["EndTime"] = monday.AddHours(12).AddMinutes(30) })
                })
            };
            return account;
        }
    }
}
