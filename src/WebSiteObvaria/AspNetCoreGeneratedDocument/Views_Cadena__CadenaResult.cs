/*
 * Renders a list of Cadena records as an HTML table, one row per record, with a link and a
 * dropdown for edit and delete, followed by a script that turns the table into a DataTable. The
 * table header and body tags are written whatever the list holds; rows are added only when it has
 * items. In the browser, an edit click fetches a form from the OnGetById action and shows it in a
 * modal. A delete click asks for confirmation, posts the Id to OnDeleteCadena, and on a valid
 * reply reloads the list from OnGetCadena into the #tbl-Cadena element. The injected Url helper
 * resolves these three endpoints on the server when the page is rendered, and their paths are
 * written straight into the script.
 */
#pragma warning disable 1591

namespace AspNetCoreGeneratedDocument
{
    using System;
    using System.Collections.Generic;
    using System.Threading.Tasks;
    using Microsoft.AspNetCore.Mvc;
    using Microsoft.AspNetCore.Mvc.Rendering;
    using Microsoft.AspNetCore.Mvc.ViewFeatures;
    using Obvaria.Core.FrameWork.Models;
    /// <summary>
    /// Holds SHA-256 checksums of the Cadena result view file and of the shared imports file it
    /// depends on.
    /// </summary>
    [global::Microsoft.AspNetCore.Razor.Hosting.RazorSourceChecksumAttribute(@"Sha256", @"28d9b9d978fedc28fd876457c0ef72f0938089c343ec051d7f80069518a4f6c5", @"/Views/Cadena/_CadenaResult.cshtml")]
    [global::Microsoft.AspNetCore.Razor.Hosting.RazorSourceChecksumAttribute(@"Sha256", @"9cfd9d6a2f587c5fe964bdf54b0cc3c633ec8a6e47b88eb7537208dec9ec656e", @"/Views/_ViewImports.cshtml")]
    internal sealed class Views_Cadena__CadenaResult : global::Microsoft.AspNetCore.Mvc.Razor.RazorPage<List<Obvaria.Core.FrameWork.Models.Cadena>>
    {
        #pragma warning disable 1998
        public async override global::System.Threading.Tasks.Task ExecuteAsync()
        {
            // Writes six header columns; the first and last have no heading and line up with the
            // avatar cell and the actions cell of each row.
            WriteLiteral("\r\n<table class=\"table table-hover dataTables-Cadena\">\r\n    <thead>\r\n        <tr>\r\n            <th></th>\r\n            <th>Id</th>\r\n            <th>Nombre</th>\r\n            <th>Corporación</th>\r\n            <th>Fecha Registro</th>\r\n            <th></th>\r\n        </tr>\r\n    </thead>\r\n    <tbody>\r\n");
            // With an empty list only the header and an empty body are written, and DataTables
            // then shows its "No hay registros disponibles." text.
            if (Model.Count > 0)
            {
                foreach (Cadena item in Model)
                {
                    WriteLiteral("        <tr>\r\n            <td class=\"client-avatar\"> </td>\r\n            <td");
            // Gives the Id cell an empty class attribute, since no values are written between the
            // quotes.
            BeginWriteAttribute("class", " class=\"", 521, "\"", 529, 0);
            EndWriteAttribute();
            WriteLiteral(">");
                              // Write HTML-encodes the value, so text from the record cannot
                              // inject markup into the cell.
                              Write(item.Id);

            // The name link's data-id holds the record Id, which the delegated edit handler reads
            // when the link is clicked.
            WriteLiteral("</td>\r\n            <td class=\"project-title\">\r\n                <a href=\"#\" class=\"btnEdit\" data-id=\"");
                                                  Write(item.Id);

            WriteLiteral("\">");
                                                              Write(item.Name);

            WriteLiteral("</a>\r\n            </td>\r\n            <td>");
           // Reads the name through Corporacion, so each item needs a non-null Corporacion or
           // rendering throws at this row.
           Write(item.Corporacion.Name);

            WriteLiteral("</td>\r\n            <td><strong>Creado ");
                           // Formats the date as day-month-year, with two-digit day and month and
                           // a four-digit year, separated by hyphens.
                           Write(item.RegisterDate.ToString("dd-MM-yyyy"));

            WriteLiteral("</strong> </td>\r\n            <td class=\"project-actions\">\r\n                <div class=\"dropdown\">\r\n                    <button class=\"btn btn-link btn-xs dropdown-toggle table-options-btn\" type=\"button\" data-toggle=\"dropdown\">\r\n                        <i class=\"fa fa-ellipsis-h\"></i>\r\n                    </button>\r\n                    <ul class=\"dropdown-menu left-menu\">\r\n                        <li>\r\n                            <div class=\"btn-group-flex\">\r\n                                <button data-toggle=\"tooltip\" data-placement=\"top\" title=\"");
            // This button also has the btnEdit class, so it triggers the same handler as the name
            // link.
            WriteLiteral(@"Modificar"" class=""btn btn-lg btn-link btnEdit "" data-id=""");
                                                                                                                                                                                                                        Write(item.Id);

            WriteLiteral("\"><i class=\"fa fa-edit text-success\"></i></button>\r\n                                <button data-toggle=\"tooltip\" data-placement=\"top\" title=\"Eliminar\" class=\"btn btn-lg btn-link btnDelete\" data-id=\"");
                                                                                                                                                                                                                        Write(item.Id);

            // data-name goes with data-id so the delete confirmation can show both as "Id - name".
            WriteLiteral("\" data-name=\"");
                                                                                                                                                                                                                                                  Write(item.Name);

            WriteLiteral("\"><i class=\"fa fa-trash text-danger\"></i></button>\r\n                            </div>\r\n                        </li>\r\n                    </ul>\r\n                </div>\r\n            </td>\r\n        </tr>\r\n");
                }
            }

            // Pages hold 50 rows, with column sorting and the info line turned off. The column
            // definitions left-align columns 2 and 3 (corporation and date) and center columns 1
            // and 4 (Id and actions).
            WriteLiteral(@"    </tbody>
</table>

<script type=""text/javascript"">
    $(document).ready(function () {

        $('button').tooltip();

        $('.dataTables-Cadena').DataTable({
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
                { extend: 'csv' }");
            // Adds export buttons for copy, CSV, Excel, PDF and print. The print view uses a white
            // background, 10px text and a compact table.
            WriteLiteral(@",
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
                { ""className"": ""text-left"", ""targets"": [2,3] },
                { ""className"": ""text-center"", ""targets"": [1,4] },
                
            ]
        });


        $('.dataTables-Cadena').on('click', '.btnEdit', function (e) {
            e.preventDefault();
");
            // The click handler is attached to the table itself and delegated to .btnEdit, so it
            // covers rows on every DataTables page.
            WriteLiteral("\r\n            var Id = $(this).attr(\'data-id\');\r\n\r\n            $.get(\'");
              // The action URL is resolved on the server when the page renders; the shorthand { Id
              // } sends the value as a query parameter named Id.
              Write(Url.Action("OnGetById", "Cadena"));

            // On success, the returned markup goes into #modal-body, the form is reset and the
            // modal is shown. On failure, a generic error notification is shown instead.
            WriteLiteral(@"', { Id })
                .done(function (res) {
                    $('.modal-title').html('Modificar Cadena');
                    $('#modal-body').html(res);
                    resetForm('#form1');
                    $('#myModalEdit').modal('show');
                })
                .fail(function () {
                    ShowNotificationError('Error al procesar la solicitud.');
                });
        });

        $('.dataTables-Cadena').on('click', '.btnDelete', function () {
            var id = $(this).attr('data-id');
            var name = $(this).attr('data-name');
            ShowModalNotificationYesNo(""Desea eliminar el registro?"", ""Procedera a eliminar la Cadena: "" + id + "" - "" + name, ""Si"", ""No"", EliminarCadena, id);
        });

        function EliminarCadena(Id) {
                ShowLoading('Procesando...');
                $.post('");
                  // Sends the Id in the POST body. HideLoading runs on both success and failure,
                  // so the loading overlay is always cleared.
                  Write(Url.Action("OnDeleteCadena", "Cadena"));

            // The list is reloaded and success reported only when responseIsValid accepts the
            // reply. Otherwise nothing further happens here.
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
              // Fetches fresh list markup from the OnGetCadena action and replaces the contents of
              // #tbl-Cadena with it.
              Write(Url.Action("OnGetCadena", "Cadena"));

            WriteLiteral(@"')
            .done(function (res) {
                $('#tbl-Cadena').html(res);
            })
            .fail(function () {
                ShowNotificationError('Error al procesar la solicitud.');
            });
        }

    });
</script>
");
        }
        #pragma warning restore 1998
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public IModelExpressionProvider ModelExpressionProvider { get; private set; }
        /// <summary>
        /// Url is the helper the page calls to build the three controller endpoints embedded in the
        /// script.
        /// </summary>
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public IUrlHelper Url { get; private set; }
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public IViewComponentHelper Component { get; private set; }
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public IJsonHelper Json { get; private set; }
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public IHtmlHelper<List<Obvaria.Core.FrameWork.Models.Cadena>> Html { get; private set; }
    }
}
#pragma warning restore 1591
