using System.Collections.Generic;
using iTextSharp.text;
using iTextSharp.text.pdf;

namespace BrivaRen
{
    /// <summary>
    /// The shared page layout of the race lists in PDF: logo and title band, race information,
    /// column heads, shaded rows, page footer and signature row.
    /// </summary>
    public static partial class function
    {
        private const string PDF_Font = "C:\\Windows\\Fonts\\arial.ttf";

        /// <summary>
        /// What one list prints: its title, the race information (label → value), the columns
        /// (heads and relative widths), the row being added and the signature row.
        /// </summary>
        public class PDF_Params
        {
            public string Title { get; set; }
            public int RowCount { get; set; }
            /// <summary>Rows on each page.</summary>
            public int PageSize { get; set; } = 35;
            public int PageTotal { get { return (RowCount + PageSize - 1) / PageSize; } }
            public string[] Signature { get; set; }
            public float[] SignatureTable { get; set; }
            public Dictionary<string, object> RaceParams { get; set; }
            public string[] ListViewTitle { get; set; }
            public float[] ListViewTable { get; set; }
            public string[] ListViewData { get; set; }
            /// <summary>Height of a data row, so that PageSize rows fill the page below the header.</summary>
            public float RowHeight { get; set; }

            public PDF_Params(string title, int rowCount)
            {
                Title = title;
                RowCount = rowCount;
            }
        }

        /// <summary>
        /// Logo with the title band to its right, the race information in two columns and the
        /// column heads; sets the row height for the page.
        /// </summary>
        public static void DrawHeaderInfo(Document document, PdfWriter writer, PDF_Params pdf)
        {
            float left = 35;
            float top = 772;
            // A full path: the library turns a relative name into a file URL that only Windows reads.
            Image logo = Image.GetInstance(System.IO.Path.GetFullPath("logo-frontend.png"));
            logo.ScaleToFit(193, 58);
            logo.SetAbsolutePosition(left, top);
            document.Add(logo);

            BaseColor blue = new BaseColor(28, 91, 175);
            PdfPTable table = new PdfPTable(1);
            table.WidthPercentage = 100;
            PdfPCell cell = new PdfPCell(new Phrase(pdf.Title, FontFactory.GetFont("Helvetica-Bold", 20, BaseColor.White)));
            cell.Border = 0;
            cell.VerticalAlignment = PdfPCell.ALIGN_CENTER;
            cell.HorizontalAlignment = PdfPCell.ALIGN_RIGHT;
            cell.PaddingTop = 13;
            cell.PaddingRight = 5;
            cell.BackgroundColor = blue;
            cell.FixedHeight = logo.ScaledHeight;
            table.AddCell(cell);
            table.SetTotalWidth(new float[] { document.PageSize.Width - document.LeftMargin - document.RightMargin - logo.ScaledWidth });
            table.LockedWidth = true;
            float top1 = top + cell.FixedHeight;
            table.WriteSelectedRows(0, -1, left + logo.ScaledWidth, top1, writer.DirectContent);

            document.Add(new Paragraph("\n"));
            document.Add(new Paragraph("\n"));

            PdfPTable info = new PdfPTable(new float[] { 50f, 50f });
            info.WidthPercentage = 100;
            float heightB = 20;
            Font fontB = FontFactory.GetFont(PDF_Font, "Identity-H", BaseFont.EMBEDDED, 12, Font.BOLD, BaseColor.Black);
            foreach (KeyValuePair<string, object> item in pdf.RaceParams)
            {
                PDF_AddCell(info, fontB, item.Key + ": " + item.Value, heightB, 3, BaseColor.White);
            }
            // An odd count leaves the last row one cell short, which the table would not print.
            if (pdf.RaceParams.Count % 2 == 1)
            {
                PDF_AddCell(info, fontB, "", heightB, 3, BaseColor.White);
            }
            document.Add(info);

            PdfPTable head = new PdfPTable(pdf.ListViewTable);
            head.WidthPercentage = 100;
            float height = 18;
            Font fontHead = FontFactory.GetFont(PDF_Font, "Identity-H", BaseFont.EMBEDDED, 12, Font.BOLD, BaseColor.White);
            for (int i = 0; i < pdf.ListViewTitle.Length; i++)
            {
                PDF_AddCell(head, fontHead, pdf.ListViewTitle[i], height, i == pdf.ListViewTitle.Length - 1 ? 2 : 3, blue);
            }
            document.Add(head);

            pdf.RowHeight = (top1 - 20 - 24 - heightB * ((pdf.RaceParams.Count + 1) / 2) - height * 2 - 80) / pdf.PageSize;
        }

