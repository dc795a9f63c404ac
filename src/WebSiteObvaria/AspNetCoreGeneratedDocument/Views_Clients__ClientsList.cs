/*
 * Renders a list of UserClient records as an HTML table, then emits a script that turns it into a
 * DataTable. Each row shows an Activo or Inactivo label, the client's DisplayName as a link, the
 * creation date, email, phone and an edit button. The link and the button both carry the client Id
 * in data-id under the class btnClientEdit, so one selector matches either. The Razor runtime
 * assigns the injected helper properties before ExecuteAsync runs.
 */
#pragma checksum "C:\Soporte\Source\QuatevikWeb.2\trunk\Obvaria\WebSiteObvaria\Views\Clients\_ClientsList.cshtml" "{ff1816ec-aa5e-4d10-87f7-6f4963833460}" "829ee5c2536d43df25295e25d1ea08388dc172794ccb4f6b95d394c241a1446b"
namespace AspNetCoreGeneratedDocument
{
    #line 1 "C:\Soporte\Source\QuatevikWeb.2\trunk\Obvaria\WebSiteObvaria\Views\_ViewImports.cshtml"

    #line default
    #line hidden
    #line 2 "C:\Soporte\Source\QuatevikWeb.2\trunk\Obvaria\WebSiteObvaria\Views\_ViewImports.cshtml"
using System.Collections.Generic;

    #line default
    #line hidden
    #line 3 "C:\Soporte\Source\QuatevikWeb.2\trunk\Obvaria\WebSiteObvaria\Views\_ViewImports.cshtml"

    #line default
    #line hidden
    #line 4 "C:\Soporte\Source\QuatevikWeb.2\trunk\Obvaria\WebSiteObvaria\Views\_ViewImports.cshtml"
using System.Threading.Tasks;

    #line default
    #line hidden
    #line 5 "C:\Soporte\Source\QuatevikWeb.2\trunk\Obvaria\WebSiteObvaria\Views\_ViewImports.cshtml"
using Microsoft.AspNetCore.Mvc.Razor;

    #line default
    #line hidden
    #line 7 "C:\Soporte\Source\QuatevikWeb.2\trunk\Obvaria\WebSiteObvaria\Views\_ViewImports.cshtml"
using Microsoft.AspNetCore.Mvc.TagHelpers;

