/*
 * Pairs an integer Id with a display Name, and ToString returns Name so list controls show it.
 */
namespace DALDARA.ChipTools
{
    public class ComboBoxItem
    {
        public int Id { get; set; }

        public string Name { get; set; }

        public ComboBoxItem(int id, string name)
        {
            Id = id;
            Name = name;
        }

        public override string ToString()
        {
            return Name;
        }
    }
}
