// Stand-in for the DevExpress ASPxGridViewExporter: writes the rows of the grid named by GridViewID
// (all pages, groups expanded) to the response as an XLSX (NPOI), PDF (PDFsharp) or CSV download.
// Not the vendor's code.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Printing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Web;
using System.Web.UI;
using NPOI.SS.UserModel;
using NPOI.XSSF.UserModel;
using PdfSharp.Drawing;
using PdfSharp.Fonts;
using PdfSharp.Pdf;

namespace DevExpress.Web
{
    [ToolboxData("<{0}:ASPxGridViewExporter runat=\"server\"></{0}:ASPxGridViewExporter>")]
    public class ASPxGridViewExporter : Control
    {
        public ASPxGridViewExporter()
        {
            GridViewID = string.Empty;
            FileName = string.Empty;
            LeftMargin = RightMargin = TopMargin = BottomMargin = 50;
            MaxColumnWidth = 300;
            PaperKind = PaperKind.A4;
        }

        [DefaultValue("")]
        public string GridViewID { get; set; }

        // Without extension; "ASPxGridView" when empty.
        [DefaultValue("")]
        public string FileName { get; set; }

        [DefaultValue(false)]
        public bool Landscape { get; set; }

        // Page margins of the PDF, in hundredths of an inch.
        public int LeftMargin { get; set; }

        public int RightMargin { get; set; }

        public int TopMargin { get; set; }

        public int BottomMargin { get; set; }

        // Widest column, in pixels.
        [DefaultValue(300)]
        public int MaxColumnWidth { get; set; }

        public PaperKind PaperKind { get; set; }

        [DefaultValue(GridViewExportedRowType.All)]
        public GridViewExportedRowType ExportedRowType { get; set; }

        /// <summary>
        /// This stub offers only parameterless XLSX, PDF and CSV writers, each sent as an
        /// attachment download. DevExpress's ASPxGridViewExporter also has XLS, RTF and DOCX
        /// writers, plus overloads that take a file name or whether to save as a file.
        /// </summary>
        public void WriteXlsxToResponse()
        {
            WriteToResponse(BuildXlsx(), "xlsx", "application/vnd.openxmlformats-officedocument.spreadsheetml.sheet");
        }

        public void WritePdfToResponse()
        {
            WriteToResponse(BuildPdf(), "pdf", "application/pdf");
        }

        public void WriteCsvToResponse()
        {
            WriteToResponse(BuildCsv(), "csv", "text/csv");
        }

        // ---- what is exported ----

        private ASPxGridView Grid
        {
            get
            {
                Control control = NamingContainer != null ? NamingContainer.FindControl(GridViewID) : null;
                if (control == null && Page != null) control = Page.FindControl(GridViewID);
                ASPxGridView grid = control as ASPxGridView;
                if (grid == null)
                    throw new HttpException("ASPxGridViewExporter '" + ID + "': no ASPxGridView with ID '" + GridViewID + "'.");
                return grid;
            }
        }

        private class Sheet
        {
            public string Title;
            public List<GridViewDataColumn> Columns;
            public List<GridRow> Rows;
        }

        private Sheet Collect()
        {
            ASPxGridView grid = Grid;
            List<GridRow> rows = grid.GetExportRows(ExportedRowType == GridViewExportedRowType.Selected);
            return new Sheet
            {
                Title = grid.SettingsText.Title,
                Columns = grid.DisplayColumns.OfType<GridViewDataColumn>().ToList(),
                Rows = rows
            };
        }

        private static string GroupText(GridRow row)
        {
            return row.GroupColumn.HeaderText + ": " + ASPxGridView.FormatValue(row.GroupValue) + " (Count=" + row.GroupRowCount + ")";
        }

        // ---- XLSX ----

