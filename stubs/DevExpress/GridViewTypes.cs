// Stand-in for the DevExpress ASPxGridView settings, enums and event types that the pages use
// (SettingsPager, SettingsBehavior, SettingsText, Styles, GridViewRowType, GridViewExportedRowType,
// the HtmlRowCreated / HtmlDataCellPrepared / CustomCallback event arguments); not the vendor's code.
using System;
using System.ComponentModel;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace DevExpress.Web
{
    /// <summary>
    /// This stub's GridViewRowType has only Header, Group and Data. DevExpress's enum has further
    /// row types, such as Footer, Filter, Detail and Preview.
    /// </summary>
    public enum GridViewRowType { Header, Group, Data }

    public enum GridViewExportedRowType { All, Selected }

    public enum GridViewPagerMode { ShowPager, ShowAllRecords }

    // Settings objects keep their values in the grid's view state.
    public abstract class GridViewSettingsBase
    {
        internal readonly ASPxGridView Owner;

        internal GridViewSettingsBase(ASPxGridView owner)
        {
            Owner = owner;
        }

        internal T Get<T>(string key, T fallback)
        {
            object value = Owner.State[key];
            return value == null ? fallback : (T)value;
        }

        internal void Set(string key, object value)
        {
            Owner.State[key] = value;
            Owner.LayoutChanged();
        }

        public override string ToString()
        {
            return string.Empty;
        }
    }

    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class GridViewPagerSettings : GridViewSettingsBase
    {
        internal GridViewPagerSettings(ASPxGridView owner) : base(owner) { }

        [NotifyParentProperty(true), DefaultValue(10)]
        public int PageSize
        {
            get { return Get("PageSize", 10); }
            set { Set("PageSize", value); }
        }

        [NotifyParentProperty(true), DefaultValue(GridViewPagerMode.ShowPager)]
        public GridViewPagerMode Mode
        {
            get { return Get("PagerMode", GridViewPagerMode.ShowPager); }
            set { Set("PagerMode", value); }
        }
    }

    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class GridViewBehaviorSettings : GridViewSettingsBase
    {
        internal GridViewBehaviorSettings(ASPxGridView owner) : base(owner) { }

        // Setting it (either way) makes every group row expanded (true) or collapsed (false).
        [NotifyParentProperty(true), DefaultValue(false)]
        public bool AutoExpandAllGroups
        {
            get { return Get("AutoExpandAllGroups", false); }
            set
            {
                Set("AutoExpandAllGroups", value);
                Owner.SetAllGroupsExpanded(value);
            }
        }
    }

    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class GridViewTextSettings : GridViewSettingsBase
    {
        internal GridViewTextSettings(ASPxGridView owner) : base(owner) { }

        // Shown above the grid, and as the heading of the PDF export.
        [NotifyParentProperty(true), DefaultValue("")]
        public string Title
        {
            get { return Get("Title", string.Empty); }
            set { Set("Title", value); }
        }
    }

    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class GridViewStyles : GridViewSettingsBase
    {
        internal GridViewStyles(ASPxGridView owner) : base(owner) { }

        // A style sheet linked into the page; "{0}" in the path becomes "GridView".
        [NotifyParentProperty(true), DefaultValue("")]
        public string CssFilePath
        {
            get { return Get("CssFilePath", string.Empty); }
            set { Set("CssFilePath", value); }
        }
    }

    public class ASPxGridViewTableRowEventArgs : EventArgs
    {
        private readonly GridRow row;

        internal ASPxGridViewTableRowEventArgs(GridRow row, TableRow tableRow)
        {
            this.row = row;
            Row = tableRow;
        }

        public GridViewRowType RowType { get { return row.RowType; } }

        public int VisibleIndex { get { return row.VisibleIndex; } }

        public TableRow Row { get; private set; }

        public object KeyValue { get { return row.KeyValue; } }

        public object GetValue(string fieldName)
        {
            return row.GetValue(fieldName);
        }
    }

    public delegate void ASPxGridViewTableRowEventHandler(object sender, ASPxGridViewTableRowEventArgs e);

    public class ASPxGridViewTableDataCellEventArgs : EventArgs
    {
        private readonly GridRow row;

        internal ASPxGridViewTableDataCellEventArgs(GridRow row, GridViewDataColumn column, TableCell cell)
        {
            this.row = row;
            DataColumn = column;
            Cell = cell;
        }

        public GridViewDataColumn DataColumn { get; private set; }

        public TableCell Cell { get; private set; }

        public int VisibleIndex { get { return row.VisibleIndex; } }

        public object KeyValue { get { return row.KeyValue; } }

        public object CellValue { get { return row.GetValue(DataColumn.FieldName); } }

        public object GetValue(string fieldName)
        {
            return row.GetValue(fieldName);
        }
    }

    public delegate void ASPxGridViewTableDataCellEventHandler(object sender, ASPxGridViewTableDataCellEventArgs e);

    public class ASPxGridViewCustomCallbackEventArgs : EventArgs
    {
        public ASPxGridViewCustomCallbackEventArgs(string parameters)
        {
            Parameters = parameters;
        }

        public string Parameters { get; private set; }
    }

    public delegate void ASPxGridViewCustomCallbackEventHandler(object sender, ASPxGridViewCustomCallbackEventArgs e);
}
