/*
 * Shows a grid of two customers whose CustomerID cells become NestedComboCellElement instances
 * that are given this form, and supplies each customer its own pair of order numbers.
 */
namespace GridAndRepeater
{
    using System;
    using System.Windows.Forms;
    using Telerik.WinControls.UI;

    public class ExampleForm : Form, INestedGridElementDataSourceProvider
    {
        public ExampleForm()
        {
            // This handler is attached before DataSource is set because the grid raises CreateCell
            // while it binds the rows.
            this.Grid.CreateCell += (object sender, GridViewCreateCellEventArgs e) =>
            {
                if (e.Column.FieldName == "CustomerID")
                {
                    e.CellElement = new NestedComboCellElement(this, e.Column, e.Row);
                }
            };
            this.Grid.DataSource = new[] { new { Name = "Ann", CustomerID = 1 }, new { Name = "Bob", CustomerID = 2 } };
            this.Controls.Add(this.Grid);
        }

        public RadGridView Grid { get; } = new RadGridView();

        public BindingSource GetBindingSource(object dataBoundItem, object value)
        {
            // Value must be a boxed int; for customer 2 it gives orders 201 and 202.
            return new BindingSource { DataSource = new[] { new { OrderID = ((int)value * 100) + 1 }, new { OrderID = ((int)value * 100) + 2 } } };
        }

        [STAThread]
        public static void Main()
        {
            Application.Run(new ExampleForm());
        }
    }
}