        private byte[] BuildXlsx()
        {
            Sheet sheet = Collect();
            using (XSSFWorkbook workbook = new XSSFWorkbook())
            {
                ISheet ws = workbook.CreateSheet("Sheet1");
                IFont bold = workbook.CreateFont();
                bold.IsBold = true;
                ICellStyle headerStyle = workbook.CreateCellStyle();
                headerStyle.SetFont(bold);
                int r = 0;
                int[] widths = new int[Math.Max(1, sheet.Columns.Count)];
                if (!string.IsNullOrEmpty(sheet.Title))
                {
                    ICell titleCell = ws.CreateRow(r++).CreateCell(0);
                    titleCell.SetCellValue(sheet.Title);
                    titleCell.CellStyle = headerStyle;
                }
                IRow header = ws.CreateRow(r++);
                for (int c = 0; c < sheet.Columns.Count; c++)
                {
                    ICell cell = header.CreateCell(c);
                    cell.SetCellValue(sheet.Columns[c].HeaderText);
                    cell.CellStyle = headerStyle;
                    widths[c] = sheet.Columns[c].HeaderText.Length;
                }
                foreach (GridRow row in sheet.Rows)
                {
                    IRow xrow = ws.CreateRow(r++);
                    if (row.RowType == GridViewRowType.Group)
                    {
                        ICell cell = xrow.CreateCell(0);
                        cell.SetCellValue(new string(' ', 2 * row.GroupLevel) + GroupText(row));
                        cell.CellStyle = headerStyle;
                        continue;
                    }
                    for (int c = 0; c < sheet.Columns.Count; c++)
                    {
                        object value = row.GetValue(sheet.Columns[c].FieldName);
                        ICell cell = xrow.CreateCell(c);
                        if (value is sbyte || value is byte || value is short || value is ushort || value is int || value is uint
                            || value is long || value is ulong || value is float || value is double || value is decimal)
                            cell.SetCellValue(Convert.ToDouble(value, CultureInfo.InvariantCulture));
                        else
                            cell.SetCellValue(ASPxGridView.FormatValue(value));
                        widths[c] = Math.Max(widths[c], ASPxGridView.FormatValue(value).Length);
                    }
                }
                int maxChars = Math.Max(4, MaxColumnWidth / 7);
                for (int c = 0; c < sheet.Columns.Count; c++)
                    ws.SetColumnWidth(c, Math.Min(widths[c] + 2, maxChars) * 256);
                using (MemoryStream stream = new MemoryStream())
                {
                    workbook.Write(stream, true);
                    return stream.ToArray();
                }
            }
        }

        // ---- CSV: the data rows with every visible data column, grouped ones included ----

        private byte[] BuildCsv()
        {
            ASPxGridView grid = Grid;
            List<GridRow> rows = grid.GetExportRows(ExportedRowType == GridViewExportedRowType.Selected);
            List<GridViewDataColumn> columns = grid.GroupColumnsForExport.Concat(grid.DisplayColumns.OfType<GridViewDataColumn>()).ToList();
            StringBuilder csv = new StringBuilder();
            csv.AppendLine(string.Join(",", columns.Select(c => CsvField(c.HeaderText))));
            foreach (GridRow row in rows.Where(r => r.RowType == GridViewRowType.Data))
                csv.AppendLine(string.Join(",", columns.Select(c => CsvField(ASPxGridView.FormatValue(row.GetValue(c.FieldName))))));
            return new UTF8Encoding(true).GetPreamble().Concat(Encoding.UTF8.GetBytes(csv.ToString())).ToArray();
        }

        private static string CsvField(string text)
        {
            if (text.IndexOfAny(new[] { ',', '"', '\r', '\n' }) < 0) return text;
            return "\"" + text.Replace("\"", "\"\"") + "\"";
        }

        // ---- PDF ----

        private static readonly object FontLock = new object();

        private static void EnsureFontResolver()
        {
            lock (FontLock)
            {
                if (GlobalFontSettings.FontResolver == null)
                    GlobalFontSettings.FontResolver = new FileFontResolver();
            }
        }

        private static XSize PaperSize(PaperKind kind)
        {
            switch (kind)
            {
                case PaperKind.A3: return new XSize(842, 1191);
                case PaperKind.A5: return new XSize(420, 595);
                case PaperKind.Letter: return new XSize(612, 792);
                case PaperKind.Legal: return new XSize(612, 1008);
                default: return new XSize(595, 842);
            }
        }

