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
    using Microsoft.AspNetCore.Mvc.TagHelpers;
    [global::Microsoft.AspNetCore.Razor.Hosting.RazorSourceChecksumAttribute(@"Sha256", @"549bae230c07698d758d42092fc8a2cc5836522f7a0c78e99ce8dbcbc697c819", @"/Views/Pharmacy/_Pharmacy.cshtml")]
    [global::Microsoft.AspNetCore.Razor.Hosting.RazorSourceChecksumAttribute(@"Sha256", @"9cfd9d6a2f587c5fe964bdf54b0cc3c633ec8a6e47b88eb7537208dec9ec656e", @"/Views/_ViewImports.cshtml")]
    internal sealed partial class Views_Pharmacy__Pharmacy : global::Microsoft.AspNetCore.Mvc.Razor.RazorPage<Obvaria.Core.FrameWork.Models.Pharmacy>
    {
        #line hidden
        #pragma warning disable 0169
#pragma warning restore 0169
        #pragma warning disable 1998
        #pragma warning restore 1998
    }
}
#pragma warning restore 1591
