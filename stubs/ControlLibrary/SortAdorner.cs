// メーカーの ControlLibrary の代替 (replacement for the maker's ControlLibrary, written from ResizeWindow's calls)
using System.ComponentModel;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Media;

namespace ControlLibrary
{
	/// <summary>
	/// ソート中のカラムヘッダーに▲▼を表示する
	/// </summary>
	public class SortAdorner : Adorner
	{
		public ListSortDirection Direction { get; }

		public SortAdorner(UIElement element, ListSortDirection direction) : base(element)
		{
			Direction = direction;
			IsHitTestVisible = false;
		}

		protected override void OnRender(DrawingContext drawingContext)
		{
			var x = AdornedElement.RenderSize.Width / 2;
			var up = Direction == ListSortDirection.Ascending;
			var tip = new Point(x, up ? 0 : 5);
			var figure = new PathFigure(new Point(x - 4, up ? 5 : 0), new[] { new LineSegment(new Point(x + 4, up ? 5 : 0), false), new LineSegment(tip, false) }, true);
			drawingContext.DrawGeometry(Brushes.Gray, null, new PathGeometry(new[] { figure }));
		}
	}
}
