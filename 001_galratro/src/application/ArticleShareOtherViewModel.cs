/*
 * Shares an article with chosen users: RelatedUser exposes the core's related users to pick from,
 * and shareOther passes the article, users, message and handler straight to the core.
 */
using galratro.domain;
using System.Collections.Generic;

namespace galratro.application
{
    public class ArticleShareOtherViewModel : ViewModelBase
    {
        public IList<User> RelatedUser { get { return ApplicationCore.RelatedUsers; } }

        public ArticleShareOtherViewModel(AppCore core) : base(core)
        {
        }

        public void shareOther(string articleId, string article_origin, List<User> user, string message, AppResultHandler handler)
        {
            ApplicationCore.share(articleId, article_origin, user, message, handler);
        }
    }
}
