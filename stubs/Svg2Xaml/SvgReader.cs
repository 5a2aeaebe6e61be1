// Stand-in for the Svg2Xaml library, which no package registry serves. It reads only the SVG's
// path elements (d, fill, stroke, stroke-width) into a drawing and ignores every other element.
using System.Globalization;
using System.IO;
using System.Windows.Media;
using System.Xml;

namespace Svg2Xaml {
    public static class SvgReader {
        public static DrawingImage Load(Stream stream) {
            XmlDocument doc = new XmlDocument();
            doc.Load(stream);

            DrawingGroup group = new DrawingGroup();

            foreach (XmlElement path in doc.SelectNodes("//*[local-name()='path']")) {
                // SVG fills a path black unless it says otherwise, and draws no stroke.
                Brush fill = ReadBrush(path, "fill", "black");
                Brush stroke = ReadBrush(path, "stroke", "none");
                string width = path.GetAttribute("stroke-width");
                Pen pen = stroke == null ? null : new Pen(stroke, width == "" ? 1 : double.Parse(width, CultureInfo.InvariantCulture));

                group.Children.Add(new GeometryDrawing(fill, pen, Geometry.Parse(path.GetAttribute("d"))));
            }

            return new DrawingImage(group);
        }

        private static Brush ReadBrush(XmlElement element, string attribute, string fallback) {
            string value = element.HasAttribute(attribute) ? element.GetAttribute(attribute) : fallback;

            return value == "none" ? null : (Brush)new BrushConverter().ConvertFromInvariantString(value);
        }
    }
}
