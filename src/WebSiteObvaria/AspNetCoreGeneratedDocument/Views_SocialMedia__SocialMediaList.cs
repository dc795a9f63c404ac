/*
 * Renders a list of SocialMediaPharmacy records as an HTML table with an edit and delete menu on
 * each row, then emits a script that turns the table into a DataTable and wires up those buttons.
 * ExecuteAsync writes the markup from top to bottom. Each record's IdRed and NameRed are stored in
 * data-id and data-name attributes, which the click handlers later read back. Edit fetches a form
 * from the OnGetById action into a modal, and delete asks for confirmation and posts to
 * OnDeleteRed. A successful delete reloads the list from OnGetAllByPharmacy into #tbl-redes, and
 * all action URLs come from the injected Url helper at render time.
 */
#pragma checksum "D:\SelmeLio\Obvaria\SourceCode\Obvaria2020-Core\WebSiteObvaria-Core\WebSiteObvaria\Views\SocialMedia\_SocialMediaList.cshtml" "{ff1816ec-aa5e-4d10-87f7-6f4963833460}" "ddf1701b9852a058d77c91ffb5ed4e4ab28b668edd1ce8bf2fe9cffdb3f7c582"
namespace AspNetCoreGeneratedDocument
{
    #line hidden
    using System.Collections.Generic;
    using Microsoft.AspNetCore.Mvc;
    using Microsoft.AspNetCore.Mvc.Rendering;
    using Microsoft.AspNetCore.Mvc.ViewFeatures;
    #nullable restore
    #line 1 "D:\SelmeLio\Obvaria\SourceCode\Obvaria2020-Core\WebSiteObvaria-Core\WebSiteObvaria\Views\_ViewImports.cshtml"
    using WebSiteObvaria;

    #line default
    #line hidden
    #nullable disable
    #nullable restore
    #line 2 "D:\SelmeLio\Obvaria\SourceCode\Obvaria2020-Core\WebSiteObvaria-Core\WebSiteObvaria\Views\_ViewImports.cshtml"

    #line default
    #line hidden
    #nullable disable
    #nullable restore
    #line 3 "D:\SelmeLio\Obvaria\SourceCode\Obvaria2020-Core\WebSiteObvaria-Core\WebSiteObvaria\Views\_ViewImports.cshtml"

    #line default
    #line hidden
    #nullable disable
    #nullable restore
    #line 4 "D:\SelmeLio\Obvaria\SourceCode\Obvaria2020-Core\WebSiteObvaria-Core\WebSiteObvaria\Views\_ViewImports.cshtml"

    #line default
    #line hidden
    #nullable disable
    #nullable restore
    #line 5 "D:\SelmeLio\Obvaria\SourceCode\Obvaria2020-Core\WebSiteObvaria-Core\WebSiteObvaria\Views\_ViewImports.cshtml"

    #line default
    #line hidden
    #nullable disable
    #nullable restore
    #line 6 "D:\SelmeLio\Obvaria\SourceCode\Obvaria2020-Core\WebSiteObvaria-Core\WebSiteObvaria\Views\_ViewImports.cshtml"
    using Obvaria.Core.FrameWork.Models;

