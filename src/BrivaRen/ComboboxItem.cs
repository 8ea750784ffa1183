/*
 * Pairs a stored value with the display text that a combo box shows through ToString.
 */
namespace BrivaRen
{
    class ComboboxItem
    {
        public ComboboxItem(string value, string text)
        {
            Value = value;
            Text = text;
        }
        public string Value { get; set; }
        public string Text { get; set; }
        public override string ToString()
        {
            return Text;
        }
    }
}
