/*
 * Contract for an object that can be dragged from, dropped onto, or inserted into at an index.
 * Insert and drop are asynchronous, and each has matching checks on an object or a format string.
 */
using System.Threading.Tasks;

namespace Custom_Controls.DragNDrop
{
	public interface IDraggable
	{
		Task OnInsert(int index, object obj);
		bool CanInsertFormat(int index, string format);
		bool CanInsert(int index, object obj);

		bool CanDropFormat(string arg);

		bool AllowDrop { get; set; }
		bool AllowDrag { get; set; }
		bool AllowInsert { get; set; }

		bool CanDrop(object obj);
		Task OnDrop(object obj);

		bool CanDrag();
		object OnDrag();
	}
}
