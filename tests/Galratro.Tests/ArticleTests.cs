using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using galratro.application;
using galratro.domain;
using Xunit;

namespace Galratro.Tests
{
    public class ArticleTests
    {
        [Fact]
        public void ArticlesAreListedLikedKeptAsFavouritesAndShared()
        {
            TestServer.Store.Put("article_types.diet", "{ \"low_salt\": \"低鹽\", \"low_sugar\": \"低糖\" }");
            TestServer.Store.Add("articles", "{ \"id\": \"a1\", \"article_origin\": \"portal\", \"type\": \"diet\", \"sub_type\": \"low_salt\", \"title\": \"Less salt\", \"url\": \"https://portal.example/a1\" }");
            TestServer.Store.Add("articles", "{ \"id\": \"a2\", \"article_origin\": \"portal\", \"type\": \"diet\", \"sub_type\": \"low_sugar\", \"title\": \"Less sugar\" }");
            var mother = Run.SignedIn();
            var core = Run.SignedIn();
            Run.Call(h => core.addRelation(mother.CurrentUser.Hid, "2", h));

            var categories = (Dictionary<string, string>)Run.Call(h => core.categories("diet", h));
            Assert.Equal(new[] { "low_salt", "low_sugar" }, categories.Keys);
            var articles = (IList<Article>)Run.Call(h => core.articles("diet", "low_salt", 1, CancellationToken.None, h));
            Assert.Equal("Less salt", articles.Single().title);

            Run.Call(h => core.like("a1", "portal", h));
            Assert.True(((Article)Run.Call(h => core.article("a1", "portal", h))).favorite);
            Assert.Equal("a1", ((IList<Article>)Run.Call(h => core.favorites("diet", h))).Single().id);
            Run.Call(h => core.unlike("a1", "portal", h));
            Assert.Empty((IList<Article>)Run.Call(h => core.favorites("diet", h)));

            Run.Call(h => core.share("a1", "portal", core.RelatedUsers.ToList(), "Read this", h));
            var received = (IList<HealthMessage>)Run.Call(h => mother.getMessageList(mother.CurrentUser.Hid, 1, h));
            Assert.Equal("Read this", received.Single().body);
        }
    }
}
