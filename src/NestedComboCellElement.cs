/*
 * Shows a combo box inside a grid cell, filled from a binding source the provider builds from the
 * row's bound item and the cell value, and keeps keyboard focus in step with the grid's current
 * cell. When the grid makes this cell current, the handler sets a flag and posts focus to the
 * combo's text box, and the text box's focus handler sees the flag and does not make the row
 * current again. Focusing the combo of a row that isn't current ends any edit and makes that row
 * and cell current. When the cell loses focus, focus goes back to the hosting control.
 */
namespace GridAndRepeater
{
    using System;
    using System.Windows.Forms;
    using Telerik.WinControls;
    using Telerik.WinControls.UI;

    public class NestedComboCellElement : GridDataCellElement
    {
        private readonly INestedGridElementDataSourceProvider dataSourceProvider;

        private RadComboBoxElement combo;
        /// <summary>
        /// Set just before focus is posted to the combo from the current-cell handler, so the
        /// GotFocus handler knows the cell is already current; each GotFocus clears it.
        /// </summary>
        private bool currentCellChanging = false;

        public NestedComboCellElement(
            INestedGridElementDataSourceProvider dataSourceProvider,
            GridViewColumn column,
            GridRowElement row)
            : base(column, row)
        {
            this.dataSourceProvider = dataSourceProvider;
            this.Padding = new Padding(2);
        }

        protected override void SetContentCore(object value)
        {
            this.EnsureChildElements();

            this.combo.DataSource = this.dataSourceProvider.GetBindingSource(this.RowInfo.DataBoundItem, value);
            this.combo.DisplayMember = "OrderID";
            this.combo.ValueMember = "OrderID";
        }

        protected override void CreateChildElements()
        {
            base.CreateChildElements();

            this.combo = new RadComboBoxElement();
            this.combo.Alignment = System.Drawing.ContentAlignment.MiddleCenter;
            this.combo.StretchVertically = false;
            this.combo.Margin = new Padding(5);

            this.combo.TextBoxElement.TextBoxItem.GotFocus += (object sender, EventArgs e) =>
            {
                // Only a focus that doesn't come from the current-cell handler, and only on a row
                // that isn't current yet, moves the grid's current row and cell here.
                if (!this.currentCellChanging && !this.RowElement.RowInfo.IsCurrent)
                {
                    this.GridControl.EndEdit();
                    this.RowElement.RowInfo.IsCurrent = true;
                    this.IsCurrent = true;
                }

                this.currentCellChanging = false;
            };
            this.Children.Add(this.combo);
        }

        public override void OnTunnelEvent(RadElement sender, RoutedEventArgs args)
        {
            if (args.RoutedEvent != ParentChangedEvent)
            {
                return;
            }

            if (this.GridControl == null)
            {
                return;
            }

            // Removing before adding keeps a single subscription when the parent changes more than
            // once.
            this.GridControl.CurrentCellChanged -= this.GridControl_CurrentCellChanged;
            this.GridControl.CurrentCellChanged += this.GridControl_CurrentCellChanged;
        }

        private void GridControl_CurrentCellChanged(object sender, CurrentCellChangedEventArgs e)
        {
            if (e.NewCell == null)
            {
                return;
            }

            if (this == e.NewCell)
            {
                this.currentCellChanging = true;
                // Posting with BeginInvoke runs the focus call after the current event handling
                // has finished.
                this.GridControl.BeginInvoke(new MethodInvoker(() => this.combo.TextBoxElement.TextBoxItem.HostedControl.Focus()));
            }
            else if (!(e.NewCell is NestedComboCellElement || this.GridControl.Focused))
            {
                e.NewCell.Focus();
            }
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);

            if (this.GridControl != null)
            {
                // Unsubscribes so the grid doesn't keep calling into this element after it is
                // disposed.
                this.GridControl.CurrentCellChanged -= this.GridControl_CurrentCellChanged;
            }
        }

        protected override void OnPropertyChanged(RadPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);

            // Then only acts when this element loses focus; gaining focus and other property changes
            // return early.
            if (e.Property != IsFocusedProperty || (bool)e.NewValue)
            {
                return;
            }

            this.ElementTree.Control.Focus();
        }
    }
}
