// Stand-in for Telerik's WinForms grid, which no registry serves: just the members this code calls, on real Windows Forms.
namespace Telerik.WinControls.UI;

using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;

public class RoutedEventArgs { public object RoutedEvent; }
public class RadPropertyChangedEventArgs { public object Property, NewValue; }
public class CurrentCellChangedEventArgs { public GridDataCellElement NewCell; }
public class GridViewCreateCellEventArgs { public GridViewColumn Column; public GridRowElement Row; public GridDataCellElement CellElement; }
public class GridViewColumn { public string FieldName; }

public class RadElement : Component
{
    public static readonly object ParentChangedEvent = new(), IsFocusedProperty = new();
    private bool created;
    public readonly List<RadElement> Children = new();
    public RadGridView ElementTree; // the grid, whose Control is itself
    public Padding Padding, Margin;
    public System.Drawing.ContentAlignment Alignment;
    public bool StretchVertically;
    public void EnsureChildElements() { if (!created) { created = true; CreateChildElements(); } }
    protected virtual void CreateChildElements() { }
    public virtual void OnTunnelEvent(RadElement sender, RoutedEventArgs args) { }
    protected virtual void OnPropertyChanged(RadPropertyChangedEventArgs e) { }
    public void Focus()
    {
        var old = ElementTree.FocusedElement;
        ElementTree.FocusedElement = this;
        if (old != this) old?.OnPropertyChanged(new() { Property = IsFocusedProperty, NewValue = false });
    }
}

// The text box element is the combo box element itself, and its item the combo box that it hosts.
public class RadComboBoxElement : RadElement
{
    public RadComboBoxElement TextBoxElement => this;
    public HostedComboBox TextBoxItem { get; } = new();
    public object DataSource { set => TextBoxItem.DataSource = value; }
    public string DisplayMember { set => TextBoxItem.DisplayMember = value; }
    public string ValueMember { set => TextBoxItem.ValueMember = value; }
}

public class HostedComboBox : ComboBox { public Control HostedControl => this; }

// A row is its own row info.
public class GridRowElement
{
    public object DataBoundItem;
    public bool IsCurrent;
    public GridRowElement RowInfo => this;
}

public class GridDataCellElement : RadElement
{
    /// <summary>
    /// The column argument is ignored here, while Telerik's cell element keeps it as its
    /// ColumnInfo.
    /// </summary>
    public GridDataCellElement(GridViewColumn column, GridRowElement row) => RowElement = row;
    public GridRowElement RowElement { get; }
    public GridRowElement RowInfo => RowElement;
    public RadGridView GridControl => ElementTree;
    public bool IsCurrent { get => GridControl.CurrentCell == this; set => GridControl.MakeCurrent(this); }
    internal void SetContent(object value) => SetContentCore(value);
    protected virtual void SetContentCore(object value) { }
}

public class RadGridView : TableLayoutPanel
{
    internal readonly List<GridDataCellElement> Cells = new();
    internal GridDataCellElement CurrentCell;
    internal RadElement FocusedElement;
    public RadGridView() { AutoSize = true; }
    public event EventHandler<GridViewCreateCellEventArgs> CreateCell;
    public event EventHandler<CurrentCellChangedEventArgs> CurrentCellChanged;
    public Control Control => this;

    // No editors, so no edit to end.
    public void EndEdit() { }

    public IEnumerable DataSource
    {
        set
        {
            // A null source throws here, and a second assignment appends rows, while Telerik's
            // grid takes null and replaces its rows on rebinding.
            foreach (var item in value)
            {
                var row = new GridRowElement { DataBoundItem = item };
                var properties = item.GetType().GetProperties();
                ColumnCount = properties.Length;
                foreach (var property in properties)
                {
                    var e = new GridViewCreateCellEventArgs { Column = new() { FieldName = property.Name }, Row = row };
                    CreateCell?.Invoke(this, e);
                    var cell = e.CellElement ?? new(e.Column, row);
                    Cells.Add(cell);
                    cell.ElementTree = this;
                    cell.OnTunnelEvent(cell, new() { RoutedEvent = RadElement.ParentChangedEvent });
                    var content = property.GetValue(item);
                    cell.SetContent(content);
                    Controls.Add((Control)cell.Children.OfType<RadComboBoxElement>().FirstOrDefault()?.TextBoxItem ?? new Label { Text = $"{content}", AutoSize = true });
                }
            }
        }
    }

    internal void MakeCurrent(GridDataCellElement cell)
    {
        CurrentCell = cell;
        Cells.ForEach(other => other.RowInfo.IsCurrent = other.RowInfo == cell.RowInfo);
        if (Focused) cell.Focus();
        CurrentCellChanged?.Invoke(this, new() { NewCell = cell });
    }

    protected override void Dispose(bool disposing)
    {
        Cells.ForEach(cell => cell.Dispose());
        base.Dispose(disposing);
    }
}