    #line default
    #line hidden
    /// <summary>
    /// The two SHA-256 hashes identify the list template and the imports file it draws on, so the
    /// Razor hosting layer can tell whether either source has changed since this class was built.
    /// </summary>
    [global::Microsoft.AspNetCore.Razor.Hosting.RazorSourceChecksumAttribute(@"Sha256", @"ddf1701b9852a058d77c91ffb5ed4e4ab28b668edd1ce8bf2fe9cffdb3f7c582", @"/Views/SocialMedia/_SocialMediaList.cshtml")]
    [global::Microsoft.AspNetCore.Razor.Hosting.RazorSourceChecksumAttribute(@"Sha256", @"9cfd9d6a2f587c5fe964bdf54b0cc3c633ec8a6e47b88eb7537208dec9ec656e", @"/Views/_ViewImports.cshtml")]
    internal sealed class Views_SocialMedia__SocialMediaList : global::Microsoft.AspNetCore.Mvc.Razor.RazorPage<List<SocialMediaPharmacy>>
    {
        #pragma warning disable 1998
        /// <summary>
        /// Runs synchronously despite the async signature; nothing is awaited, which is why warning
        /// 1998 is suppressed around it. Model is read with no null check, so the caller must
        /// always pass a list, possibly an empty one.
        /// </summary>
        public override async global::System.Threading.Tasks.Task ExecuteAsync()
        {
            // The header has five columns: the first, unlabeled, holds the colored name badge and
            // the last, also unlabeled, holds the action menu. The columnDefs targets 0 to 4 in
            // the script refer to these columns in this order.
            WriteLiteral("\r\n<table class=\"table table-hover dataTables-Redes\">\r\n    <thead>\r\n        <tr>\r\n            <th width=\"20\"></th>\r\n            <th width=\"100\">Cuenta</th>\r\n            <th width=\"400\">Link</th>\r\n            <th width=\"500\">Mensaje</th>\r\n            <th></th>\r\n        </tr>\r\n    </thead>\r\n    <tbody>\r\n\r\n");
#nullable restore
#line 18 "D:\SelmeLio\Obvaria\SourceCode\Obvaria2020-Core\WebSiteObvaria-Core\WebSiteObvaria\Views\SocialMedia\_SocialMediaList.cshtml"
         // An empty list skips the loop, and the else branch writes nothing, leaving tbody empty;
         // DataTables then shows its zeroRecords text.
         if (Model.Count > 0)
        {
            // Declared once outside the loop and reassigned on every pass, so each row always gets
            // its own badge class.
            string labelClass;

            foreach (SocialMediaPharmacy objItem in Model)
            {
                // The comparison is exact and case-sensitive: only that uppercase value gets the
                // primary style, and any other name, including a lower-case spelling or null,
                // falls to the danger style.
                if (objItem.NameRed == "WHATSAPP")
                {
                    labelClass = "label label-primary";
                } else
                {
                    labelClass = "label label-danger";
                }

#line default
#line hidden
#nullable disable
            // Everything from here to the closing tr is emitted once per element of Model, in list
            // order.
            WriteLiteral("                <tr>\r\n                    <td class=\"client-status\"><span");
            // Opens the span's class attribute; the next value call supplies labelClass and
            // EndWriteAttribute closes it. Because labelClass is always a non-null string here,
            // the attribute is always written, for example class=" label label-danger" for any
            // name that does not match.
            BeginWriteAttribute("class", " class=\"", 730, "\"", 746, 1);
#nullable restore
#line 34 "D:\SelmeLio\Obvaria\SourceCode\Obvaria2020-Core\WebSiteObvaria-Core\WebSiteObvaria\Views\SocialMedia\_SocialMediaList.cshtml"
WriteAttributeValue(" ", 738, labelClass, 739, 7, false);

#line default
#line hidden
#nullable disable
            EndWriteAttribute();
            WriteLiteral("> ");
#nullable restore
#line 34 "D:\SelmeLio\Obvaria\SourceCode\Obvaria2020-Core\WebSiteObvaria-Core\WebSiteObvaria\Views\SocialMedia\_SocialMediaList.cshtml"
                                        // Write HTML-encodes the value, so a name containing
                                        // quotes or angle brackets is shown as text and cannot
                                        // break the span markup.
                                        Write(objItem.NameRed);

#line default
#line hidden
#nullable disable
            WriteLiteral("</span></td>\r\n                    <td>");
#nullable restore
#line 35 "D:\SelmeLio\Obvaria\SourceCode\Obvaria2020-Core\WebSiteObvaria-Core\WebSiteObvaria\Views\SocialMedia\_SocialMediaList.cshtml"
                   // Reference, Link and Message fill the Cuenta, Link and Mensaje columns in that
                   // order. Each is HTML-encoded, and Link is shown as plain text, not wrapped in
                   // an anchor.
                   Write(objItem.Reference);

#line default
#line hidden
#nullable disable
            WriteLiteral("</td>\r\n                    <td>");
#nullable restore
#line 36 "D:\SelmeLio\Obvaria\SourceCode\Obvaria2020-Core\WebSiteObvaria-Core\WebSiteObvaria\Views\SocialMedia\_SocialMediaList.cshtml"
                   Write(objItem.Link);

#line default
#line hidden
#nullable disable
            WriteLiteral("</td>\r\n                    <td>");
#nullable restore
#line 37 "D:\SelmeLio\Obvaria\SourceCode\Obvaria2020-Core\WebSiteObvaria-Core\WebSiteObvaria\Views\SocialMedia\_SocialMediaList.cshtml"
                   Write(objItem.Message);

#line default
#line hidden
#nullable disable
            // The edit button's data-id is filled from IdRed just below, and the script's
            // .btnEditRed handler reads it with attr('data-id'). The class name and the attribute
            // name must therefore stay in step with that handler.
            WriteLiteral(@"</td>
                    <td class=""project-actions"">
                        <div class=""dropdown"">
                            <button class=""btn btn-link btn-xs dropdown-toggle table-options-btn"" type=""button"" data-toggle=""dropdown"">
                                <i class=""fa fa-ellipsis-h""></i>
                            </button>
                            <ul class=""dropdown-menu left-menu"">
                                <li>
                                    <div class=""btn-group-flex"">
                                        <button data-toggle=""tooltip"" data-placement=""top"" title=""Modificar"" class=""btn btn-lg btn-link btnEditRed "" data-id=""");
#nullable restore
#line 45 "D:\SelmeLio\Obvaria\SourceCode\Obvaria2020-Core\WebSiteObvaria-Core\WebSiteObvaria\Views\SocialMedia\_SocialMediaList.cshtml"
                                                                                                                                                                           Write(objItem.IdRed);

#line default
#line hidden
#nullable disable
            WriteLiteral("\" data-name=\"");
#nullable restore
#line 45 "D:\SelmeLio\Obvaria\SourceCode\Obvaria2020-Core\WebSiteObvaria-Core\WebSiteObvaria\Views\SocialMedia\_SocialMediaList.cshtml"
                                                                                                                                                                                                         // NameRed goes into data-name inside a double-quoted
                                                                                                                                                                                                         // attribute; the HTML encoding done by Write keeps a
                                                                                                                                                                                                         // quote in the name from ending the attribute early.
                                                                                                                                                                                                         Write(objItem.NameRed);

#line default
#line hidden
#nullable disable
            // The delete button carries the same IdRed and NameRed pair, and the .btnDeleteRed
            // handler shows both in its confirmation text. For IdRed 7 and name X the text reads
            // "Procedera a eliminar la Red: 7 - X".
            WriteLiteral("\"><i class=\"fa fa-edit text-success\"></i></button>\r\n                                        <button data-toggle=\"tooltip\" data-placement=\"top\" title=\"Eliminar\" class=\"btn btn-lg btn-link btnDeleteRed\" data-id=\"");
#nullable restore
#line 46 "D:\SelmeLio\Obvaria\SourceCode\Obvaria2020-Core\WebSiteObvaria-Core\WebSiteObvaria\Views\SocialMedia\_SocialMediaList.cshtml"
                                                                                                                                                                                       Write(objItem.IdRed);

#line default
#line hidden
#nullable disable
            WriteLiteral("\" data-name=\"");
#nullable restore
#line 46 "D:\SelmeLio\Obvaria\SourceCode\Obvaria2020-Core\WebSiteObvaria-Core\WebSiteObvaria\Views\SocialMedia\_SocialMediaList.cshtml"
                                                                                                                                                                                                              Write(objItem.NameRed);

#line default
#line hidden
#nullable disable
            WriteLiteral(@"""><i class=""fa fa-trash text-danger""></i></button>
                                    </div>
                                </li>
                            </ul>
                        </div>
                    </td>
                </tr>
");
#nullable restore
#line 53 "D:\SelmeLio\Obvaria\SourceCode\Obvaria2020-Core\WebSiteObvaria-Core\WebSiteObvaria\Views\SocialMedia\_SocialMediaList.cshtml"
            }
        }
        else
        {

#line default
#line hidden
#nullable disable
#nullable restore
#line 59 "D:\SelmeLio\Obvaria\SourceCode\Obvaria2020-Core\WebSiteObvaria-Core\WebSiteObvaria\Views\SocialMedia\_SocialMediaList.cshtml"
        }

#line default
#line hidden
#nullable disable
            // With paging, searching, ordering and info all switched off, every row is shown at
            // once, in the order of the model list. stateSave keeps the table's settings across
            // page loads in the browser.
            WriteLiteral(@"    </tbody>
</table>

<script type=""text/javascript"">
    $(document).ready(function () {

        $('.dataTables-Redes').DataTable({
            pageLength: 10,
            stateSave: true,
            ""ordering"": false,
            ""info"": false,
            ""paging"": false,
            ""searching"": false,
            ""language"": {
                ""lengthMenu"": ""Mostar _MENU_ redes"",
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
            ""aaSorting"": [[0, ""desc""]],
            ""columnDefs"": [
                { ""type"": ""html"", ""targets"": 0 },
");
            // Columns 0, 2 and 3 are left-aligned; column 4, the action menu, is declared as html
            // and not orderable.
            WriteLiteral(@"                { ""className"": ""text-left"", ""targets"": [0, 2, 3] },
                { ""type"": ""html"", ""orderable"": false, ""targets"": 4 }
            ]
        });

        
        $('body').on('click', '.btnEditRed', function (e) {
            e.preventDefault();
            var Id = $(this).attr('data-id');
            $.get('");
#nullable restore
#line 97 "D:\SelmeLio\Obvaria\SourceCode\Obvaria2020-Core\WebSiteObvaria-Core\WebSiteObvaria\Views\SocialMedia\_SocialMediaList.cshtml"
             // Url.Action resolves the OnGetById action of the SocialMedia controller to a path at
             // render time. The result is written HTML-encoded into a single-quoted JavaScript
             // string.
             Write(Url.Action("OnGetById", "SocialMedia"));

#line default
#line hidden
#nullable disable
            // The object shorthand { Id } sends the value as a parameter named Id, so the action's
            // parameter must bind to that name. The steps are ordered: the returned form must be
            // inserted into #modal-body before it can be reset or searched, and Reference is
            // copied after resetForm so that call cannot overwrite it. When NameRed equals the one
            // value compared, Reference goes to #txtCuenta; otherwise it goes to #txtCellPhone.
            WriteLiteral(@"', { Id })
                .done(function (res) {
                    $('.modal-title').html('Modificar Red Social');
                    $('#modal-body').html(res);
                    resetForm('#form1');
                    var red = $('#form1').find('#NameRed').val();
                    if (red == 'INSTAGRAM') {
                        $('#form1').find('#txtCuenta').val($('#Reference').val());
                    } else {
                        $('#form1').find('#txtCellPhone').val($('#Reference').val());
                    }
                    $('#myModalEdit').modal('show');
                })
                .fail(function () {
                    ShowNotificationError('Error al procesar la solicitud.');
                });
            });

        $('body').on('click', '.btnDeleteRed', function (e) {
            e.preventDefault();
            var Id = $(this).attr('data-id');
            var name = $(this).attr('data-name');
            ShowModalNotificationYesNo(""Desea elim");
            // OnDeleteSocialMedia and Id are passed as the last two arguments of
            // ShowModalNotificationYesNo. The click itself sends no request; only
            // OnDeleteSocialMedia does.
            WriteLiteral("inar el registro?\", \"Procedera a eliminar la Red: \" + Id + \" - \" + name, \"Si\", \"No\", OnDeleteSocialMedia, Id);\r\n        });\r\n\r\n        function OnDeleteSocialMedia(Id) {\r\n            ShowLoading(\'Procesando...\');\r\n                \r\n            $.post(\'");
#nullable restore
#line 117 "D:\SelmeLio\Obvaria\SourceCode\Obvaria2020-Core\WebSiteObvaria-Core\WebSiteObvaria\Views\SocialMedia\_SocialMediaList.cshtml"
             // Posts Id as a form field to the OnDeleteRed action.
             Write(Url.Action("OnDeleteRed", "SocialMedia"));

#line default
#line hidden
#nullable disable
            // HideLoading runs on both success and failure, so the indicator opened by ShowLoading
            // is closed either way. The list is reloaded and success is shown only when
            // responseIsValid accepts the response.
            WriteLiteral(@"', { Id })
                .done(function (res) {
                    HideLoading();
                    if (responseIsValid(res)) {
                        loadDataTableSocialMedia();
                        ShowNotificationSuccess('Registro eliminado con exito.');
                    }
            })
            .fail(function () {
                HideLoading();
                ShowNotificationError('Error al procesar la solicitud.');
            });
        }

        function loadDataTableSocialMedia() {
                var IdPharmacy = $('body').find('#hdPharmacyId').val();
                $.get('");
#nullable restore
#line 135 "D:\SelmeLio\Obvaria\SourceCode\Obvaria2020-Core\WebSiteObvaria-Core\WebSiteObvaria\Views\SocialMedia\_SocialMediaList.cshtml"
                 // The reload sends the value of the #hdPharmacyId element as IdPharmacy, so that
                 // element must exist on the enclosing page. The response replaces the whole
                 // contents of #tbl-redes.
                 Write(Url.Action("OnGetAllByPharmacy", "SocialMedia"));

#line default
#line hidden
#nullable disable
            WriteLiteral(@"', { IdPharmacy })
                    .done(function (res) {
                        $('#tbl-redes').html(res);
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
        /// The Razor activator sets these injected properties before ExecuteAsync runs. Only Url is
        /// used here, for the three action URLs in the script.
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
        public IHtmlHelper<List<SocialMediaPharmacy>> Html { get; private set; }
    }
}
#pragma warning restore 1591
