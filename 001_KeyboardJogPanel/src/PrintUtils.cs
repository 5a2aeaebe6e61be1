/*
 * Prints the window's button grid as one page. After the user confirms the print dialog, it
 * renders ButtonGrid into a 96-dpi bitmap, wraps that in an Image sized to the printable area and
 * sends it to the printer. It reaches the grid through MainWindow.mainWindow, which the window's
 * constructor sets.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace KeyboardJogPanel {
    public class PrintUtils {
        public PrintUtils() {

            

        }

        public void RunPrintDialog() {
            PrintDialog dialog = new PrintDialog();

            // ShowDialog returns false when the dialog is cancelled or closed, and then nothing
            // prints.
            if (dialog.ShowDialog() == true) { 
                Image image = new Image {
                    Source = ConvertToBitmapSource(MainWindow.mainWindow.ButtonGrid),
                };
                // A new element has no size until it is laid out, so it is fitted to the page.
                Size pageSize = new Size(dialog.PrintableAreaWidth, dialog.PrintableAreaHeight);
                image.Measure(pageSize);
                image.Arrange(new Rect(pageSize));

                dialog.PrintVisual(image, "Keyboard Jogging Legend");
            }
        }

        public static BitmapSource ConvertToBitmapSource(UIElement element) {
            var target = new RenderTargetBitmap((int)element.RenderSize.Width, (int)element.RenderSize.Height, 96, 96, System.Windows.Media.PixelFormats.Pbgra32);
            // Painting through a VisualBrush onto a rectangle at (0,0) captures the element at the
            // bitmap's origin, wherever it sits in the window. The size is truncated to whole
            // pixels.
            var brush = new VisualBrush(element);
            var visual = new DrawingVisual();
            var drawingContext = visual.RenderOpen();

            drawingContext.DrawRectangle(brush, null, new System.Windows.Rect(new System.Windows.Point(0, 0), new System.Windows.Point(element.RenderSize.Width, element.RenderSize.Height)));
            // The drawing is only committed when the context is closed, so this must come before
            // Render.
            drawingContext.Close();
            target.Render(visual);

            return target;
        }
    }
}
