/*
 * Renders a printable pawn-and-collateral contract for a ViewModelContract in one pass. It first
 * derives a due date from the contract's creation date and day count. It then writes a fixed HTML
 * sheet, interleaving literal markup with encoded customer fields and formatted contract values,
 * in strict output order. It ends with a script that opens the browser's print dialog and
 * afterwards sends the page back to the contract list. The caller must supply a Model whose
 * contract and customer are both non-null, and the view engine must set the injected helpers
 * before ExecuteAsync runs. The assembly attribute links this class to its view path so the view
 * engine can locate it.
 */
[assembly: global::Microsoft.AspNetCore.Razor.Hosting.RazorCompiledItemAttribute(typeof(AspNetCore.Views_Contract_Print), @"mvc.1.0.view", @"/Views/Contract/Print.cshtml")]
namespace AspNetCore
{
    using Microsoft.AspNetCore.Mvc;
    using Microsoft.AspNetCore.Mvc.Rendering;
    #line hidden
    /// <summary>
    /// Each checksum attribute pairs a source path with a SHA1 hash of that file's content, so a
    /// later change to the view or its imports file can be detected.
    /// </summary>
    [global::Microsoft.AspNetCore.Razor.Hosting.RazorSourceChecksumAttribute(@"SHA1", @"d6e4314d5d2201c06fa43e5178ad3955f6b53e2d", @"/Views/Contract/Print.cshtml")]
    [global::Microsoft.AspNetCore.Razor.Hosting.RazorSourceChecksumAttribute(@"SHA1", @"f0e359b9e10e048d81cd5abddc51cb0ccfc9d8d6", @"/Views/_ViewImports.cshtml")]
    public class Views_Contract_Print : global::Microsoft.AspNetCore.Mvc.Razor.RazorPage<CamDo.Models.ViewModelContract>
    {
        #pragma warning disable 1998
        /// <summary>
        /// Output is written strictly in sequence, so the literal and value writes must keep this
        /// order to form valid HTML.
        /// </summary>
        public override async global::System.Threading.Tasks.Task ExecuteAsync()
        {
#nullable restore
#line 1 "/Views/Contract/Print.cshtml"
  
    // With no layout, the printed sheet holds only this contract, without the shared site chrome.
    Layout = null;
    // Model.contract must be non-null here; otherwise this read throws before any output is
    // written.
    var date = Model.contract.created_at;
    // AddDays returns a new value and leaves the original unchanged, so the result must be
    // assigned back. For example, a numberDay of 7 moves the date one week past created_at.
    date= date.AddDays(Model.contract.numberDay);

    // In this custom format the slash is replaced by the current culture's date separator, so the
    // day-month-year order is fixed but the separator character can vary.
    var formattedDate = date.ToString("dd/MM/yyyy");

#line default
#line hidden
#nullable disable
            // This literal opens the style block, and the next one continues it, so the CSS rules
            // apply to every element written below.
            WriteLiteral("\r\n<style>\r\n    ");
            // The @page size fixes the print sheet at 21 × 29.7 cm, so the floated 49% columns
            // keep the same layout on paper.
            WriteLiteral(@"@media print {
        @page {
            size: 21cm 29.7cm;
        }
    }

    .row{
        width:100%;
        clear:both;
        padding-top:10px;
    }

    table {
        border: solid #000 !important;
        border-width: 1px 0 0 1px !important;
        width:100%;
    }

    th, td {
        border: solid #000 !important;
        border-width: 0 1px 1px 0 !important;
    }
</style>
<div class=""row"">
    <div style=""width:49%; float:left"">
        <b>DỊCH VỤ CẦM ĐỒ RENBENO</b><br />
        12 ĐƯỜNG MẪU, P.1, Q.1, HCM<br />
        Điện Thoại: 0900000000
    </div>
    <div style=""width:49%; float:right; font-weight:bold; text-align:center"">
        CỘNG HÒA XÃ HỘI CHỦ NGHĨA VIỆT NAM<br />
        Độc lập - Tự do - Hạnh phúc
    </div>
</div>
<div class=""row"" style=""text-align:center"">
    <h3>HỢP ĐỒNG THẾ CHẤP - CẦM ĐỒ - THANH LÝ TÀI SẢN</h3>
    <span style=""font-style: italic"">
        Lưu ý : trước khi đến lấy đồ gọi thông báo cửa hàng trước 30 phút
    </span>
</div>
<d");
            // This write starts by completing a tag that the previous literal left open, so the
            // two writes must stay back to back to produce a valid div element.
            WriteLiteral("iv class=\"row\">\r\n    <div style=\"width:49%; float:left\">\r\n        <b>Khách hàng (Bên A)</b>: ");
#nullable restore
#line 58 "/Views/Contract/Print.cshtml"
    // Write HTML-encodes the value, so markup in customer text shows as plain characters instead
    // of being parsed.
    Write(Model.customer.fullName);

#line default
#line hidden
#nullable disable
            // Model.customer must be non-null, because each customer field read in this block
            // would otherwise throw partway through the sheet.
            WriteLiteral("<br />\r\n        <b>Địa chỉ: </b> ");
#nullable restore
#line 59 "/Views/Contract/Print.cshtml"
    // The address lands on its own line after the label, with the line break coming from the
    // preceding literal.
    Write(Model.customer.address);

#line default
#line hidden
#nullable disable
            // The phone label is written right after the address's closing break, so the phone
            // number and CMND share the next line.
            WriteLiteral("<br />\r\n        <b>Điện thoại: </b>");
#nullable restore
#line 60 "/Views/Contract/Print.cshtml"
    // The phone number and CMND appear on one line, separated by the dash in the following
    // literal.
    Write(Model.customer.phoneNumber);

#line default
#line hidden
#nullable disable
            // The closing tags for the customer column come in the next literal, after the CMND
            // value.
            WriteLiteral(" - <b>CMND: </b>");
#nullable restore
#line 60 "/Views/Contract/Print.cshtml"
    // The CMND value is written as stored, with no formatting or masking.
    Write(Model.customer.CMND);

#line default
#line hidden
#nullable disable
            // The second party's block is static text. The goods table that follows has exactly
            // one body row, numbered 1, so the item and the totals below describe a single item.
            WriteLiteral(@"
    </div>
    <div style=""width:49%; float:right"">
        <b>DỊCH VỤ CẦM ĐỒ RENBENO (Bên B)</b><br />
        <b>Địa chỉ:</b> 12 ĐƯỜNG MẪU, P.1, Q.1<br />
        <b>Điện thoại: </b>0900000000
    </div>
</div>
<div class=""row"">
    Hai bên đồng ý ký kết đơn hàng theo các điều kiện và điều khoản như sau:
</div>
<div class=""row"" style=""font-weight:bold"">
    Điều 1: Hàng hóa và giá cả
</div>
<div class=""row"">
    <table>
        <thead>
            <tr>
                <th style=""text-align:left"">STT</th>
                <th style=""text-align:left"">Hàng hóa</th>
                <th style=""text-align:center"">Đơn giá (VNĐ)</th>
                <th style=""text-align:center"">Số lượng</th>
                <th style=""text-align:right"">Thành tiền (VNĐ)</th>
            </tr>
        </thead>
        <tbody>
            <tr style=""border:1px solid black"">
                <td>1</td>
                <td>");
#nullable restore
#line 100 "/Views/Contract/Print.cshtml"
               // The device name fills the goods column of the only item row, and Write encodes it
               // like the customer fields.
               Write(Model.contract.deviceName);

#line default
#line hidden
#nullable disable
            // This closes the goods cell and opens the centered unit-price cell that the next
            // DisplayFor fills.
            WriteLiteral("</td>\r\n                <td style=\"text-align:center\">");
#nullable restore
#line 101 "/Views/Contract/Print.cshtml"
                                         // The same money value fills unit price, line total and
                                         // grand total. That holds only because the quantity is
                                         // printed as a fixed 01.
                                         Write(Html.DisplayFor(x=>Model.contract.money));

#line default
#line hidden
#nullable disable
            // The quantity 01 is literal markup and not read from the model. The right-aligned
            // cell opened here then takes the line total.
            WriteLiteral("</td>\r\n                <td style=\"text-align:center\">01</td>\r\n                <td style=\"text-align:right\">");
#nullable restore
#line 103 "/Views/Contract/Print.cshtml"
                                          // The line total equals the unit price, since the
                                          // quantity is always 01.
                                          Write(Html.DisplayFor(x=>Model.contract.money));

#line default
#line hidden
#nullable disable
            // The label cell spans four columns, so the total that follows sits under the fifth,
            // line-total column.
            WriteLiteral(@"</td>
            </tr>
            <tr>
                <td colspan=""4"" style=""text-align:right; font-weight:bold"">Tổng tiền hàng:</td>
                <td colspan=""1"" style=""text-align:right; font-weight:bold"">");
#nullable restore
#line 106 "/Views/Contract/Print.cshtml"
                                                                       // The grand total repeats money because the table
                                                                       // always has exactly one item row.
                                                                       Write(Html.DisplayFor(x=>Model.contract.money));

#line default
#line hidden
#nullable disable
            // This appends the currency unit after the total, closes the table, and opens the
            // interest-rate row.
            WriteLiteral(" VNĐ</td>\r\n            </tr>\r\n        </tbody>\r\n    </table>\r\n</div>\r\n<div class=\"row\">\r\n    <b>Lãi xuất:</b> ");
#nullable restore
#line 110 "/Views/Contract/Print.cshtml"
               // The rate is shown as a percent per month, with the month defined as 30 days in
               // the label.
               Write(Html.DisplayFor(X=>Model.contract.percent));

#line default
#line hidden
#nullable disable
            // The maturity periods in these terms, 07 and 30 days, are fixed text and are not
            // taken from numberDay.
            WriteLiteral(@" %/tháng (30 ngày)
</div>
<div class=""row"" style=""font-weight:bold"">
    Điều 2: Điều khoản cam kết:
</div>
<div class=""row"">
    <p>
        <ul>
            <li>
                Bên A cam kết tài sản Thế chấp - Cầm đồ - Thanh lý là hàng chính chủ .
            </li>
            <li>
                Bên A cam kết tài sản trên không tranh chấp, trộm cắp, gian lận, lừa đảo Bên B.
            </li>
            <li>
                Bên A cam kết chịu hoàn toàn trách nhiệm trước pháp luật nếu có sai phạm hợp đồng này.
            </li>
        </ul>
    </p>
    <p>
        Mục 1: thời gian đáo hạn trong vòng (07 ngày) đối với điện thoại, máy tính, laptop, thiết bị điện tử.
    </p>
    <p>
        Mục 2: thời gian đáo trong vòng (30 ngày) đối với xe máy, ô tô, giấy tờ tài sản nhà.
    </p>
</div>
<div class=""row"" style=");
            // The previous literal stopped inside a style attribute, and this one supplies its
            // quoted value, so their order cannot change.
            WriteLiteral(@"""font-weight:bold"">
        Điều 3: Hình Thức Thanh Toán: Tiền Mặt tại cửa hàng cầm đồ RENBENO ( địa chỉ: 12 Đường Mẫu, P.1, Q.1).
</div>
<div class=""row"" style=""font-weight:bold"">
    Điều 4:  Điều khoản thanh lý:
</div>
<div class=""row"">
        <ul>
            <li>Hợp đồng này thay cho giấy Bán xe, giấy thanh lý tài sản thế chấp.</li>
            <li>Cầm đồ nếu Bên A không thực hiện cam kết cho Bên B.</li>
            <li>Bên A đồng ý thanh lý bằng giá thế chấp.</li>
            <li>Cầm đồ cho Bên B; Bên B có quyền tự thanh lý tài sản thế chấp.</li>
            <li>Cầm đồ  khi chấm dứt hợp đồng này mà Bên A vẫn chưa đóng lãi/ chuộc lại tài sản.</li>
        </ul>
</div>
<div class=""row"" style=""font-weight:bold"">
    Điều 5: Điều khoản chung:
</div>
<div class=""row"">
    <ul>
        <li>Hai bên cam kết thực hiện đầy đủ các điều khoản đã nêu trên. Nếu bên nào không thực hiện đúng cam kết thì có thể kiện ra tòa án nơi gần nhất và bên thua phải chịu hết toàn bộ án phí và các phí khác.</li>
        <li>HĐ này chia thành 02 bản, mỗi bên giữ 01 bản có giá trị như nhau.</li>
    </ul>
</div>
<div class=""row"" style=""padding-top: 10px; text-align:cent");
            // This completes the center keyword split across the previous write, then lays out the
            // two signature headings as floated 49% columns.
            WriteLiteral(@"er"">
    <div style=""width:49%; font-weight:bold; float:left"">
        ĐẠI DIỆN BÊN A
    </div>
    <div style=""width:49%; float:right; font-weight:bold"">
        ĐẠI DIỆN BÊN B
    </div>
</div>
<script>
    window.print();
    setTimeout(function () {
        window.location.href = '");
#nullable restore
#line 163 "/Views/Contract/Print.cshtml"
                           // The Index action URL goes into a JavaScript string literal. The
                           // redirect starts 1000 ms after window.print() returns, so the print
                           // dialog opens before the page leaves.
                           Write(Url.Action("Index", "Contract"));

#line default
#line hidden
#nullable disable
            // This closes the JavaScript string opened before the URL, passes the 1000 ms delay,
            // and ends the script. It is the page's final output.
            WriteLiteral("\';\r\n    }, 1000);\r\n\r\n</script>");
        }
        #pragma warning restore 1998
        /// <summary>
        /// The view engine sets these injected helpers before ExecuteAsync runs. Url and Html are
        /// read during rendering.
        /// </summary>
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public global::Microsoft.AspNetCore.Mvc.ViewFeatures.IModelExpressionProvider ModelExpressionProvider { get; private set; }
        /// <summary>
        /// Url resolves the Index action of the Contract controller through the app's routing when
        /// the redirect script is written.
        /// </summary>
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public global::Microsoft.AspNetCore.Mvc.IUrlHelper Url { get; private set; }
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public global::Microsoft.AspNetCore.Mvc.IViewComponentHelper Component { get; private set; }
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public global::Microsoft.AspNetCore.Mvc.Rendering.IJsonHelper Json { get; private set; }
        /// <summary>
        /// Html is typed to ViewModelContract, so the DisplayFor lambdas above are checked against
        /// the model at build time and render each value through its display template.
        /// </summary>
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public global::Microsoft.AspNetCore.Mvc.Rendering.IHtmlHelper<CamDo.Models.ViewModelContract> Html { get; private set; }
    }
}
#pragma warning restore 1591