        /// <summary>
        /// Adds ListViewData as one row of the table; every second row (by rowIndex) is shaded.
        /// </summary>
        public static void DrawDataRow(Document document, PdfWriter writer, int rowIndex, PdfPTable table, PDF_Params pdf)
        {
            Font font = FontFactory.GetFont(PDF_Font, "Identity-H", BaseFont.EMBEDDED, 10, Font.NORMAL, BaseColor.Black);
            BaseColor background = rowIndex % 2 == 0 ? BaseColor.White : new BaseColor(224, 224, 224);
            for (int i = 0; i < pdf.ListViewData.Length; i++)
            {
                PDF_AddCell(table, font, pdf.ListViewData[i], pdf.RowHeight, i == pdf.ListViewData.Length - 1 ? 2 : 3, background);
            }
        }

        /// <summary>
        /// The text right-aligned on the bottom margin of the page.
        /// </summary>
        public static void DrawPageFooter(Document document, PdfWriter writer, string text)
        {
            PdfPTable tableFooter = new PdfPTable(1);
            tableFooter.WidthPercentage = 100;
            PdfPCell cell = new PdfPCell(new Phrase(text, FontFactory.GetFont("Helvetica", 10)));
            cell.Border = 0;
            cell.HorizontalAlignment = PdfPCell.ALIGN_RIGHT;
            tableFooter.AddCell(cell);
            tableFooter.SetTotalWidth(new float[] { document.PageSize.Width - document.LeftMargin - document.RightMargin });
            tableFooter.LockedWidth = true;
            tableFooter.WriteSelectedRows(0, -1, document.PageSize.Width - document.RightMargin - tableFooter.TotalWidth, document.Bottom + tableFooter.TotalHeight, writer.DirectContent);
        }

        /// <summary>
        /// The signature labels in one row, ruled off below.
        /// </summary>
        public static void DrawSignatureSection(Document document, PdfWriter writer, PDF_Params pdf)
        {
            PdfPTable table = new PdfPTable(pdf.SignatureTable);
            table.WidthPercentage = 100;
            Font font = FontFactory.GetFont(PDF_Font, "Identity-H", BaseFont.EMBEDDED, 12, Font.NORMAL, BaseColor.Black);
            foreach (string text in pdf.Signature)
            {
                PDF_AddCell(table, font, text, 18, 3, BaseColor.White);
            }
            document.Add(table);

            PdfPTable line = new PdfPTable(1);
            line.WidthPercentage = 100;
            PdfPCell cell = new PdfPCell(new Phrase("", FontFactory.GetFont("Helvetica-Bold")));
            cell.Border = 0;
            cell.BorderWidthBottom = 1;
            line.AddCell(cell);
            document.Add(line);
        }

        private static void PDF_AddCell(PdfPTable table, Font font, string text, float height, int horizontalAlignment, BaseColor backgroundColor)
        {
            PdfPCell cell = new PdfPCell(new Phrase(text, font))
            {
                HorizontalAlignment = horizontalAlignment,
                VerticalAlignment = PdfPCell.ALIGN_TOP,
                FixedHeight = height
            };
            cell.Border = 0;
            cell.BackgroundColor = backgroundColor;
            table.AddCell(cell);
        }
    }
}
