/*
 * Renders a list of products as an HTML activity feed, one entry per product showing an image, a
 * visit count, the description and the GTIN. ExecuteAsync writes fixed markup and model values to
 * the page output strictly in document order. The image source prefers UrlImage and falls back to
 * UrlDefault, with a browser-side onerror fallback as a second step. An empty list renders only
 * the wrapper div.
 */
#pragma warning disable 1591

namespace AspNetCoreGeneratedDocument
{
    using System.Collections.Generic;
    using System.Data.Common;
    using System.Linq.Expressions;
    using System.Threading.Tasks;
    using Microsoft.AspNetCore.Mvc;
    using Microsoft.AspNetCore.Mvc.Rendering;
    using Microsoft.AspNetCore.Mvc.ViewFeatures;
    using Microsoft.AspNetCore.Mvc.Razor;
    using Microsoft.AspNetCore.Mvc.TagHelpers;
    using Obvaria.Core.FrameWork.Models;
    using WebSiteObvaria;
    using Microsoft.AspNetCore.Html;

    [global::Microsoft.AspNetCore.Razor.Hosting.RazorSourceChecksumAttribute(@"Sha256", @"16ef9a5cdff9fb4cf600e168acf14594e964f3f060a84202281a2c9c2ae40301", @"/Views/Ecommerce/_TopProductReview.cshtml")]
    [global::Microsoft.AspNetCore.Razor.Hosting.RazorSourceChecksumAttribute(@"Sha256", @"9cfd9d6a2f587c5fe964bdf54b0cc3c633ec8a6e47b88eb7537208dec9ec656e", @"/Views/_ViewImports.cshtml")]
    internal sealed class Views_Ecommerce__TopProductReview : Microsoft.AspNetCore.Mvc.Razor.RazorPage<List<Product>>
    {
        #pragma warning disable 1998
        /// <summary>
        /// Nothing is awaited, so the body runs synchronously; Model must be non-null because its
        /// Count is read directly.
        /// </summary>
        public override async Task ExecuteAsync()
        {
            WriteLiteral("\r\n");
            WriteLiteral("\r\n<div class=\"feed-activity-list\">\r\n");
            // An empty list skips the loop entirely but still closes the wrapper div below, so the
            // markup stays balanced.
            if (Model.Count > 0)
            {
                foreach (var item in Model)
                {
                    WriteLiteral("            <div class=\"feed-element\">\r\n                \r\n                <img alt=\"image\" class=\"img-circle\"");
                    // The final argument declares how many value parts follow before
                    // EndWriteAttribute; here that is the single WriteAttributeValue call.
                    BeginWriteAttribute("src", "  src=\"", 292, "\"", 371, 1);
                    // A product with UrlImage null or "" gets src set to UrlDefault; false marks
                    // the value as non-literal, so it is HTML-encoded.
                    WriteAttributeValue("", 299, string.IsNullOrEmpty(item.UrlImage) ? item.UrlDefault : item.UrlImage, 299, 72, false);
                    EndWriteAttribute();
                    // Three parts form the handler: a literal prefix, the encoded UrlDefault, and
                    // a literal suffix, giving this.onerror=null;this.src='default';. Clearing
                    // onerror first stops a broken default image from retriggering the handler
                    // endlessly.
                    BeginWriteAttribute("onerror", "\r\n                    onerror=\"", 372, "\"", 449, 3);
                    WriteAttributeValue("", 403, "this.onerror=null;this.src='", 403, 28, true);
                    WriteAttributeValue("", 431, item.UrlDefault, 431, 16, false);
                    WriteAttributeValue("", 447, "';", 447, 2, true);
                    EndWriteAttribute();
                    WriteLiteral(">\r\n                \r\n                <div class=\"media-body \">\r\n                    <small class=\"pull-right\">visitas ");
                    // Write HTML-encodes each model value, so product text cannot inject markup.
                    Write(item.ProductReview);
                    WriteLiteral("</small>\r\n                    <strong>");
                    Write(item.Description);
                    WriteLiteral("</strong>  <br>\r\n                    <small class=\"text-muted\">");
                    Write(item.GTIN);
                    WriteLiteral("</small>\r\n\r\n                </div>\r\n            </div>\r\n");
                }
            }
            WriteLiteral("            \r\n\r\n</div>\r\n");
        }
        #pragma warning restore 1998
        /// <summary>
        /// The view activator fills these RazorInject properties before ExecuteAsync runs.
        /// </summary>
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public IModelExpressionProvider ModelExpressionProvider { get; private set; }
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public IUrlHelper Url { get; private set; }
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public IViewComponentHelper Component { get; private set; }
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public IJsonHelper Json { get; private set; }
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public IHtmlHelper<List<Product>> Html { get; private set; }
    }
}
#pragma warning restore 1591