        private byte[] BuildPdf()
        {
            EnsureFontResolver();
            Sheet sheet = Collect();
            XSize size = PaperSize(PaperKind);
            if (Landscape) size = new XSize(size.Height, size.Width);
            double left = LeftMargin * 0.72, right = RightMargin * 0.72, top = Math.Max(TopMargin * 0.72, 20), bottom = Math.Max(BottomMargin * 0.72, 20);
            double usable = size.Width - left - right;
            XFont font = new XFont(FileFontResolver.Family, 8);
            XFont boldFont = new XFont(FileFontResolver.Family, 8, XFontStyleEx.Bold);
            XFont titleFont = new XFont(FileFontResolver.Family, 12, XFontStyleEx.Bold);
            const double lineHeight = 14;

            // Column widths from the longest text, each at most MaxColumnWidth, scaled down to the page.
            int n = sheet.Columns.Count;
            double[] widths = new double[n];
            double maxWidth = MaxColumnWidth * 0.75;
            using (PdfDocument measureDoc = new PdfDocument())
            {
                PdfPage measurePage = measureDoc.AddPage();
                using (XGraphics measure = XGraphics.FromPdfPage(measurePage))
                {
                    for (int c = 0; c < n; c++)
                    {
                        double w = measure.MeasureString(sheet.Columns[c].HeaderText, boldFont).Width;
                        foreach (GridRow row in sheet.Rows.Where(r => r.RowType == GridViewRowType.Data).Take(500))
                            w = Math.Max(w, measure.MeasureString(ASPxGridView.FormatValue(row.GetValue(sheet.Columns[c].FieldName)), font).Width);
                        widths[c] = Math.Min(w + 6, maxWidth);
                    }
                }
            }
            double total = widths.Sum();
            if (total > usable && total > 0)
                for (int c = 0; c < n; c++) widths[c] = widths[c] * usable / total;

            PdfDocument document = new PdfDocument();
            document.Info.Title = string.IsNullOrEmpty(sheet.Title) ? ExportName : sheet.Title;
            XGraphics g = null;
            double y = 0;
            Action newPage = () =>
            {
                if (g != null) g.Dispose();
                PdfPage page = document.AddPage();
                page.Width = XUnit.FromPoint(size.Width);
                page.Height = XUnit.FromPoint(size.Height);
                g = XGraphics.FromPdfPage(page);
                y = top;
            };
            Action drawHeader = () =>
            {
                double x = left;
                for (int c = 0; c < n; c++)
                {
                    g.DrawRectangle(XPens.Gray, XBrushes.LightGray, x, y, widths[c], lineHeight);
                    g.DrawString(Fit(g, sheet.Columns[c].HeaderText, boldFont, widths[c] - 4), boldFont, XBrushes.Black, x + 2, y + lineHeight - 4);
                    x += widths[c];
                }
                y += lineHeight;
            };
            newPage();
            if (!string.IsNullOrEmpty(sheet.Title))
            {
                g.DrawString(sheet.Title, titleFont, XBrushes.Black, left, y + 12);
                y += 22;
            }
            drawHeader();
            foreach (GridRow row in sheet.Rows)
            {
                if (y + lineHeight > size.Height - bottom)
                {
                    newPage();
                    drawHeader();
                }
                if (row.RowType == GridViewRowType.Group)
                {
                    g.DrawRectangle(XPens.Gray, left, y, widths.Sum(), lineHeight);
                    g.DrawString(Fit(g, GroupText(row), boldFont, widths.Sum() - 4 - 10 * row.GroupLevel), boldFont, XBrushes.Black, left + 2 + 10 * row.GroupLevel, y + lineHeight - 4);
                }
                else
                {
                    double x = left;
                    for (int c = 0; c < n; c++)
                    {
                        g.DrawRectangle(XPens.Gray, x, y, widths[c], lineHeight);
                        string text = ASPxGridView.FormatValue(row.GetValue(sheet.Columns[c].FieldName));
                        g.DrawString(Fit(g, text, font, widths[c] - 4), font, XBrushes.Black, x + 2, y + lineHeight - 4);
                        x += widths[c];
                    }
                }
                y += lineHeight;
            }
            g.Dispose();
            using (MemoryStream stream = new MemoryStream())
            {
                document.Save(stream, false);
                return stream.ToArray();
            }
        }

        private static string Fit(XGraphics g, string text, XFont font, double width)
        {
            if (g.MeasureString(text, font).Width <= width) return text;
            while (text.Length > 0 && g.MeasureString(text + "...", font).Width > width)
                text = text.Substring(0, text.Length - 1);
            return text + "...";
        }

        // ---- response ----

        private string ExportName
        {
            get { return string.IsNullOrEmpty(FileName) ? "ASPxGridView" : FileName; }
        }

        private void WriteToResponse(byte[] content, string extension, string contentType)
        {
            HttpResponse response = Page != null ? Page.Response : HttpContext.Current.Response;
            string name = ExportName + "." + extension;
            string asciiName = new string(name.Select(ch => ch < 32 || ch > 126 || ch == '"' || ch == '\\' ? '_' : ch).ToArray());
            response.Clear();
            response.ClearHeaders();
            response.Buffer = true;
            response.ContentType = contentType;
            response.AddHeader("Content-Disposition", "attachment; filename=\"" + asciiName + "\"; filename*=UTF-8''" + Uri.EscapeDataString(name));
            response.AddHeader("Content-Length", content.Length.ToString(CultureInfo.InvariantCulture));
            response.BinaryWrite(content);
            response.Flush();
            response.End();
        }
    }

    // PDFsharp needs its fonts as files on Linux: DejaVu Sans (Debian package fonts-dejavu-core), else Arial on Windows.
    internal class FileFontResolver : IFontResolver
    {
        public const string Family = "DejaVu Sans";

        private static readonly string[] Folders =
        {
            "/usr/share/fonts/truetype/dejavu/",
            "/usr/share/fonts/dejavu/",
            Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Windows), "Fonts")
        };

        public FontResolverInfo ResolveTypeface(string familyName, bool isBold, bool isItalic)
        {
            return new FontResolverInfo(isBold ? "DejaVuSans-Bold" : "DejaVuSans");
        }

        public byte[] GetFont(string faceName)
        {
            string[] files = faceName == "DejaVuSans-Bold" ? new[] { "DejaVuSans-Bold.ttf", "arialbd.ttf" } : new[] { "DejaVuSans.ttf", "arial.ttf" };
            foreach (string folder in Folders)
                foreach (string file in files)
                {
                    string path = Path.Combine(folder, file);
                    if (File.Exists(path)) return File.ReadAllBytes(path);
                }
            throw new FileNotFoundException("PDF export needs the DejaVu Sans fonts (Debian package fonts-dejavu-core).");
        }
    }
}
