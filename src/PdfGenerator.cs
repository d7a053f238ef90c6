/*
 * Writes a Letter-size PDF report of a radio link from a SiteDataItem and a list of VHT11ac rows.
 * GeneratePDF is the only public method: it opens the document and has drawHeader paint a band,
 * logo and timestamp straight onto the page canvas. It then adds the site table, a spacer and the
 * results table to the flowing layout. The cell helpers set only fonts, borders, alignment and
 * background, and share the static tealGreen colour for highlighted result rows. Drawing on the
 * direct content does not move the layout cursor, so the header adds spacer tables after painting.
 */
using iTextSharp.text;
using iTextSharp.text.pdf;
using System;
using System.Collections.Generic;
using System.IO;

namespace LinkBudgetToolApp
{
    class PdfGenerator
    {

        /// <summary>
        /// Background for result cells whose BackColor is anything other than exactly "white".
        /// </summary>
        private static iTextSharp.text.BaseColor tealGreen = new iTextSharp.text.BaseColor(75, 193, 186);
        /// <summary>
        /// FileMode.Create replaces a file that already exists at path. The content is added in this
        /// order: header, site table, blank spacer, then results.
        /// </summary>
        public static void GeneratePDF(SiteDataItem data, List<VHT11ac> list, String path)
        {
            FileStream fs = new FileStream(path, FileMode.Create);
            iTextSharp.text.Document document = new iTextSharp.text.Document(iTextSharp.text.PageSize.Letter);
            // GetInstance binds the writer to the stream so that everything added to the document
            // is written into that file.
            PdfWriter writer = PdfWriter.GetInstance(document, fs);
            // Open must come after GetInstance and before any Add or direct-content drawing, or
            // iText raises an exception.
            document.Open();
            // addPage is false because Open has already started the first page.
            drawHeader(document, writer, false, path);
            PdfPTable data_table = createTable(data);
            document.Add(data_table);
            document.Add(invTable());
            PdfPTable results = CreateResultsTable(list);
            document.Add(results);
            // Flush and then Close write the remaining content and finish the PDF structure; the
            // file is incomplete until Close runs.
            writer.Flush();
            document.Close();
        }

        private static void drawHeader(iTextSharp.text.Document document, PdfWriter writer, Boolean addPage, string url)
        {
            // Forwards to the full overload with a null duration.
            drawHeader(document, writer, addPage, url, null);
        }
        private static void drawHeader(Document document, PdfWriter writer, bool addPage, string url, String duration)
        {
            // Ievelk iespejamo headeru

            if (addPage) document.NewPage();

            PdfContentByte cb = writer.DirectContent;
            // Page coordinates start at the bottom-left and Letter is 612 by 792 points, so this
            // is a full-width band from y 750 to 770 near the top edge.
            cb.Rectangle(0, 750, 612, 20);

            // The fill colour must be set before Fill paints the pending rectangle path.
            cb.SetRgbColorFill(102, 51, 153);
            cb.Fill();

            // A full-width rule 36 points above the bottom edge.
            drawLine(writer, 0, 36, 612, 36);

            // The logo's lower-left corner is at y 770, directly on top of the band.
            addLogo(writer, document, url, 0, 770);

            // White fill makes the header text that follows show against the purple band.
            cb.SetRgbColorFill(255, 255, 255);

            Font font = new Font(Font.HELVETICA, 10, Font.BOLD);
            Phrase message = new Phrase("LinkBudgetApp", font);
            // Baseline 755 puts the text inside the 750 to 770 band.
            ColumnText.ShowTextAligned(cb, Element.ALIGN_LEFT, message, 40, 755, 0);

            message = new Phrase("Report", font);
            ColumnText.ShowTextAligned(cb, Element.ALIGN_CENTER, message, 300, 755, 0);

            // date
            string strDate;
            // Generation time on the local clock, in year-month-day and 24-hour form.
            DateTime dStart = DateTime.Now;
            strDate = dStart.ToString("yyyy-MM-dd HH:mm:ss");
            message = new Phrase(strDate, font);

            // Right-aligned so the text ends 20 points left of the document's right margin.
            ColumnText.ShowTextAligned(cb, Element.ALIGN_RIGHT, message, document.Right - 20, 755, 0);

            // Restores black fill for anything drawn on the direct content afterwards.
            cb.SetRgbColorFill(0, 0, 0);

            // Two spacer blocks push the flowing content down past the header band, which the
            // direct-content drawing does not reserve.
            drawSpace(document, writer);
            drawSpace(document, writer);
        }

