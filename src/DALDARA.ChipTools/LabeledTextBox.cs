/*
 * Pairs a WinForms label with its text box so that both are shown, filled or hidden together.
 */
using System.Windows.Forms;
using System;

namespace DALDARA.ChipTools
{
    public class LabeledTextBox
    {
        public LabeledTextBox(Label label, TextBox textBox)
        {
            Label = label;
            TextBox = textBox;
        }

        public Label Label { get; }
        public TextBox TextBox { get; }

        public void SetValueAndShow(string value)
        {
            Show();
            TextBox.Text = value;
        }

        public void Show()
        {
            Label.Show();
            Label.BringToFront();
            TextBox.Show();
            // The text box is brought to the front after the label, so it ends up on top if the
            // two overlap.
            TextBox.BringToFront();
        }

        public void Hide()
        {
            Label.Hide();
            TextBox.Hide();
            // Because hiding clears the text, a later plain Show displays an empty box.
            TextBox.Text = String.Empty;
        }
    }
}
