/*
 * Checks the example form end to end: each test shows a new form and pumps messages so its
 * controls can take focus, then closes the form.
 */
namespace GridAndRepeater
{
    using System.Linq;
    using System.Reflection;
    using System.Windows.Forms;
    using Telerik.WinControls.UI;
    using Xunit;

    public class NestedComboCellElementTests : System.IDisposable
    {
        private readonly ExampleForm form = new ExampleForm();

        public NestedComboCellElementTests()
        {
            this.form.Show();
            Application.DoEvents();
        }

        public void Dispose()
        {
            this.form.Close();
        }

        [Fact]
        public void EachRowListsItsOwnOrdersUntilClosed()
        {
            var lists = this.form.Grid.Controls.OfType<ComboBox>().Select(c => c.Items.Cast<object>().Select(c.GetItemText));
            // The controls go name label, then combo, for each row, so the combos hold 101, 102
            // and 201, 202.
            Assert.Equal(new[] { new[] { "101", "102" }, new[] { "201", "202" } }, lists);
            this.form.Close();
            // Reads the event's backing field, which must hold no handler once the form is closed.
            Assert.Null(typeof(RadGridView).GetField("CurrentCellChanged", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(this.form.Grid));
        }

        [Fact]
        public void FocusingAComboMakesItsRowAndCellCurrent()
        {
            // Control 3 is Bob's combo, and Cells[3] is its cell.
            this.form.Grid.Controls[3].Focus();
            Application.DoEvents();
            Assert.Same(this.form.Grid.Cells[3], this.form.Grid.CurrentCell);
        }

        [Fact]
        public void KeyboardFocusFollowsTheCurrentCell()
        {
            var grid = this.form.Grid;
            // The grid needs focus first, because MakeCurrent passes focus to the cell only while
            // the grid has it.
            grid.Focus();
            grid.Cells[1].IsCurrent = true;
            Application.DoEvents();
            Assert.True(grid.Controls[1].Focused);
            // Cell 2 is Bob's name label, so focus is expected back on the grid.
            grid.Cells[2].IsCurrent = true;
            Application.DoEvents();
            Assert.True(grid.Focused);
        }
    }
}