        static private PdfPTable invTable()
        {
            // A borderless two-cell row of blank text that only adds vertical space.
            PdfPTable spaces = new PdfPTable(2);

            PdfPCell c11 = new PdfPCell(new Phrase("         "));
            PdfPCell c12 = new PdfPCell(new Phrase("         "));

            c11.Border = Rectangle.NO_BORDER;
            c12.Border = Rectangle.NO_BORDER;

            spaces.AddCell(c11);
            spaces.AddCell(c12);
            return spaces;
        }
        static private void drawSpace(Document document, PdfWriter writer)
        {
            // Each call adds one spacer row and a line break; a DocumentException from Add is
            // ignored so the header still completes.
            PdfPTable spaces = invTable();
            try
            {
                document.Add(spaces);
                document.Add(Chunk.Newline);
            }
            catch (DocumentException)
            {
            }
        }

        private static void drawLine(PdfWriter writer, int x1, int y1, int x2, int y2)
        {
            PdfContentByte cb = writer.DirectContent;
            // Same purple as the header band.
            cb.SetColorStroke(new iTextSharp.text.BaseColor(102, 51, 153));
            cb.FillStroke();
            // MoveTo and LineTo build the segment that ClosePathStroke then strokes.
            cb.MoveTo(x1, y1);
            cb.LineTo(x2, y2);
            cb.ClosePathStroke();
        }

        private static void addLogo(PdfWriter writer, Document document, string url, int x, int y)
        {
            try
            {
                PdfTemplate image_template = writer.DirectContent.CreateTemplate(50, 20);
                try
                {
                    // Loaded from the program's folder, where the build copies banner.png. Any
                    // failure is caught, so the report is still written without the logo.
                    iTextSharp.text.Image img1 = iTextSharp.text.Image.GetInstance(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "banner.png"));
                    img1.BackgroundColor = iTextSharp.text.BaseColor.White;
                    // ScaleToFit keeps the aspect ratio, so the image fits within 50 by 20 points.
                    img1.ScaleToFit(50, 20);
                    // With an absolute position, Add places the image at this lower-left corner
                    // rather than in the text flow.
                    img1.SetAbsolutePosition(x, y);
                    document.Add(img1);
                } catch (Exception)
                {

                }
            }
            catch (DocumentException)
            {
            }
        }
        private static PdfPTable createTable(SiteDataItem data)
        {
            // Six columns: label, blank spacer and value for site 1, then the same three for site
            // 2; CompleteRow closes each row.
            PdfPTable table = new PdfPTable(6);
            table.AddCell(addLabel(""));
            table.AddCell(addLabelB("Site 1"));
            table.AddCell(addValue(""));

            table.AddCell(addLabel(""));
            table.AddCell(addLabelB("Site 2"));
            table.AddCell(addValue(""));
            table.CompleteRow();

            table.AddCell(addLabel("Name"));
            table.AddCell(addValue(""));
            table.AddCell(addValue(data.SiteName1));
            table.AddCell(addLabel("Name"));
            table.AddCell(addValue(""));
            table.AddCell(addValue(data.SiteName2));
            table.CompleteRow();

            table.AddCell(addLabel("Model"));
            table.AddCell(addValue(""));
            table.AddCell(addValue(data.ModelName1));

            table.AddCell(addLabel("Model"));
            table.AddCell(addValue(""));
            table.AddCell(addValue(data.ModelName2));
            table.CompleteRow();

            table.AddCell(addLabel("Antenna Gain"));
            table.AddCell(addValue(""));
            // Units are appended as text; a null property prints as just " dB" because string
            // concatenation treats null as empty.
            table.AddCell(addValue(data.AntennaGain1 + " dB"));

            table.AddCell(addLabel("Antenna Gain"));
            table.AddCell(addValue(""));
            table.AddCell(addValue(data.AntennaGain2 + " dB"));
            table.CompleteRow();

            table.AddCell(addLabel("Cable Loss"));
            table.AddCell(addValue(""));
            table.AddCell(addValue(data.CableLoss1 + " dB"));

            table.AddCell(addLabel("Cable Loss"));
            table.AddCell(addValue(""));
            table.AddCell(addValue(data.CableLoss2 + " dB"));
            table.CompleteRow();

            table.AddCell(addLabel("GPS"));
            table.AddCell(addValue(""));
            table.AddCell(addValue(data.SiteGPS1));

            table.AddCell(addLabel("GPS"));
            table.AddCell(addValue(""));
            table.AddCell(addValue(data.SiteGPS2));
            table.CompleteRow();

            // Distance, frequency and bandwidth describe the whole link, so the site-2 half of
            // these rows is left blank.
            table.AddCell(addLabel("Distance"));
            table.AddCell(addValue(""));
            table.AddCell(addValue(data.distance + " KM"));
            table.AddCell(addLabel(""));
            table.AddCell(addValue(""));
            table.AddCell(addValue(""));
            table.CompleteRow();

            table.AddCell(addLabel("Frequency"));
            table.AddCell(addValue(""));
            table.AddCell(addValue(data.frequency + " Mhz"));
            table.AddCell(addLabel(""));
            table.AddCell(addValue(""));
            table.AddCell(addValue(""));
            table.CompleteRow();

            table.AddCell(addLabel("Bandwidth"));
            table.AddCell(addValue(""));
            table.AddCell(addValue(data.bandwidth));
            table.AddCell(addLabel(""));
            table.AddCell(addValue(""));
            table.AddCell(addValue(""));
            table.CompleteRow();

            // The last row pairs the fade margin with the calculated RSSI in the second half.
            table.AddCell(addLabel("Fade Margin"));
            table.AddCell(addValue(""));
            table.AddCell(addValue(data.fadeMargin + " dB"));
            table.AddCell(addLabel("Calculated RSSI"));
            table.AddCell(addValue(""));
            table.AddCell(addValue(data.calcRSSI + " dB"));
            table.CompleteRow();
            return table;
        }

