/*
 * Passes article requests from the content screen (loading, liking, unliking, sharing) straight to
 * the application core, handing on the same handler. It also turns the current user's age into one
 * of two fixed values.
 */
using String = System.String;
using System.Collections.Generic;

namespace galratro.application
{
    public class ArticleContentViewModel : ViewModelBase
    {
        public ArticleContentViewModel(AppCore core)
            : base(core)
        {
        }

        public void article(String articleId, string article_origin, AppResultHandler handler)
        {
            ApplicationCore.article(articleId, article_origin, handler);
        }

        public void like(String articleId, string article_origin, AppResultHandler handler)
        {
            ApplicationCore.like(articleId, article_origin, handler);
        }

        public void unlike(String articleId, string article_origin, AppResultHandler handler)
        {
            ApplicationCore.unlike(articleId, article_origin, handler);
        }

        public void share(String articleId, string article_origin, List<galratro.domain.User> dest, String message, AppResultHandler handler)
        {
            ApplicationCore.share(articleId, article_origin, dest, message, handler);
        }

        public int getUserAge()
        {
            // Returns 16 unless the current user's Age is above 40, in which case it returns 18.
            // For example, Age 41 gives 18 and Age 40 gives 16.
            int age = 16;
            int temp = ApplicationCore.CurrentUser.Age;

            if (temp > 40)
                age = 18;
            return age;
        }
    }
}
