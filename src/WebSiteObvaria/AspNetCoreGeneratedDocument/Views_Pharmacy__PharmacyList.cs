/*
 * Renders a list of pharmacies as a bare HTML table fragment, followed by a jQuery script that
 * turns the table into a DataTables grid and wires up each row's buttons. ExecuteAsync writes the
 * fixed markup as is. It writes each pharmacy's fields through Write, which HTML-encodes them. The
 * endpoint URLs in the script are resolved by the injected Url helper when the page renders. Every
 * row's buttons carry the pharmacy Id in data-id, and delegated click handlers read it back to
 * submit a shared form, load a modal, or post a change and reload the table container.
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
    using Microsoft.AspNetCore.Mvc.TagHelpers;
    /// <summary>
    /// The class renders a view typed to a list of Pharmacy models, and the checksum attributes
    /// pair it by path and SHA-256 hash with the _PharmacyList and _ViewImports view files.
    /// </summary>
    [global::Microsoft.AspNetCore.Razor.Hosting.RazorSourceChecksumAttribute(@"Sha256", @"1abb2aa81809ea11fdf2770439f4de21f001674085855453e7b66ce9524876d7", @"/Views/Pharmacy/_PharmacyList.cshtml")]
    [global::Microsoft.AspNetCore.Razor.Hosting.RazorSourceChecksumAttribute(@"Sha256", @"9cfd9d6a2f587c5fe964bdf54b0cc3c633ec8a6e47b88eb7537208dec9ec656e", @"/Views/_ViewImports.cshtml")]
    internal sealed class Views_Pharmacy__PharmacyList : global::Microsoft.AspNetCore.Mvc.Razor.RazorPage<List<Obvaria.Core.FrameWork.Models.Pharmacy>>
    {
        #line hidden
        #pragma warning disable 0169
#pragma warning restore 0169
        #pragma warning disable 1998
        /// <summary>
        /// Writes the whole response in one pass and awaits nothing, so the returned task completes
        /// once all the markup and script have been written.
        /// </summary>
        public async override global::System.Threading.Tasks.Task ExecuteAsync()
        {
    // With no layout, the output is only the table and its script, so it can be placed inside an
    // existing page element as it is.
    Layout = null;

            // The header has eight cells, and the columnDefs indexes in the script below count
            // from this order: 0 is the image column and 7 is the actions column.
            WriteLiteral(@"
<table class=""table table-hover dataTables-Pharmacy"">
    <thead>
        <tr>
            <th></th>
            <th>Nombre</th>
            <th>Estado</th>
            <th>Dirección</th>
            <th>Cadena</th>
            <th>Referencia</th>
            <th>Key</th>
            <th></th>
        </tr>
    </thead>
    <tbody>
");
         // If the list has zero items, no rows are written and tbody stays empty, so DataTables
         // shows its zeroRecords text. A null Model throws here instead.
         if (Model.Count > 0)
        {
            // Each row reads the State, City and Cadena names and lower-cases Mail. If any of
            // these is null, the render throws partway through the table.
            foreach (var item in Model)
            {
                WriteLiteral("        <tr>\r\n            <td class=\"client-avatar\"><img alt=\"image\"");
                // The avatar URL goes through the attribute writer rather than a literal. In
                // Razor, a single null value drops the whole attribute, so a null UrlDefault gives
                // an img with no src at all.
                BeginWriteAttribute("src", " src=\"", 571, "\"", 593, 1);
                WriteAttributeValue("", 577, item.UrlDefault, 577, 16, false);
                EndWriteAttribute();
                WriteLiteral("> </td>\r\n            <td class=\"project-title\">\r\n                <a href=\"#\" class=\"btnDetail\" data-id=\"");
                                                   // This Id on the name link is what the btnDetail
                                                   // handler reads back. The same Id is repeated on
                                                   // every action button further down the row.
                                                   Write(item.Id);
                WriteLiteral("\">");
                                                           Write(item.Name);
                WriteLiteral("</a>\r\n                <br />\r\n                <small><i class=\"fa fa-envelope\"></i> ");
                                                  // ToLower with no culture argument uses the server's
                                                  // current culture, so the displayed address can vary
                                                  // with that setting.
                                                  Write(item.Mail.ToLower());
                WriteLiteral("</small>\r\n                <br />\r\n                <small><span class=\"text-muted\"><i class=\"fa fa-mobile-phone\"> </i>&emsp;");
                                                                              Write(item.Phone);
                WriteLiteral("</span></small>\r\n            </td>\r\n            <td>  \r\n                <strong><i class=\"fa fa-marked\"></i> ");
                                                Write(item.State.Name);
                WriteLiteral("</strong>\r\n                <br />\r\n                <small class=\"text-muted\">");
                                     Write(item.City.Name);
                WriteLiteral("</small>\r\n            </td>\r\n            <td>\r\n                ");
            Write(item.Direction);
                WriteLiteral("\r\n            </td>\r\n            <td><strong> ");
                                     Write(item.Cadena.Name);
                WriteLiteral("</strong></td>\r\n            <td>");
                     Write(item.Codnena);
                WriteLiteral("</td>\r\n            <td>");
           Write(item.Key);
                WriteLiteral(@"</td>
            <td class=""project-actions"">
                <div class=""dropdown"">
                    <button class=""btn btn-link btn-xs dropdown-toggle table-options-btn"" type=""button"" data-toggle=""dropdown"">
                        <i class=""fa fa-ellipsis-h""></i>
                    </button>
                    <ul class=""dropdown-menu left-menu"">
                        <li>
                            <div class=""btn-group-flex"">
                                <button data-toggle=""tooltip"" data-placement=""top"" title=""Modificar"" class=""btn btn-lg btn-link btnEdit "" data-id=""");
                                                                                                                 // The Id in each data-id attribute is the only link
                                                                                                                 // between a button and its pharmacy. None of the
                                                                                                                 // handlers reads the other cells of the row.
                                                                                                                 Write(item.Id);
                WriteLiteral("\"><i class=\"fa fa-edit text-success\"></i></button>\r\n                                <button data-toggle=\"tooltip\" data-placement=\"top\" title=\"Actividad\" class=\"btn btn-lg btn-link btnDetail \" data-id=\"");
                                                                                                                   Write(item.Id);
                WriteLiteral("\"><i class=\"fa fa-desktop text-warning\"></i></button>\r\n                                <button data-toggle=\"tooltip\" data-placement=\"top\" title=\"Productos\" class=\"btn btn-lg btn-link btnProduct\" data-id=\"");
                                                                                                                   Write(item.Id);
                WriteLiteral("\"><i class=\"fa fa-product-hunt text-warning\"></i></button>\r\n                                <button data-toggle=\"tooltip\" data-placement=\"top\" title=\"Usuarios\" class=\"btn btn-lg btn-link btnUsuarios\" data-id=\"");
                                                                                                                     Write(item.Id);
                WriteLiteral("\"><i class=\"fa fa-users text-muted\"></i></button>\r\n                                <button data-toggle=\"tooltip\" data-placement=\"top\" title=\"Shipping\" class=\"btn btn-lg btn-link btnShipping\" data-id=\"");
                                                                                                                    Write(item.Id);
                WriteLiteral("\"><i class=\"fa fa-truck text-muted\"></i></button>\r\n                                <button data-toggle=\"tooltip\" data-placement=\"top\" title=\"Ubicación\" class=\"btn btn-lg btn-link btnMap\" data-id=\"");
                                                                                                               Write(item.Id);
                WriteLiteral("\"><i class=\"fa fa-map-marker text-danger\"></i></button>\r\n                                <button data-toggle=\"tooltip\" data-placement=\"top\" title=\"Eliminar\" class=\"btn btn-lg btn-link btnDelete\" data-id=\"");
                                                                                                               Write(item.Id);
                // The delete and key buttons also carry the name, so each confirmation text can
                // end with the Id, a dash and the name.
                WriteLiteral("\" data-name=\"");
                                                                                                                           Write(item.Name);
                WriteLiteral("\"><i class=\"fa fa-trash text-danger\"></i></button>\r\n                                <button data-toggle=\"tooltip\" data-placement=\"top\" title=\"Cambiar Key\" class=\"btn btn-lg btn-link btnKey \" data-id=\"");
                                                                                                                 Write(item.Id);
                WriteLiteral("\" data-name=\"");
                                                                                                                         Write(item.Name);
                WriteLiteral(@"""><i class=""fa fa-check-square text-info""></i></button>
                            </div>
                        </li>
                    </ul>
                </div>
            </td>
        </tr>
");
            }
        }

                // Sets up DataTables with 50 rows per page, Spanish labels and export buttons. The
                // dom string puts the buttons in an html5buttons div, followed by the length menu,
                // the search box, the table, the info and the pager. Because ordering is false,
                // rows stay in the order the server wrote them.
                WriteLiteral(@"    </tbody>
</table>

<script type=""text/javascript"">
    $(document).ready(function () {

        $('button').tooltip();

        $('.dataTables-Pharmacy').DataTable({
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
                { extend: 'csv' },
                { extend: 'excel', t");
                // The Excel and PDF exports use a fixed file title. The print view is shrunk to
                // 10px on a white background and uses a compact table.
                WriteLiteral(@"itle: 'ExampleFile' },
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
                { ""type"": ""html"", ""orderable"": false, ""targets"": [0, 1, 2, 5, 6] },
                { ""className"": ""text-left"", ""targets"": [1, 2] },
                { ""type"": ""html"", ""orderable"": true, ""targets"": [3, 4] }
            ]
        });

        $('.dataTables-Pharmacy').on('click', '.btnDetail', function (e) {
            e.preventDefault");
                // Handlers are bound to the table rather than to each button, so rows drawn later
                // by paging or searching still respond. The detail flow trims the Id and submits
                // only when it is non-empty: it points #formProductPharmacy at PharmacyDetail and
                // puts the Id in #hdIdPharmacy.
                WriteLiteral(@"();  // prevent standard form submission

            var Id = $(this).attr('data-id');

            if (Id.trim().length > 0) {
                 var url = '");
                     // The URL is resolved on the server when the page renders and written into
                     // the script as a string literal, so a route change needs no edit to the
                     // script.
                     Write(Url.Action("PharmacyDetail", "Pharmacy"));
                WriteLiteral(@"';
                $(""#formProductPharmacy"").attr('action',url);
                $(""#formProductPharmacy"").find('#hdIdPharmacy').val(Id);
                $(""#formProductPharmacy"").submit();
            }
            else {
                return false;
            }
        });

        $('.dataTables-Pharmacy').on('click', '.btnEdit', function (e) {
            e.preventDefault();

            var Id = $(this).attr('data-id');

            $.get('");
              // Edit sends the Id as a query parameter, places the returned HTML in #modal-body,
              // resets #form1 and opens #myModalEdit. Unlike the detail flow, it sends the Id even
              // when it is empty.
              Write(Url.Action("GetById", "Pharmacy"));
                WriteLiteral("', { Id })\r\n                .done(function (res) {\r\n                    $('.modal-title').html('Modificar Farmacia');\r\n");
                WriteLiteral("                    $('#modal-body').html(res);\r\n                    resetForm('#form1');\r\n                    $('#myModalEdit').modal('show');\r\n");
                // A failed edit request only shows an error notice, and the modal is not opened.
                WriteLiteral("                })\r\n                .fail(function () {\r\n                    ShowNotificationError(\'Error al procesar la solicitud.\');\r\n                });\r\n        });\r\n\r\n        $(\'.dataTables-Pharmacy\').on(\'click\', \'.btnProduct\', function (e) {\r\n");
                WriteLiteral("           e.preventDefault();  // prevent standard form submission\r\n\r\n");
                WriteLiteral("            var Id = $(this).attr(\'data-id\');\r\n            //console.log(Id);\r\n            if (Id.trim().length > 0) {\r\n                //console.log(\'entro\');\r\n                var url = \'");
          // Products, users and shipping reuse the detail pattern and differ only in the target
          // action. Each receiving action therefore gets the Id under the #hdIdPharmacy field's
          // name.
          Write(Url.Action("OnProductsIndex", "Products"));
                WriteLiteral(@"';
                $(""#formProductPharmacy"").attr('action',url);
                $(""#formProductPharmacy"").find('#hdIdPharmacy').val(Id);
                $(""#formProductPharmacy"").submit();
            }
            else {
                return false;
            }
        });

        $('.dataTables-Pharmacy').on('click', '.btnUsuarios', function (e) {
");
                WriteLiteral("           e.preventDefault();  // prevent standard form submission\r\n\r\n");
                WriteLiteral("            var Id = $(this).attr(\'data-id\');\r\n            //console.log(Id);\r\n            if (Id.trim().length > 0) {\r\n                //console.log(\'entro\');\r\n                var url = \'");
          // Posts the pharmacy Id through the same shared form to the Clients action, so the
          // form's action attribute changes on each of these clicks.
          Write(Url.Action("OnClientsIndex", "Clients"));
                WriteLiteral(@"';
                $(""#formProductPharmacy"").attr('action',url);
                $(""#formProductPharmacy"").find('#hdIdPharmacy').val(Id);
                $(""#formProductPharmacy"").submit();
            }
            else {
                return false;
            }
        });

        $('.dataTables-Pharmacy').on('click', '.btnShipping', function (e) {
");
                WriteLiteral("           e.preventDefault();  // prevent standard form submission\r\n\r\n");
                WriteLiteral("            var Id = $(this).attr(\'data-id\');\r\n            //console.log(Id);\r\n            if (Id.trim().length > 0) {\r\n                //console.log(\'entro\');\r\n                var url = \'");
          // Posts the pharmacy Id through the same shared form to the Shipping action, with the
          // same empty-Id check as the other form-based buttons.
          Write(Url.Action("OnShippingIndex", "Shipping"));
                WriteLiteral(@"';
                $(""#formProductPharmacy"").attr('action',url);
                $(""#formProductPharmacy"").find('#hdIdPharmacy').val(Id);
                $(""#formProductPharmacy"").submit();

                
            }
            else {
                return false;
            }
        });

        $('.dataTables-Pharmacy').on('click', '.btnMap', function (e) {
            e.preventDefault();
            var Id = $(this).attr('data-id');
            $.get('");
              // The map is shown in the same modal as editing. After the content loads, the
              // #btnSave button in #modal-footer is hidden.
              Write(Url.Action("OnGetDataMap", "Pharmacy"));
                WriteLiteral(@"', { Id })
                .done(function (res) {
                    $('.modal-title').html('Ubicación Farmacia');
                    $('#modal-body').html(res);
                    resetForm('#form1');
                    $('#myModalEdit').modal('show');
                    $('#modal-footer').find('#btnSave').hide();
                })
                .fail(function () {
                    ShowNotificationError('Error al procesar la solicitud.');
                });
        });

        $('.dataTables-Pharmacy').on('click', '.btnDelete', function () {
            var id = $(this).attr('data-id');
            var name = $(this).attr('data-name');
            ShowModalNotificationYesNo(""Desea eliminar el registro?"", ""Procedera a eliminar la Farmacia: "" + id + "" - "" + name, ""Si"", ""No"", EliminarFarmacia, id);
        });

        function EliminarFarmacia(Id) {
                ShowLoading('Procesando...');
                $.post('");
                  // EliminarFarmacia runs only after the user confirms, receiving the id passed to
                  // ShowModalNotificationYesNo. HideLoading is called on both success and failure
                  // so the spinner never stays up. The table reloads only when responseIsValid
                  // accepts the response.
                  Write(Url.Action("EliminarFarmacia", "Pharmacy"));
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
         $('.dataTables-Pharmacy').on('click', '.btnKey', function () {
            var id = $(this).attr('data-id');
            var name = $(this).attr('data-name');
             NotificationYesNo(""Desea Cambiar Key?"", ""Procedera a generar nuevo Key para la Farmacia: "" + id + "" - "" + name, ""Si"", ""No"", GenerarKey, id);
        });

        function GenerarKey(Id) {
                ShowLoading('Procesando...');
                $.post('");
                  // Key regeneration follows the deletion steps: confirm, post the Id, and on a
                  // valid response reload the table so the Key column shows the new value.
                  Write(Url.Action("GenerarKey", "Pharmacy"));
                WriteLiteral(@"', { Id })
                    .done(function (res) {
                        HideLoading();
                        if (responseIsValid(res)) {
                            loadDataTable();
                            ShowNotificationSuccess('Key generado Exitosamente.');
                        }
                    })
                    .fail(function () {
                        HideLoading();
                        ShowNotificationError('Error al procesar la solicitud.');
                    });
        }
        function loadDataTable() {
            $.get('");
              // Fetches the list HTML from ObtenerFarmacias and replaces the contents of
              // #tbl-Pharmacies. If the fetch fails, the old table stays in place and an error is
              // shown.
              Write(Url.Action("ObtenerFarmacias", "Pharmacy"));
                WriteLiteral(@"')
            .done(function (res) {
                $('#tbl-Pharmacies').html(res);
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
        /// <summary>
        /// RazorInject properties are filled from dependency injection before ExecuteAsync runs.
        /// Url provides every endpoint address written into the script.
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
        public IHtmlHelper<List<Obvaria.Core.FrameWork.Models.Pharmacy>> Html { get; private set; }
    }
}
#pragma warning restore 1591