        private static PdfPTable CreateResultsTable(List<VHT11ac> list)
        {
            // Seven columns, matching the seven header labels and the seven values written for
            // each row.
            PdfPTable table = new PdfPTable(7);

            

            table.AddCell(addLabelH("MCS"));
            table.AddCell(addLabelH("Data Rate(Mbps)"));
            table.AddCell(addLabelH("Rec Sense(dB)"));
            table.AddCell(addLabelH("Margin"));
            table.AddCell(addLabelH("Exp. RSSI(dB)"));
            table.AddCell(addLabelH("Fade Margin"));
            table.AddCell(addLabelH("Exp. Throughput(Mbps)"));
            table.CompleteRow();

            // One row per entry, in list order; an empty list yields a table with only the header.
            // Numbers go through double.ToString, so the decimal separator follows the current
            // culture.
            foreach (VHT11ac r in list)
            {
                // Every cell in a row takes that row's BackColor.
                table.AddCell(addValueB(r.ModName, r.BackColor));
                table.AddCell(addValueB(r.DataRate.ToString(), r.BackColor));
                table.AddCell(addValueB(r.MinRSSI.ToString(), r.BackColor));
                table.AddCell(addValueB(r.SMargin.ToString(), r.BackColor));
                table.AddCell(addValueB(r.ExpRSSI.ToString(), r.BackColor));
                table.AddCell(addValueB(r.FadeMargin.ToString(), r.BackColor));
                table.AddCell(addValueB(r.ExpThpt.ToString(), r.BackColor));
                table.CompleteRow();
            }
            return table;
        }
        private static PdfPCell addLabel(string label)
        {
            Font font = new Font(Font.HELVETICA, 7, Font.NORMAL);
            return new PdfPCell(new Phrase(label, font)) { Border = Rectangle.NO_BORDER };
        }
        private static PdfPCell addValue(string value)
        {
            Font font = new Font(Font.HELVETICA, 6, Font.NORMAL);

            return new PdfPCell(new Phrase(value, font)) { Border = Rectangle.NO_BORDER };
        }

        private static PdfPCell addLabelB(string label)
        {
            Font font = new Font(Font.HELVETICA, 8, Font.NORMAL);


            return new PdfPCell(new Phrase(label, font)) { Border = Rectangle.NO_BORDER };
        }
        private static PdfPCell addValueB(string value, string color)
        {
            Font font = new Font(Font.TIMES_ROMAN, 4, Font.NORMAL);

            PdfPCell cell = new PdfPCell(new Phrase(value, font));
            cell.HorizontalAlignment = Element.ALIGN_CENTER;
            cell.VerticalAlignment = Element.ALIGN_MIDDLE;
            // The test is an exact, case-sensitive match: "white" leaves the cell unfilled, while
            // "White", null or any other value gives tealGreen.
            if (!"white".Equals(color)) cell.BackgroundColor = tealGreen;
            
            return cell;
        }

        private static PdfPCell addLabelH(string label)
        {
            Font font = new Font(Font.TIMES_ROMAN, 6, Font.NORMAL);
            font.Color = iTextSharp.text.BaseColor.White;
            // Header cells have white text on mid grey and are centred.
            return new PdfPCell(new Phrase(label, font)) { BackgroundColor = new BaseColor(102, 102, 102), HorizontalAlignment = iTextSharp.text.Element.ALIGN_CENTER, VerticalAlignment = iTextSharp.text.Element.ALIGN_BASELINE };
        }
    }
}
