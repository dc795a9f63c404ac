/*
 * Renders a list of Corporacion records as an HTML table, followed by a jQuery script that turns
 * the table into a DataTable and wires up the row actions. ExecuteAsync writes fixed markup, then
 * one row per item with its Id, Name and register date, then the script. The injected Url helper
 * places the addresses of three Corporacion actions in that script: OnGetById, OnDeleteCorporacion
 * and OnGetCorporacion. Row buttons carry the record Id in data-id, which the script uses to load
 * an edit form into a modal or to post a delete after a yes/no prompt.
 */
#pragma warning disable 1591

namespace AspNetCoreGeneratedDocument
{
    #line hidden
    using System;
    using System.Collections.Generic;
    using System.Threading.Tasks;
    using Microsoft.AspNetCore.Mvc;
    using Microsoft.AspNetCore.Mvc.Rendering;
    using Microsoft.AspNetCore.Mvc.ViewFeatures;
#line 1 "/Views/Corporacion/_CorporacionResult.cshtml"
using Obvaria.Core.FrameWork.Models;

#line default
#line hidden
    /// <summary>
    /// SHA-256 checksums of the view source and of the view imports tie this class to the exact
    /// content of those two files.
    /// </summary>
    [Microsoft.AspNetCore.Razor.Hosting.RazorSourceChecksumAttribute(@"Sha256", @"ac2c5aa4132c26063c7a31330937fcad18fb7fd56c0bd23d8fe5fb6f03d3929e", @"/Views/Corporacion/_CorporacionResult.cshtml")]
    [Microsoft.AspNetCore.Razor.Hosting.RazorSourceChecksumAttribute(@"Sha256", @"9cfd9d6a2f587c5fe964bdf54b0cc3c633ec8a6e47b88eb7537208dec9ec656e", @"/Views/_ViewImports.cshtml")]
    internal sealed class Views_Corporacion__CorporacionResult : Microsoft.AspNetCore.Mvc.Razor.RazorPage<List<Corporacion>>
    {
        #pragma warning disable 1998
        /// <summary>
        /// Writes the whole page in one pass and in source order. Nothing is awaited, which is why
        /// warning 1998 is suppressed around it.
        /// </summary>
        public override async System.Threading.Tasks.Task ExecuteAsync()
        {

            // The class dataTables-Corporacion is the selector the script uses both to build the
            // DataTable and to attach its click handlers. The header's five columns match the five
            // cells written for each row.
            WriteLiteral(@"
<table class=""table table-hover dataTables-Corporacion"">
    <thead>
        <tr>
            <th></th>
            <th>Id</th>
            <th>Nombre</th>
            <th>Fecha Registro</th>
            <th></th>
        </tr>
    </thead>
    <tbody>
");
#line 16 "/Views/Corporacion/_CorporacionResult.cshtml"
         // With an empty list no row is written, so the body holds no rows and only the header is
         // sent.
         if (Model.Count > 0)
        {
            // Each item yields one row of five cells in header order.
            foreach (Corporacion Item in Model)
            {

#line default
#line hidden
            WriteLiteral("        <tr>\r\n            <td class=\"client-avatar\"> </td>\r\n            <td");
            // Writes an attribute with zero value parts, so the Id cell carries an empty class
            // attribute.
            BeginWriteAttribute("class", " class=\"", 497, "\"", 505, 0);
            EndWriteAttribute();
            WriteLiteral(">");
#line 21 "/Views/Corporacion/_CorporacionResult.cshtml"
                                                     // Write HTML-encodes its value here and in every
                                                     // Write below, so quotes or tags in Name cannot
                                                     // break the markup or the attribute quotes around
                                                     // it.
                                                     Write(Item.Id);

#line default
#line hidden
            WriteLiteral("</td>\r\n            <td class=\"project-title\">\r\n                <a href=\"#\" class=\"btnEdit\" data-id=\"");
#line 23 "/Views/Corporacion/_CorporacionResult.cshtml"
                                                   // This data-id holds the Id that the delegated
                                                   // btnEdit handler in the script reads.
                                                   Write(Item.Id);

#line default
#line hidden
            WriteLiteral("\">");
#line 23 "/Views/Corporacion/_CorporacionResult.cshtml"
                                                                 Write(Item.Name);

#line default
#line hidden
            WriteLiteral("</a>\r\n            </td>\r\n            <td><strong>Creado ");
#line 24 "/Views/Corporacion/_CorporacionResult.cshtml"
                          // Shown after the word Creado as day, month and four-digit year,
                          // separated by dashes.
                          Write(Item.RegisterDate.ToString("dd-MM-yyyy"));

#line default
#line hidden
            WriteLiteral(@"</strong> </td>
            <td class=""project-actions"">
                <div class=""dropdown"">
                    <button class=""btn btn-link btn-xs dropdown-toggle table-options-btn"" type=""button"" data-toggle=""dropdown"">
                        <i class=""fa fa-ellipsis-h""></i>
                    </button>
                    <ul class=""dropdown-menu left-menu"">
                        <li>
                            <div class=""btn-group-flex"">
                                <button data-toggle=""tooltip"" data-placement=""top"" title=""Modificar"" class=""btn btn-lg btn-link btnEdit "" data-id=""");
#line 31 "/Views/Corporacion/_CorporacionResult.cshtml"
                                                                                                                                                                                            // The dropdown's edit button also has class btnEdit
                                                                                                                                                                                            // and the same data-id, so it runs the same handler
                                                                                                                                                                                            // as the name link.
                                                                                                                                                                                            Write(Item.Id);

#line default
#line hidden
            WriteLiteral(@"""><i class=""fa fa-edit text-success""></i></button>
                                <button data-toggle=""tooltip"" data-placement=""top"" title=""Eliminar"" class=""btn btn-lg btn-link btnDelete"" data-id=""");
#line 32 "/Views/Corporacion/_CorporacionResult.cshtml"
                                                                                                                                                                            Write(Item.Id);

#line default
#line hidden
            WriteLiteral(@""" data-name=""");
#line 32 "/Views/Corporacion/_CorporacionResult.cshtml"
                                                                                                                                                                                                                 // The delete handler reads data-name only to build
                                                                                                                                                                                                                 // the confirmation text shown next to the Id.
                                                                                                                                                                                                                 Write(Item.Name);

#line default
#line hidden
            WriteLiteral(@"""><i class=""fa fa-trash text-danger""></i></button>
                            </div>
                        </li>
                    </ul>
                </div>
            </td>
        </tr>
");
#line 39 "/Views/Corporacion/_CorporacionResult.cshtml"
            }
        }

#line default
#line hidden
            // On document ready the script builds a DataTable with 50 rows per page, ordering and
            // the info line turned off, Spanish labels, and copy, CSV, Excel, PDF and print
            // buttons. Handlers are bound on the table with a selector, so buttons in rows shown
            // on any page respond.
            WriteLiteral(@"    </tbody>
</table>

<script type=""text/javascript"">
    $(document).ready(function () {

        $('button').tooltip();

        $('.dataTables-Corporacion').DataTable({
            pageLength: 50,
            //stateSave: true,
            dom: '<""html5buttons""B><lf<t>ip>',
            ""ordering"": false,
            ""info"": false,
            ""language"": {
                ""lengthMenu"": ""Mostar _MENU_ farmacias"",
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
                { extend: 'c");
            // This literal continues the previous one mid-word, and together they form the export
            // button list, so both must be edited as one.
            WriteLiteral(@"sv' },
                { extend: 'excel', title: 'ExampleFile' },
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
                { ""type"": ""html"", ""orderable"": false, ""targets"": 0 },
                { ""className"": ""text-left"", ""targets"": [2] },
                { ""className"": ""text-center"", ""targets"": [1,3] },
                
            ]
        });


        $('.dataTables-Corporacion').on('click', '.btnEdit', function (e) {
            e.preventDefa");
            // The btnEdit handler stops the link from navigating and takes the Id from data-id.
            WriteLiteral("ult();\r\n\r\n            var Id = $(this).attr(\'data-id\');\r\n\r\n            $.get(\'");
#line 88 "/Views/Corporacion/_CorporacionResult.cshtml"
              // The GET sends the Id as a query value. On success it sets the modal title, places
              // the returned HTML in #modal-body, resets #form1 and shows #myModalEdit; on failure
              // it shows an error.
              Write(Url.Action("OnGetById", "Corporacion"));

#line default
#line hidden
            WriteLiteral(@"', { Id })
                .done(function (res) {
                    $('.modal-title').html('Modificar Corporación');
                    $('#modal-body').html(res);
                    resetForm('#form1');
                    $('#myModalEdit').modal('show');
                })
                .fail(function () {
                    ShowNotificationError('Error al procesar la solicitud.');
                });
        });

        $('.dataTables-Corporacion').on('click', '.btnDelete', function () {
            var id = $(this).attr('data-id');
            var name = $(this).attr('data-name');
            ShowModalNotificationYesNo(""Desea eliminar el registro?"", ""Procedera a eliminar la Corporación: "" + id + "" - "" + name, ""Si"", ""No"", EliminarCorporacion, id);
        });

        function EliminarCorporacion(Id) {
                ShowLoading('Procesando...');
                $.post('");
#line 102 "/Views/Corporacion/_CorporacionResult.cshtml"
                  // The POST sends the Id as form data, and the loading indicator is hidden on
                  // both success and failure. The list is reloaded and success reported only when
                  // responseIsValid accepts the response.
                  Write(Url.Action("OnDeleteCorporacion", "Corporacion"));

#line default
#line hidden
            WriteLiteral(@"', { Id })
                    .done(function (res) {
                        HideLoading();
                        if (responseIsValid(res)) {
                            loadDataTable();
                            ShowNotificationSuccess('Registro eliminado con exito.');
                        }
                    })
                    .fail(function () {
                        HideLoading();
                        ShowNotificationError('Error al procesar la solicitud.');

                    });
        }
         

       
        function loadDataTable() {
            $.get('");
#line 120 "/Views/Corporacion/_CorporacionResult.cshtml"
              // Fetches the list again and replaces the contents of #tbl-Corporacion with the
              // returned HTML. A failed request leaves the current table in place and shows an
              // error.
              Write(Url.Action("OnGetCorporacion", "Corporacion"));

#line default
#line hidden
            WriteLiteral("\')\r\n            .done(function (res) {\r\n                $(\'#tbl-Corporacion\').html(res);\r\n            })\r\n            .fail(function () {\r\n                ShowNotificationError(\'Error al procesar la solicitud.\');\r\n            });\r\n        }\r\n\r\n    });\r\n</script>\r\n");
        }
        #pragma warning restore 1998
        [Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public IModelExpressionProvider ModelExpressionProvider { get; private set; }
        /// <summary>
        /// The view activator sets this before ExecuteAsync runs, and all three action addresses in
        /// the script are built with it.
        /// </summary>
        [Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public IUrlHelper Url { get; private set; }
        [Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public IViewComponentHelper Component { get; private set; }
        [Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public IJsonHelper Json { get; private set; }
        [Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public IHtmlHelper<List<Corporacion>> Html { get; private set; }
    }
}
#pragma warning restore 1591
