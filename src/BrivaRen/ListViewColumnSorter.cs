using System.Collections;
using System.Windows.Forms;

namespace BrivaRen
{
    /// <summary>
    /// Compares two ListView rows by the text of the column in SortColumn, in the direction in
    /// Order; SortOrder.None keeps the rows as they are.
    /// </summary>
    public class ListViewColumnSorter : IComparer
    {
        private readonly CaseInsensitiveComparer ObjectCompare = new CaseInsensitiveComparer();

        public int SortColumn { get; set; } = 0;

        public SortOrder Order { get; set; } = SortOrder.None;

        public int Compare(object x, object y)
        {
            ListViewItem itemX = (ListViewItem)x;
            ListViewItem itemY = (ListViewItem)y;
            string textX = SortColumn < itemX.SubItems.Count ? itemX.SubItems[SortColumn].Text : "";
            string textY = SortColumn < itemY.SubItems.Count ? itemY.SubItems[SortColumn].Text : "";
            int compareResult = ObjectCompare.Compare(textX, textY);
            if (Order == SortOrder.Ascending)
            {
                return compareResult;
            }
            else if (Order == SortOrder.Descending)
            {
                return -compareResult;
            }
            return 0;
        }
    }
}
