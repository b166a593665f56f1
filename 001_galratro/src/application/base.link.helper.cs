/*
 * Turns a link string into a call to one of the abstract actions that a subclass implements. Web
 * and telephone links are passed through whole, chosen by scheme. Any other scheme is dispatched
 * by its authority, with arguments read from the query string. Any exception thrown while parsing
 * or dispatching goes to the handler's Fail callback, or is dropped when there is no handler.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace galratro.application {
  public abstract class LinkHelper {
    public const string UI_PROFILE = "PROFILE";
    public const string UI_ARTICLE = "UI_ARTICLE";
    public const string UI_HEALTH_PLAN = "HEALTH_PLAN";
    public const string UI_ADD_RELATION = "ADD_RELATION";
    public const string UI_MEASURE = "MEASURE";
    public const string UI_INTERACT_GROUND = "INTERACT_GROUND";
    public const string UI_HOME = "HOME";
    public const string UI_HEALTH_OVERVIEW = "HEALTH_OVERVIEW";
    public const string UI_DEVICE = "DEVICE";
    public const string REFRESH = "REFRESH";

    protected abstract void web (string url, AppResultHandler handler);
    protected abstract void article (string articleId, string articleOrigin, AppResultHandler handler);
    protected abstract void diary (string diaryId, string hid, AppResultHandler handler);
    protected abstract void phone (string phoneNum, AppResultHandler handler);
    protected abstract void show (string uikey, IDictionary<string,string> param, AppResultHandler handler);
    protected abstract void measure (string hid, string type, string date, AppResultHandler handler);
    protected abstract void popup (string body, AppResultHandler handler);
    protected abstract void omron (string action, IDictionary<string,string> param, AppResultHandler handler);

    public void open (string link, AppResultHandler handler = null) {
      try {
        if (string.IsNullOrEmpty(link)) {
          return;
        }

        // The Uri constructor throws for a relative or malformed string; the catch below reports
        // that through Fail.
        var lnk = new Uri(link);

        if (lnk.Scheme == "http" || lnk.Scheme == "https") {
          web(link, handler);
          return;
        } else if (lnk.Scheme == "tel") {
          phone(link, handler);
          return;
        }

        var param = AppCore.parseQueryPart(lnk.Query);

        switch (lnk.Authority) {
        case "article":
          // A link gives no way to set the article origin, so it is always empty here.
          article(param["id"], string.Empty, handler);
          break;
        case "diary":
          diary(param["diaryId"],
            param.Keys.ToList().Contains("hid") ? param["hid"] : string.Empty, handler);
          break;
        case "show" :
          // Only a POPUP with a non-empty msg goes to popup; every other ui value goes to show
          // with the full parameter map, "ui" included.
          if (param["ui"].Equals("POPUP") && !string.IsNullOrEmpty(param["msg"])) {
            popup(param["msg"], handler);
          } else {
            show(param["ui"], param, handler);
          }
          break;
        case "measure":
          measure(param["hid"], param["value_type"], param["date_time"], handler);
          break;
        case "omron":
          omron(param["action"], param, handler);
          break;
        }
      } catch (Exception ex) {
        if (handler != null) {
          handler.Fail?.Invoke(ex);
        }
      }
    }
  }
}
