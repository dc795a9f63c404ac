/*
 * Renders a delivery order's summary panel as an HTML fragment in three blocks: the pharmacy with
 * the seller's name, the client, and the delivery details. Pharmacy and client data come from the
 * dynamic ViewBag entries "pharmacy" and "client", which the caller must set before rendering,
 * while the seller and delivery fields come from the DeliveryOrderCab model. ExecuteAsync writes
 * fixed markup and values in strict alternation, so the output order matches the order of the
 * calls.
 */
#pragma warning disable 1591

namespace AspNetCoreGeneratedDocument
{
    using global::System;
    using global::System.Collections.Generic;
    using global::System.Linq;
    using global::System.Threading.Tasks;
    using global::Microsoft.AspNetCore.Mvc;
    using global::Microsoft.AspNetCore.Mvc.Rendering;
    using global::Microsoft.AspNetCore.Mvc.ViewFeatures;
using Obvaria.Core.FrameWork.Models;
    /// <summary>
    /// Pairs this class with the view path it renders and a SHA-256 checksum of that file's
    /// content, alongside the shared imports file.
    /// </summary>
    [global::Microsoft.AspNetCore.Razor.Hosting.RazorSourceChecksumAttribute(@"Sha256", @"2d392a8f7f2a893942ed63a4b7e4509fe3e3e1f4d5eec03d3dd4b3003860d210", @"/Views/DeliveryTracking/_WizardSectionInfo.cshtml")]
    [global::Microsoft.AspNetCore.Razor.Hosting.RazorSourceChecksumAttribute(@"Sha256", @"9cfd9d6a2f587c5fe964bdf54b0cc3c633ec8a6e47b88eb7537208dec9ec656e", @"/Views/_ViewImports.cshtml")]
    internal sealed class Views_DeliveryTracking__WizardSectionInfo : Microsoft.AspNetCore.Mvc.Razor.RazorPage<DeliveryOrderCab>
    {
        #pragma warning disable 1998
        /// <summary>
        /// Contains no await, so the whole fragment is written synchronously before the returned
        /// task completes.
        /// </summary>
        public async override global::System.Threading.Tasks.Task ExecuteAsync()
        {
            // A null layout means the output is not wrapped in a shared page frame, so it can be
            // inserted into a larger page as-is.
            Layout = null;
            WriteLiteral("\r\n<div id=\"order-wizard\">\r\n    <div class=\"info-wizard-container\">\r\n        <div class=\"row full-width info-wizard-row\">\r\n            <div class=\"column full-width\">\r\n                <span class=\"subtitle-alternative\">\r\n                    ");
            // ViewBag is dynamic, so a missing "pharmacy" entry or a member it lacks fails only at
            // render time, not at build time; each Write call HTML-encodes the value it is given.
            Write(ViewBag.pharmacy.Name);
            WriteLiteral("\r\n                </span>\r\n                <span class=\"subtitle\">\r\n                    ");
            Write(ViewBag.pharmacy.Direction);
            WriteLiteral("\r\n                </span>\r\n                <span class=\"subtitle\">\r\n                    ");
            Write(ViewBag.pharmacy.Phone);
            WriteLiteral("\r\n                </span>\r\n                <span class=\"subtitle\">\r\n                    <span style=\"font-weight: bold;\">VENDEDOR: </span> ");
            // The null-conditional yields null when VUsuario is null, so the label is followed by
            // nothing instead of throwing; ToUpper uses the current culture.
            Write(Model.VUsuario?.ToUpper());
            WriteLiteral("\r\n                </span>\r\n            </div>\r\n        </div>\r\n    </div>\r\n\r\n    <hr />\r\n\r\n    <div class=\"info-wizard-container\">\r\n        <div class=\"row full-width info-wizard-row\">\r\n            <div class=\"column full-width\">\r\n                <span class=\"subtitle-alternative\">\r\n                    CLIENTE\r\n                </span>\r\n                <span class=\"subtitle\">\r\n                    ");
            // Client fields come from ViewBag rather than the model, so this block can show a
            // different address from the delivery address further down.
            Write(ViewBag.client.VDescripcion);
            WriteLiteral("\r\n                </span>\r\n                <span class=\"subtitle\">\r\n                    ");
            Write(ViewBag.client.VReferencia);
            WriteLiteral("\r\n                </span>\r\n                <span class=\"subtitle\">\r\n                    ");
            Write(ViewBag.client.VTelefono);
            WriteLiteral("\r\n                </span>\r\n                <span class=\"subtitle\">\r\n                    ");
            Write(ViewBag.client.VDireccion);
            WriteLiteral(", ");
            // Address and city are joined by a literal comma, so a missing city still leaves a
            // trailing ", ".
            Write(ViewBag.client.VCiudad);
            WriteLiteral("\r\n                </span>\r\n            </div>\r\n        </div>\r\n    </div>\r\n\r\n    <hr />\r\n\r\n    <div class=\"info-wizard-container\">\r\n        <div class=\"row full-width info-wizard-row\">\r\n            <div class=\"column full-width\">\r\n                <span class=\"subtitle-alternative\">\r\n                    Dirección de entrega\r\n                </span>\r\n                <span class=\"subtitle\">\r\n                    ");
            // The delivery address and phone are written exactly as stored on the order, without
            // the upper-casing used for the seller and detail fields.
            Write(Model.VDireccion);
            WriteLiteral("\r\n                </span>\r\n                <span class=\"subtitle-alternative\">\r\n                    Teléfono de contacto\r\n                </span>\r\n                <span class=\"subtitle\">\r\n                    ");
            Write(Model.VTelefono);
            WriteLiteral("\r\n                </span>\r\n                <span class=\"subtitle-alternative\">\r\n                    Detalle adicional\r\n                </span>\r\n                <span class=\"subtitle\">\r\n                    ");
            // Null or empty detail shows a dash, so the field is never blank; for example ""
            // becomes "-" and "piso 2" becomes "PISO 2".
            Write(string.IsNullOrEmpty(Model.VDetalle) ? "-" : Model.VDetalle.ToUpper());
            WriteLiteral("\r\n                    </span>\r\n            </div>\r\n        </div>\r\n    </div>\r\n\r\n    <hr />\r\n</div>\r\n\r\n<script type=\"text/javascript\">\r\n    $(document).ready(function () {\r\n\r\n    });\r\n</script>");
        }
        #pragma warning restore 1998
        /// <summary>
        /// Properties marked with this attribute are filled in by the Razor page activator before
        /// ExecuteAsync runs, which is why their setters are private.
        /// </summary>
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public global::Microsoft.AspNetCore.Mvc.ViewFeatures.IModelExpressionProvider ModelExpressionProvider { get; private set; }
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public global::Microsoft.AspNetCore.Mvc.IUrlHelper Url { get; private set; }
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public global::Microsoft.AspNetCore.Mvc.IViewComponentHelper Component { get; private set; }
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public global::Microsoft.AspNetCore.Mvc.Rendering.IJsonHelper Json { get; private set; }
        /// <summary>
        /// Typed to DeliveryOrderCab so its expression helpers match the page's model type.
        /// </summary>
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public global::Microsoft.AspNetCore.Mvc.Rendering.IHtmlHelper<DeliveryOrderCab> Html { get; private set; }
    }
}
#pragma warning restore 1591
