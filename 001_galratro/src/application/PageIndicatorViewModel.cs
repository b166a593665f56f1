/*
 * Draws a centered row of page dots, showing the current page as a wide bar and the others as
 * short ones, separated by fixed gaps. Shape keys are laid out left to right, and their widths are
 * summed to center the row. Each shape is also centered vertically.
 */
using System.Linq;
using System.Collections.Generic;

namespace galratro.application {
	public class PageIndicatorViewModel {
	   public int PageCount { get; set; }
	   public int CurrIndex { get; set; }
	   private bool AssistMode;
		public void draw(ICanvas canvas) {
		   canvas.drawing(() => {
			   drawIndicator(canvas);
		   });
		}
       protected void drawIndicator(ICanvas canvas) {
		   IDictionary<string, Size> sizeType = new Dictionary<string, Size> {
			   { "DOT", new Size { width = 6, height = 3 } },
			   { "CURR_DOT", new Size { width = 18, height = 3 } },
			   { "PADDING", new Size { width = 4, height = 4 } },
		   };

		   IList<string> shapeSortedKey = new List<string>();
		   // Example: 3 pages with CurrIndex 1 give DOT, PADDING, CURR_DOT, PADDING, DOT, which is
		   // 6+4+18+4+6 = 38 wide and starts 19 left of the center. A CurrIndex outside the range
		   // draws only plain dots.
		   for (var i = 0; i < PageCount; i++) {
			   shapeSortedKey.Add(i == CurrIndex ? "CURR_DOT": "DOT");
			   if(i != PageCount - 1)
				shapeSortedKey.Add("PADDING");
		   }
		   var allShapeTotalWidth = shapeSortedKey.Select(key => sizeType[key].width).Sum();
		   var startPoint = new Point {
			   x = canvas.width * 0.5f - allShapeTotalWidth/2,
			   y = canvas.height * 0.5f
		   };

		   foreach  (var type in shapeSortedKey) {
			   var shapePoint = new Point {
				   x = startPoint.x,
				   y = startPoint.y - sizeType[type].height / 2f,
			   };
			   // Padding only advances x; it is drawn only as an outline in AssistMode.
			   if (type != "PADDING") {
			       switch (type) {
                       case "CURR_DOT":
                           canvas.setFill("#26bdb3", 1f);
                           break;
                       case "DOT":
                           canvas.setFill("#49cfc6", 0.5f);
                           break;
                       default:
			               break;
			           }
				   canvas.fillRect(
				   shapePoint,
				   new Point { x = shapePoint.x + sizeType[type].width, y = shapePoint.y + sizeType[type].height }, sizeType[type].height / 2f);
			   }
			   drawBorder(canvas, shapePoint, sizeType[type]);
			   startPoint.x += sizeType[type].width;
		   }
	   }
	   
	   protected void drawBorder(ICanvas canvas, Point point, Size size) {

		   // Outlines each shape, gaps included, only when AssistMode is on.
		   if (!AssistMode)
				return;
		   canvas.setStroke("#000000", 0.5f, null, "Butt");
		   canvas.drawRect(point, new Point { x = point.x + size.width, y = point.y + size.height });
	   }
	}
}
