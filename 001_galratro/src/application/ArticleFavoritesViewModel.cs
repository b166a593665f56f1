/*
 * Loads the favorite articles of one category from the application core and passes them to the
 * view. Setting Category to a new value clears Articles and calls more(). The asynchronous success
 * callback of more() replaces the list, clears the loading flag and raises ArticleListUpdated. A
 * failure clears the flag and passes the exception to triggerException.
 */
using galratro.domain;
using System.Collections.Generic;

namespace galratro.application {
    public class ArticleFavoritesViewModel : ViewModelBase {
        public event System.EventHandler ArticleListUpdated;
        public IList<Article> Articles { get; private set; }
        string category = string.Empty;

        public string Category {
            get {
                return category;
            }
            set {
                if(category == value) {
                    return;
                }

                category = value;
                Articles.Clear();
                more();
            }
        }

        bool loading;
        public string PageName => "知識圈 - 收藏夾";

        public ArticleFavoritesViewModel(AppCore core) : base(core) {
            Articles = new List<Article>();
        }

        public void more() {
            // While a request is pending, further calls return at once. Both callbacks reset
            // loading, so the next call after either outcome goes through.
            if(loading) {
                return;
            }
            loading = true;

            ApplicationCore.favorites(category, new AppResultHandler {
                Success = (result) => {
                    // The list is cleared before refilling, so each successful call leaves only
                    // the latest result rather than appending to earlier pages.
                    Articles.Clear();
                    foreach(var article in (IList<Article>)result) {
                        Articles.Add(article);
                    }

                    loading = false;
                    on(ArticleListUpdated);
                },
                Fail = (e) => {
                    loading = false;
                    triggerException(e);
                }
            });
        }
    }
}
