using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Express.MobileApi.Dto.Parameters.ApplicationProfile;
using Express.Services.Data.Impl.Rest;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Express.Tests
{
    public class ProfileTests
    {
        [Fact]
        public async Task ASavedReferenceFillsTheReferencesSection()
        {
            using (var host = new ExpressTestHost(s => Seeds.Account(s)))
            {
                await host.SignInAsync();
                var profile = host.DataContext().ProfileService;
                Assert.False((await profile.GetSections(CachedRequestMode.Live)).Value.References);

                var saved = await profile.SaveReferenceMethod(new CreateReferenceParams { Name = "Pat Boss", Company = "Acme Storage", PositionTitle = "Supervisor", BusinessPhone = "4055550111" });
                Assert.True(saved.Succeed, saved.Error?.Message);

                var references = (await profile.GetReferencesMethod(CachedRequestMode.Live)).Value.ToList();
                Assert.Equal("Pat Boss", Assert.Single(references).Name);
                Assert.True((await profile.GetSections(CachedRequestMode.Live)).Value.References);
            }
        }

        [Fact]
        public async Task EditedPersonalInformationIsSavedOnTheServer()
        {
            using (var host = new ExpressTestHost(s => Seeds.Account(s)))
            {
                await host.SignInAsync();
                var profile = host.DataContext().ProfileService;
                var info = (await profile.GetPersonalInformation(CachedRequestMode.Live)).Value;

                var response = await profile.SavePersonalInformation(new PersonalInformationParams { Id = info.Id, FirstName = info.FirstName, LastName = "Doe-Smith", Email = info.Email, CellPhone = info.CellPhone, CityName = "Norman" });

                Assert.True(response.Succeed, response.Error?.Message);
                var stored = host.Store.Accounts[Seeds.User].PersonalInformation;
                Assert.Equal("Doe-Smith", (string)stored["LastName"]);
                Assert.Equal("Norman", (string)stored["CityName"]);
            }
        }
    }

    public class PayStatementTests
    {
        [Fact]
        public async Task YearsChecksAndPdfsComeFromTheServer()
        {
            using (var host = new ExpressTestHost(s =>
            {
                var account = Seeds.Account(s);
                account.PayChecks[2025] = new System.Collections.Generic.List<JObject>
                {
                    new JObject { ["CheckCntlNo"] = 15, ["CheckNo"] = "100015", ["CheckDate"] = "12/05/2025", ["Id"] = "15", ["Name"] = "Jane Doe", ["Total"] = 612.40m, ["PayTotals"] = new JArray() }
                };
                account.W2Years.Add(2025);
            }))
            {
                await host.SignInAsync();
                var statements = host.DataContext().StatementsService;

                var years = (await statements.GetYearsPaid(CachedRequestMode.Live)).Value;
                Assert.Equal(new[] { 2025 }, years.Years);
                Assert.Equal(2025, years.MaxW2Year);
                var check = Assert.Single((await statements.GetYearChecks(2025, CachedRequestMode.Live)).Value);
                Assert.Equal(612.40m, check.Total);

                var statementPdf = await statements.GetStatementsPdf(2025, 15);
                Assert.True(statementPdf.Succeed, statementPdf.Error?.Message);
                Assert.StartsWith("%PDF", File.ReadAllText(statementPdf.Value.FullPath));
                var w2 = await statements.GetW2Pdf(2025);
                Assert.Contains("W-2 2025", File.ReadAllText(w2.Value.FullPath));
                Assert.False((await statements.GetW2Pdf(2024)).Succeed);
            }
        }
    }
}