    #line default
    #line hidden
    // Records SHA-256 checksums of the view and of _ViewImports, so the runtime can tell whether
    // this page class still matches those source files.
    [global::Microsoft.AspNetCore.Razor.Hosting.RazorSourceChecksumAttribute("Sha256", "829ee5c2536d43df25295e25d1ea08388dc172794ccb4f6b95d394c241a1446b", "/Views/Clients/_ClientsList.cshtml")]
    #line 1 "C:\Soporte\Source\QuatevikWeb.2\trunk\Obvaria\WebSiteObvaria\Views\_ViewImports.cshtml"
    [global::Microsoft.AspNetCore.Razor.Hosting.RazorSourceChecksumAttribute("Sha256", "9cfd9d6a2f587c5fe964bdf54b0cc3c633ec8a6e47b88eb7537208dec9ec656e", "/Views/_ViewImports.cshtml")]
    internal sealed class Views_Clients__ClientsList : global::Microsoft.AspNetCore.Mvc.Razor.RazorPage<List<Obvaria.Core.FrameWork.Models.UserClient>>
    {
        #pragma warning disable 1998
        /// <summary>
        /// Writes the whole fragment in one pass. It contains no await, so it completes
        /// synchronously and returns an already finished task.
        /// </summary>
        public override async Task ExecuteAsync()
        {
            // Opens the table with five header columns, which line up with the five cells written
            // for each row: status, client, email, phone and actions.
            WriteLiteral(@"
<table class=""table table-hover dataTables-Clients"">
    <thead>
        <tr><th>Estatus</th><th>Cliente</th><th>Correo</th><th>Teléfono</th><th></th></tr>
    </thead>
    <tbody>

");
#line 10 "C:\Soporte\Source\QuatevikWeb.2\trunk\Obvaria\WebSiteObvaria\Views\Clients\_ClientsList.cshtml"
         // An empty list skips the loop and leaves only the header and an empty tbody for
         // DataTables to handle.
         if (Model.Count > 0)
        {
            foreach (var item in Model)
            {
#line default
#line hidden
                WriteLiteral(@"                <tr>
                    <td class=""project-status"">
                        <span");
                // The class attribute has a single value part, so the final argument is 1. An
                // active client gets label label-primary and an inactive one gets label
                // label-default.
                BeginWriteAttribute("class", " class=\"", 698, "\"", 713, 1);
#line 22 "C:\Soporte\Source\QuatevikWeb.2\trunk\Obvaria\WebSiteObvaria\Views\Clients\_ClientsList.cshtml"
WriteAttributeValue("", 706, item.Active ? "label label-primary" : "label label-default", 706, 7, false);

#line default
#line hidden
                EndWriteAttribute();
                WriteLiteral(">");
#line 22 "C:\Soporte\Source\QuatevikWeb.2\trunk\Obvaria\WebSiteObvaria\Views\Clients\_ClientsList.cshtml"
                                                                                           // The label text follows the same Active flag as the
                                                                                           // class, so the colour and the wording of a row
                                                                                           // always agree.
                                                                                           Write(item.Active ? "Activo" : "Inactivo");

#line default
#line hidden
                WriteLiteral(@"</span>
                    </td>
                    <td class=""project-title"" style=""width: 30%;"">
                        <a href=""#"" class=""btnClientEdit"" data-id=""");
#line 26 "C:\Soporte\Source\QuatevikWeb.2\trunk\Obvaria\WebSiteObvaria\Views\Clients\_ClientsList.cshtml"
                                                                   // Write HTML-encodes the Id into data-id, which
                                                                   // carries the client Id for the btnClientEdit link.
                                                                   Write(item.Id);

#line default
#line hidden
                WriteLiteral("\">");
#line 26 "C:\Soporte\Source\QuatevikWeb.2\trunk\Obvaria\WebSiteObvaria\Views\Clients\_ClientsList.cshtml"
                                                                               // DisplayName is Name and LastName joined by a
                                                                               // space. Write encodes it, so any markup in a name
                                                                               // shows as text.
                                                                               Write(item.DisplayName);

#line default
#line hidden
                WriteLiteral("</a>\r\n                        <br />\r\n                        <small>Creado ");
#line 28 "C:\Soporte\Source\QuatevikWeb.2\trunk\Obvaria\WebSiteObvaria\Views\Clients\_ClientsList.cshtml"
                                 // Formats the creation date as two-digit day, two-digit month and
                                 // four-digit year separated by dashes. A dash in a custom format
                                 // pattern is literal, so the culture's date separator is never
                                 // used.
                                 Write(item.DateAdd.ToString("dd-MM-yyyy"));

#line default
#line hidden
                WriteLiteral("</small>\r\n                    </td>\r\n                    ");
                WriteLiteral(@"<td class=""contact-type"" style=""width: 30%;""><span><i class=""fa fa-envelope""> </i></span>&emsp;");
#line 33 "C:\Soporte\Source\QuatevikWeb.2\trunk\Obvaria\WebSiteObvaria\Views\Clients\_ClientsList.cshtml"
                                                                                                                    // Email and phone go through Write, so they are
                                                                                                                    // HTML-encoded. An empty value leaves only the icon
                                                                                                                    // and the spacing entity.
                                                                                                                    Write(item.Email);

#line default
#line hidden
                WriteLiteral("</td>\r\n                    <td><span><i class=\"fa fa-mobile-phone\"> </i></span>&emsp;");
#line 34 "C:\Soporte\Source\QuatevikWeb.2\trunk\Obvaria\WebSiteObvaria\Views\Clients\_ClientsList.cshtml"
                                                                                     Write(item.CellPhone);

#line default
#line hidden
                WriteLiteral("</td>\r\n                    <td class=\"project-actions\">\r\n");
                // The second edit control repeats the btnClientEdit class and the data-id, so both
                // controls in a row match the same selector and carry the same Id.
                WriteLiteral("                        <a href=\"#\" class=\"btn btn-white btn-sm btnClientEdit\" data-id=\"");
#line 50 "C:\Soporte\Source\QuatevikWeb.2\trunk\Obvaria\WebSiteObvaria\Views\Clients\_ClientsList.cshtml"
                                                                                   Write(item.Id);

#line default
#line hidden
                WriteLiteral("\"><i class=\"fa fa-pencil\"></i> Editar </a>\r\n                    </td>\r\n                </tr>\r\n");
#line 53 "C:\Soporte\Source\QuatevikWeb.2\trunk\Obvaria\WebSiteObvaria\Views\Clients\_ClientsList.cshtml"
            }
        }

#line default
#line hidden
            // Closes the table and starts DataTables on it: 50 rows per page, state saved between
            // visits, header ordering turned off, the info line hidden, and Spanish labels. The
            // dom string lays out B buttons, l length menu, f filter, t table, i info and p
            // paging, and the buttons are copy, CSV, Excel, PDF and print.
            WriteLiteral(@"    </tbody>
</table>

<script type=""text/javascript"">
    $(document).ready(function () {

        $('.dataTables-Clients').DataTable({
            pageLength: 50,
            stateSave: true,
            dom: '<""html5buttons""B><lf<t>ip>',
            ""ordering"": false,
            ""info"": false,
            ""language"": {
                ""lengthMenu"": ""Mostar _MENU_ clientes"",
                ""zeroRecords"": ""No hay registros disponibles."",
                ""info"": ""Mostrando registros del _START_ al _END_ de un total de _TOTAL_ registros"",
                ""infoEmpty"": ""No hay registros disponibles."",
                ""infoFiltered"": ""(Filtrado de un total de _MAX_ registros)"",
                ""sSearch"": ""Buscar"",
                ""paginate"": {
                    ""previous"": ""Anterior"",
                    ""next"": ""Siguiente"",
                }
            },
            buttons: [
                { extend: 'copy' },
                { extend: 'csv' },
                { extend: 'excel'");
            // The print button restyles the print window with a white background, 10px body text
            // and a compact table that inherits that size. The columnDefs treat columns 0 and 4 as
            // HTML, left-align columns 2 and 3, and make column 4 unorderable.
            WriteLiteral(@", title: 'ExampleFile' },
                { extend: 'pdf', title: 'ExampleFile' },
                {
                    extend: 'print',
                    customize: function (win) {
                        $(win.document.body).addClass('white-bg');
                        $(win.document.body).css('font-size', '10px');

                        $(win.document.body).find('table')
                            .addClass('compact')
                            .css('font-size', 'inherit');
                    }
                }
            ],
            ""aaSorting"": [[0, ""desc""]],
            ""columnDefs"": [
                { ""type"": ""html"", ""targets"": 0 },
                { ""className"": ""text-left"", ""targets"": [2, 3] },
                { ""type"": ""html"", ""orderable"": false, ""targets"": 4 }
            ]
        });

    });
</script>
");
        }
        #pragma warning restore 1998
        #line 1 "C:\Soporte\Source\QuatevikWeb.2\trunk\Obvaria\WebSiteObvaria\Views\Clients\_ClientsList.cshtml"

#line default
#line hidden
        /// <summary>
        /// The Razor runtime fills these properties through RazorInject before rendering. Html is
        /// typed to the page's List&lt;UserClient&gt; model.
        /// </summary>
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public global::Microsoft.AspNetCore.Mvc.ViewFeatures.IModelExpressionProvider ModelExpressionProvider { get; private set; }
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public global::Microsoft.AspNetCore.Mvc.IUrlHelper Url { get; private set; }
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public global::Microsoft.AspNetCore.Mvc.IViewComponentHelper Component { get; private set; }
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public global::Microsoft.AspNetCore.Mvc.Rendering.IJsonHelper Json { get; private set; }
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public global::Microsoft.AspNetCore.Mvc.Rendering.IHtmlHelper<List<Obvaria.Core.FrameWork.Models.UserClient>> Html { get; private set; }
    }
}
#pragma warning restore 1591
