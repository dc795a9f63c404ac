/*
 * Renders the form body for adding a delivery message. It emits two hidden spans holding the
 * pharmacy id and category id from ViewBag, a label row with an emoji picker button and tooltip
 * container, and a required textarea capped at 255 characters with a minimum height of 150px. The
 * two ViewBag values are the only dynamic output. ExecuteAsync writes the rest as fixed markup in
 * sequence, so the spans must be written before the form row for the element nesting to hold.
 */
#pragma warning disable 1591

namespace AspNetCoreGeneratedDocument
{
    #line default
    using global::System;
    using global::System.Collections.Generic;
    using global::System.Linq;
    using global::System.Threading.Tasks;
    using global::Microsoft.AspNetCore.Mvc;
    using global::Microsoft.AspNetCore.Mvc.Rendering;
    using global::Microsoft.AspNetCore.Mvc.ViewFeatures;
    #line hidden
    #nullable restore
    /// <summary>
    /// Pairs the class with the view source and with the shared imports file through a SHA-256
    /// checksum of each.
    /// </summary>
    [global::Microsoft.AspNetCore.Razor.Hosting.RazorSourceChecksumAttribute(@"Sha256", @"0eb0d6f615a6821e4e518c741ccc72565495da183625df41f1ae1ce7284e9f18", @"/Views/DeliveryResource/_AddMessageModal.cshtml")]
    [global::Microsoft.AspNetCore.Razor.Hosting.RazorSourceChecksumAttribute(@"Sha256", @"9cfd9d6a2f587c5fe964bdf54b0cc3c633ec8a6e47b88eb7537208dec9ec656e", @"/Views/_ViewImports.cshtml")]
    internal sealed class Views_DeliveryResource__AddMessageModal : global::Microsoft.AspNetCore.Mvc.Razor.RazorPage<dynamic>
    #nullable disable
    {
        /// <summary>
        /// Dependency injection fills these attributed properties when the page is activated, so
        /// the private setters are never called here.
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
        public IHtmlHelper<dynamic> Html { get; private set; }
        #pragma warning disable 1998
        /// <summary>
        /// The method awaits nothing and finishes synchronously, so warning 1998 is suppressed
        /// around it.
        /// </summary>
        public async override global::System.Threading.Tasks.Task ExecuteAsync()
        {
            WriteLiteral("<div class=\"col-xs-12\">\r\n    <span id=\"hdPharmacyid\" style=\"display: none;\">");
            // Each ViewBag value is HTML-encoded by Write. A key that was never set yields null
            // and leaves its span empty.
            Write(ViewBag.PharmacyId);
            WriteLiteral("</span>\r\n    <span id=\"hdCategoryid\" style=\"display: none;\">");
            // CategoryId is written the same way into its own hidden span, so both ids sit side by
            // side, each reachable by its element id.
            Write(ViewBag.CategoryId);
            WriteLiteral("</span>\r\n    <div class=\"row\">\r\n        <div");
            // A value count of zero writes only the prefix and the suffix emitted by
            // EndWriteAttribute, giving the div an empty class attribute.
            BeginWriteAttribute("class", " class=\"", 218, "\"", 226, 0);
            EndWriteAttribute();
            // The textarea's 255-character maxlength and required flag are enforced only by the
            // browser.
            WriteLiteral(@">
            <div class=""col-lg-12"">
                <div class=""form-group"">
                    <div style=""display: flex; width: 100%; justify-content: space-between; margin-bottom: 5px;"">
                        <label>Mensaje</label>
                        <div>
                            <button id=""message-emoji-picker"" type=""button""><i class=""fa fa-smile-o""></i></button>
                            <div class=""tooltip-message tooltip"" role=""tooltip"">
                                <emoji-picker class=""emoji-picker-message""></emoji-picker>
                            </div>
                        </div>
                    </div>
                    <textarea id=""new-message-description"" placeholder=""Ingrese el mensaje"" maxlength=""255"" style=""min-height: 150px;"" class=""form-control"" required></textarea>
                </div>
            </div>
        </div>
    </div>
</div>");
        }
        #pragma warning restore 1998
    }
}
#pragma warning restore 1591
