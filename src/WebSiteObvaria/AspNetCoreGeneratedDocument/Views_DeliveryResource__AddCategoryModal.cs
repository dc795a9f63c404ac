/*
 * Renders the form body for adding a delivery category: a hidden span holding the pharmacy id from
 * ViewBag, a label row with an emoji picker button and its tooltip container, and a required text
 * input capped at 255 characters. ViewBag.PharmacyId is the only dynamic value. Everything else is
 * fixed markup that ExecuteAsync writes in order, so the HTML stays well formed only while the
 * literal pieces keep this sequence.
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
    [global::Microsoft.AspNetCore.Razor.Hosting.RazorSourceChecksumAttribute(@"Sha256", @"4f2a3cd5c01003d9f943340f3a6663cc2d8ad7f326f3f16b74bd0abd4fc04721", @"/Views/DeliveryResource/_AddCategoryModal.cshtml")]
    [global::Microsoft.AspNetCore.Razor.Hosting.RazorSourceChecksumAttribute(@"Sha256", @"9cfd9d6a2f587c5fe964bdf54b0cc3c633ec8a6e47b88eb7537208dec9ec656e", @"/Views/_ViewImports.cshtml")]
    internal sealed class Views_DeliveryResource__AddCategoryModal : global::Microsoft.AspNetCore.Mvc.Razor.RazorPage<dynamic>
    #nullable disable
    {
        /// <summary>
        /// Properties with this attribute are filled by dependency injection when the page is
        /// activated, which is why their setters are private and none is assigned here.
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
        /// No call here is awaited, so the task completes synchronously, and warning 1998 is
        /// silenced around the method.
        /// </summary>
        public async override global::System.Threading.Tasks.Task ExecuteAsync()
        {
            WriteLiteral("<div class=\"col-xs-12\">\r\n    <span id=\"hdPharmacyid\" style=\"display: none;\">");
            // Write HTML-encodes the value. If PharmacyId was never set, the ViewBag lookup yields
            // null and the span stays empty.
            Write(ViewBag.PharmacyId);
            WriteLiteral("</span>\r\n    <div class=\"row\">\r\n        <div");
            // With an attribute value count of zero, nothing is written between the prefix and the
            // suffix that EndWriteAttribute emits, so the div gets an empty class attribute.
            BeginWriteAttribute("class", " class=\"", 139, "\"", 147, 0);
            EndWriteAttribute();
            // Only the browser enforces the required flag and the 255-character maxlength on this
            // input.
            WriteLiteral(@">
            <div class=""col-lg-12"">
                <div class=""form-group"">
                    <div style=""display: flex; width: 100%; justify-content: space-between; margin-bottom: 5px;"">
                        <label>Categoría</label>
                        <div>
                            <button id=""category-emoji-picker"" type=""button""><i class=""fa fa-smile-o""></i></button>
                            <div class=""tooltip-category tooltip"" role=""tooltip"">
                                <emoji-picker class=""emoji-picker-category""></emoji-picker>
                            </div>
                        </div>
                    </div>
                    <input id=""new-category-description"" placeholder=""Ingrese el nombre de la nueva categoría"" maxlength=""255"" class=""form-control"" required />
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
