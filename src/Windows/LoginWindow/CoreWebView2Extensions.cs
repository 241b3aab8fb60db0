/*
 * Helpers that drive a page loaded in WebView2. Each builds a small JavaScript snippet, runs it
 * through ExecuteScriptAsync and decodes the JSON-encoded result with Json.NET. Most lookups go
 * through RetrieveControlPropertyBySelector, which reads one property of the first element
 * matching a CSS selector and yields null when nothing matches. RetrieveAllowAccessButtonId
 * combines these lookups to find the sign-in button, but only on a form whose action matches the
 * expected token request.
 */
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Web;
using Microsoft.Web.WebView2.Core;
using Newtonsoft.Json;
using ReadyShipper.DorsaLor;

namespace ReadyShipper.Windows.LoginWindow
{
    public static class CoreWebView2Extensions
    {
        public static async Task<string> FindControlIdBySelector(this CoreWebView2 core, string selector)
        {
            return await core.RetrieveControlPropertyBySelector(selector, "id");
        }

        public static async Task<bool> ChangeAttributeValueIfExistsAsync(this CoreWebView2 core, string selector,
            string property, string value)
        {
            var script = new StringBuilder();
            script.Append("(function() { ");
            script.Append(string.Format("var control = document.querySelector(\"{0}\"); ", selector));
            script.Append("if (!!control) ");
            script.Append(string.Format("   control.setAttribute('{0}', '{1}');", property, value));
            // The script returns whether the element existed, so false means no attribute was
            // changed.
            script.Append("return !!control; ");
            script.Append("})();");

            var result = await core.ExecuteScriptAsync(script.ToString());
            return JsonConvert.DeserializeObject<bool>(result);
        }

        public static Task RaiseClickEventForAsync(this CoreWebView2 core, string elementId)
        {
            // The script's result is not read; callers only await its completion.
            return core.ExecuteScriptAsync(string.Format("document.querySelector('#{0}').click();", elementId));
        }

        public static async Task<string> RetrieveControlPropertyBySelector(this CoreWebView2 core, string selector,
            string propertyName)
        {
            var script = new StringBuilder();
            script.Append("(function() { ");
            script.Append(string.Format("var control = document.querySelector(\"{0}\"); ", selector));
            script.Append(string.Format("return !!control ? control.{0} : null; ", propertyName));
            script.Append("})();");

            var result = await core.ExecuteScriptAsync(script.ToString());
            // ExecuteScriptAsync returns the value as JSON, so a string arrives quoted and a
            // missing element arrives as the literal null, which deserializes to a null string.
            return JsonConvert.DeserializeObject<string>(result);
        }

        public static async Task<string> RetrieveControlContentById(this CoreWebView2 core, string elementId)
        {
            var content = await core.RetrieveControlPropertyBySelector(string.Format("#{0}", elementId), "textContent");
            // Trims only carriage returns, line feeds and spaces from both ends; tabs and inner
            // whitespace stay.
            return content?.Trim('\r', '\n', ' ');
        }

        public static async Task<string> RetrieveControlContentBySelector(this CoreWebView2 core, string selector)
        {
            var content = await core.RetrieveControlPropertyBySelector(selector, "textContent");
            return content?.Trim('\r', '\n', ' ');
        }

        public static async Task<bool> CheckIfControlExistsBySelector(this CoreWebView2 core, string selector)
        {
            var script = new StringBuilder();
            script.Append("(function() { ");
            script.Append(string.Format("return !!document.querySelector(\"{0}\"); ", selector));
            script.Append("})();");

            var result = await core.ExecuteScriptAsync(script.ToString());
            return JsonConvert.DeserializeObject<bool>(result);
        }

        public static async Task<string> RetrieveAllowAccessButtonId(this CoreWebView2 core)
        {
            var action = await core.RetrieveControlPropertyBySelector("form", "action");
            if (string.IsNullOrWhiteSpace(action))
            {
                return null;
            }

            // Parses the text after the last '?'; with no '?' the whole action string is parsed as
            // a query.
            var query = HttpUtility.ParseQueryString(action.Split('?').Last());
            // The form must ask for a token response for this app's client key and redirect to a
            // path ending in oauth2/auth_code; for example
            // ?response_type=token&client_id=<key>&redirect_uri=.../oauth2/auth_code passes, while
            // response_type=code returns null.
            if (query["response_type"] != "token"
                || query["client_id"] != DorsaLorApi.GetClientKey()
                || !(query["redirect_uri"]?.EndsWith("oauth2/auth_code") ?? false))
            {
                return null;
            }

            return await core.FindControlIdBySelector("#signin");
        }
    }
}
