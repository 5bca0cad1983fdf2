// Stand-in for the DevExpress ASPxGridView web control: renders the bound rows as an HTML table with
// column captions, DataItemTemplates, grouping, paging, a selection check box column and a custom
// callback carried by a plain postback; only the members the site's pages use. Not the vendor's code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

namespace DevExpress.Web
{
    // One row of the grid's current layout: a group row or a data row.
    internal class GridRow
    {
        public GridViewRowType RowType;
        public int VisibleIndex;
        public DataRowView DataItem;
        public int DataRowIndex = -1;
        public object KeyValue;
        public string Key;
        public GridViewDataColumn GroupColumn;
        public object GroupValue;
        public string GroupKey;
        public int GroupLevel;
        public int GroupRowCount;
        public bool Expanded;

        public object GetValue(string fieldName)
        {
            if (string.IsNullOrEmpty(fieldName)) return null;
            if (DataItem != null)
                return DataItem.Row.Table.Columns.Contains(fieldName) ? DataItem[fieldName] : null;
            if (GroupColumn != null && GroupColumn.FieldName == fieldName) return GroupValue;
            return null;
        }
    }

    [ParseChildren(true), PersistChildren(false)]
    [ToolboxData("<{0}:ASPxGridView runat=\"server\"></{0}:ASPxGridView>")]
    public class ASPxGridView : WebControl, INamingContainer, IPostBackEventHandler, IPostBackDataHandler
    {
        private readonly GridViewColumnCollection columns;
        private readonly GridViewPagerSettings settingsPager;
        private readonly GridViewBehaviorSettings settingsBehavior;
        private readonly GridViewTextSettings settingsText;
        private readonly GridViewStyles styles;

        private object dataSource;
        private bool dataSourceAssigned;
        private bool boundThisRequest;
        private bool layoutDirty;
        private DataTable data;
        private string inlineCss;
        private Table table;
        private List<GridRow> layout;
        private readonly Dictionary<string, GridViewDataItemTemplateContainer> containers = new Dictionary<string, GridViewDataItemTemplateContainer>();
        private readonly List<KeyValuePair<TableCell, GridViewColumn>> headerCells = new List<KeyValuePair<TableCell, GridViewColumn>>();

        public ASPxGridView()
        {
            columns = new GridViewColumnCollection(this);
            settingsPager = new GridViewPagerSettings(this);
            settingsBehavior = new GridViewBehaviorSettings(this);
            settingsText = new GridViewTextSettings(this);
            styles = new GridViewStyles(this);
            Selection = new GridViewSelection(this);
        }

        internal StateBag State { get { return ViewState; } }

        protected override HtmlTextWriterTag TagKey { get { return HtmlTextWriterTag.Div; } }

        [PersistenceMode(PersistenceMode.InnerProperty), DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public GridViewColumnCollection Columns { get { return columns; } }

        [PersistenceMode(PersistenceMode.InnerProperty), DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public GridViewPagerSettings SettingsPager { get { return settingsPager; } }

        [PersistenceMode(PersistenceMode.InnerProperty), DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public GridViewBehaviorSettings SettingsBehavior { get { return settingsBehavior; } }

        [PersistenceMode(PersistenceMode.InnerProperty), DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public GridViewTextSettings SettingsText { get { return settingsText; } }

        [PersistenceMode(PersistenceMode.InnerProperty), DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public GridViewStyles Styles { get { return styles; } }

        [Browsable(false)]
        public GridViewSelection Selection { get; private set; }

        [DefaultValue("")]
        public string KeyFieldName
        {
            get { return (string)ViewState["KeyFieldName"] ?? string.Empty; }
            set { ViewState["KeyFieldName"] = value; LayoutChanged(); }
        }

        // Name of the client object (window[name]) with PerformCallback/ExpandAll/CollapseAll/GotoPage; ClientID when empty.
        [DefaultValue("")]
        public string ClientInstanceName
        {
            get { return (string)ViewState["ClientInstanceName"] ?? string.Empty; }
            set { ViewState["ClientInstanceName"] = value; }
        }

        // Makes one column per field of the data when no column is declared.
        [DefaultValue(true)]
        public bool AutoGenerateColumns
        {
            get { return (bool?)ViewState["AutoGenerateColumns"] ?? true; }
            set { ViewState["AutoGenerateColumns"] = value; }
        }

        [DefaultValue(0)]
        public int PageIndex
        {
            get { return (int?)ViewState["PageIndex"] ?? 0; }
            set { ViewState["PageIndex"] = Math.Max(0, value); LayoutChanged(); }
        }

        // A DataView.RowFilter expression applied to the bound rows.
        [DefaultValue("")]
        public string FilterExpression
        {
            get { return (string)ViewState["FilterExpression"] ?? string.Empty; }
            set { ViewState["FilterExpression"] = value; LayoutChanged(); }
        }

        // Keeps the rows whose visible columns contain this text (case-insensitive).
        [DefaultValue("")]
        public string SearchPanelFilter
        {
            get { return (string)ViewState["SearchPanelFilter"] ?? string.Empty; }
            set { ViewState["SearchPanelFilter"] = value; LayoutChanged(); }
        }

        [Browsable(false), DefaultValue(null)]
        public object DataSource
        {
            get { return dataSource; }
            set
            {
                dataSource = value;
                dataSourceAssigned = true;
                if (AutoGenerateColumns && columns.Count == 0)
                    GenerateColumns(ResolveSourceColumns(value));
            }
        }

        [DefaultValue("")]
        public string DataSourceID
        {
            get { return (string)ViewState["DataSourceID"] ?? string.Empty; }
            set
            {
                // Unhooking the data source control empties the grid until it is bound again.
                bool unhooked = string.IsNullOrEmpty(value) && DataSourceID.Length > 0 && !dataSourceAssigned;
                ViewState["DataSourceID"] = value;
                boundThisRequest = false;
                if (unhooked)
                {
                    data = null;
                    ViewState["Data"] = null;
                    Rebuild();
                }
            }
        }

        [DefaultValue("")]
        public string DataMember
        {
            get { return (string)ViewState["DataMember"] ?? string.Empty; }
            set { ViewState["DataMember"] = value; }
        }

        // Rows shown by the grid over all pages: group rows and the data rows of expanded groups.
        [Browsable(false)]
        public int VisibleRowCount
        {
            get { return Layout.Count; }
        }

        public event ASPxGridViewTableRowEventHandler HtmlRowCreated;
        public event ASPxGridViewTableDataCellEventHandler HtmlDataCellPrepared;
        public event ASPxGridViewCustomCallbackEventHandler CustomCallback;
        public event EventHandler PageIndexChanged;

        /// <summary>
        /// BeginUpdate and EndUpdate are empty here, so each change takes effect at once;
        /// DevExpress holds layout updates from BeginUpdate until EndUpdate.
        /// </summary>
        public void BeginUpdate() { }

        public void EndUpdate() { }

        // Clears the sorting, which in this grid is the grouping.
        public void ClearSort()
        {
            foreach (GridViewDataColumn column in DataColumns)
                column.GroupIndex = -1;
        }

        public int GroupBy(GridViewColumn column)
        {
            GridViewDataColumn dataColumn = column as GridViewDataColumn;
            if (dataColumn == null) return -1;
            if (dataColumn.GroupIndex < 0)
                dataColumn.GroupIndex = GroupColumns.Count;
            return dataColumn.GroupIndex;
        }

        public void ExpandAll()
        {
            SetAllGroupsExpanded(true);
        }

        public void CollapseAll()
        {
            SetAllGroupsExpanded(false);
        }

        public Control FindRowCellTemplateControl(int visibleIndex, GridViewDataColumn column, string id)
        {
            EnsureChildControls();
            foreach (KeyValuePair<string, GridViewDataItemTemplateContainer> entry in containers)
            {
                GridViewDataItemTemplateContainer container = entry.Value;
                if (container.VisibleIndex != visibleIndex) continue;
                if (column != null && container.Column != column) continue;
                Control found = container.FindControl(id);
                if (found != null) return found;
            }
            return null;
        }

        // The values of the given fields for each selected row: one value per row for one field, object[] for several.
        public List<object> GetSelectedFieldValues(params string[] fieldNames)
        {
            List<object> values = new List<object>();
            foreach (GridRow row in AllDataRows())
            {
                if (!Selection.IsKeySelected(row.Key)) continue;
                if (fieldNames.Length == 1)
                    values.Add(row.GetValue(fieldNames[0]));
                else
                    values.Add(fieldNames.Select(f => row.GetValue(f)).ToArray());
            }
            return values;
        }

        public override void DataBind()
        {
            OnDataBinding(EventArgs.Empty);
            data = ToTable(ResolveData());
            // The stub keeps the bound rows in view state, so a page that binds only on its first
            // load still shows rows after a postback. The DevExpress grid keeps no data in view
            // state and needs binding on each request.
            ViewState["Data"] = TableToXml(data);
            boundThisRequest = true;
            dataSourceAssigned = false;
            if (AutoGenerateColumns && columns.Count == 0 && data != null)
                GenerateColumns(data.Columns);
            Rebuild();
        }

        private void GenerateColumns(DataColumnCollection fields)
        {
            if (fields == null) return;
            foreach (DataColumn field in fields)
                columns.Add(new GridViewDataTextColumn { FieldName = field.ColumnName, AutoGenerated = true });
        }

        // The fields of a DataSet/DataTable/DataView source, so that auto-generated columns exist before binding.
        private DataColumnCollection ResolveSourceColumns(object source)
        {
            DataSet dataSet = source as DataSet;
            if (dataSet != null && dataSet.Tables.Count > 0)
                return (DataMember.Length > 0 && dataSet.Tables.Contains(DataMember) ? dataSet.Tables[DataMember] : dataSet.Tables[0]).Columns;
            if (source is DataTable) return ((DataTable)source).Columns;
            if (source is DataView) return ((DataView)source).Table.Columns;
            return null;
        }

        // ---- layout ----

        internal void LayoutChanged()
        {
            layout = null;
            layoutDirty = true;
        }

        internal void SetAllGroupsExpanded(bool expanded)
        {
            ViewState["GroupsExpanded"] = expanded;
            ViewState["ToggledGroups"] = null;
            LayoutChanged();
        }

        private IEnumerable<GridViewDataColumn> DataColumns
        {
            get { return columns.OfType<GridViewDataColumn>(); }
        }

        private List<GridViewDataColumn> GroupColumns
        {
            get
            {
                return DataColumns.Where(c => c.GroupIndex >= 0 && data != null && data.Columns.Contains(c.FieldName))
                    .OrderBy(c => c.GroupIndex).ToList();
            }
        }

        // Visible columns in display order; grouped columns show as group rows instead.
        internal List<GridViewColumn> DisplayColumns
        {
            get
            {
                List<GridViewColumn> list = new List<GridViewColumn>();
                for (int i = 0; i < columns.Count; i++)
                {
                    GridViewColumn column = columns[i];
                    GridViewDataColumn dataColumn = column as GridViewDataColumn;
                    if (!column.Visible) continue;
                    if (dataColumn != null && dataColumn.GroupIndex >= 0 && data != null && data.Columns.Contains(dataColumn.FieldName)) continue;
                    list.Add(column);
                }
                return list.Select((c, i) => new { c, order = c.VisibleIndex >= 0 ? c.VisibleIndex : columns.IndexOf(c), i })
                    .OrderBy(x => x.order).ThenBy(x => x.i).Select(x => x.c).ToList();
            }
        }

        private List<GridRow> Layout
        {
            get
            {
                if (layout == null) layout = BuildLayout(false);
                return layout;
            }
        }

        private string KeyOf(DataRow row, int index)
        {
            string keyField = KeyFieldName;
            if (keyField.Length > 0 && row.Table.Columns.Contains(keyField))
                return Convert.ToString(row[keyField], CultureInfo.InvariantCulture);
            return index.ToString(CultureInfo.InvariantCulture);
        }

        internal string KeyOfVisibleRow(int visibleIndex)
        {
            return visibleIndex >= 0 && visibleIndex < Layout.Count ? Layout[visibleIndex].Key : null;
        }

        private IEnumerable<GridRow> AllDataRows()
        {
            if (data == null) yield break;
            DataView view = new DataView(data);
            for (int i = 0; i < data.Rows.Count; i++)
                yield return MakeDataRow(view, i);
        }

        private GridRow MakeDataRow(DataView view, int index)
        {
            DataRow row = data.Rows[index];
            string keyField = KeyFieldName;
            return new GridRow
            {
                RowType = GridViewRowType.Data,
                DataItem = view[index],
                DataRowIndex = index,
                Key = KeyOf(row, index),
                KeyValue = keyField.Length > 0 && data.Columns.Contains(keyField) ? row[keyField] : index
            };
        }

        private List<int> FilteredRowIndexes()
        {
            List<int> indexes = new List<int>();
            if (data == null) return indexes;
            HashSet<DataRow> allowed = null;
            // FilterExpression goes to DataTable.Select, which uses ADO.NET expression syntax.
            // DevExpress reads the expression in its criteria language, so functions of that
            // language such as Contains() fail here.
            if (FilterExpression.Length > 0)
                allowed = new HashSet<DataRow>(data.Select(FilterExpression));
            string search = SearchPanelFilter;
            List<string> searchFields = DisplayColumns.OfType<GridViewDataColumn>()
                .Where(c => data.Columns.Contains(c.FieldName)).Select(c => c.FieldName).ToList();
            for (int i = 0; i < data.Rows.Count; i++)
            {
                DataRow row = data.Rows[i];
                if (allowed != null && !allowed.Contains(row)) continue;
                // The whole search text is matched as one substring of a formatted cell value; the
                // DevExpress search panel splits it into words.
                if (search.Length > 0 && !searchFields.Any(f => FormatValue(row[f]).IndexOf(search, StringComparison.OrdinalIgnoreCase) >= 0))
                    continue;
                indexes.Add(i);
            }
            return indexes;
        }

        // Group rows and data rows in display order; expandAll ignores collapsed groups (used by export).
        internal List<GridRow> BuildLayout(bool expandAll)
        {
            List<GridRow> result = new List<GridRow>();
            if (data == null) return result;
            DataView view = new DataView(data);
            List<int> indexes = FilteredRowIndexes();
            List<GridViewDataColumn> groups = GroupColumns;
            foreach (GridViewDataColumn group in Enumerable.Reverse(groups))
            {
                GridViewDataColumn g = group;
                indexes = indexes.OrderBy(i => data.Rows[i][g.FieldName], ValueComparer.Instance).ToList();
            }
            AddRows(result, view, indexes, groups, 0, string.Empty, expandAll);
            for (int i = 0; i < result.Count; i++)
                result[i].VisibleIndex = i;
            return result;
        }

        private void AddRows(List<GridRow> result, DataView view, List<int> indexes, List<GridViewDataColumn> groups, int level, string parentKey, bool expandAll)
        {
            if (level >= groups.Count)
            {
                foreach (int index in indexes)
                    result.Add(MakeDataRow(view, index));
                return;
            }
            GridViewDataColumn column = groups[level];
            int start = 0;
            while (start < indexes.Count)
            {
                object value = data.Rows[indexes[start]][column.FieldName];
                int end = start;
                while (end < indexes.Count && ValueComparer.Instance.Compare(data.Rows[indexes[end]][column.FieldName], value) == 0)
                    end++;
                string key = parentKey + "/" + column.FieldName + "=" + FormatValue(value);
                GridRow groupRow = new GridRow
                {
                    RowType = GridViewRowType.Group,
                    GroupColumn = column,
                    GroupValue = value,
                    GroupKey = key,
                    GroupLevel = level,
                    GroupRowCount = end - start,
                    Expanded = expandAll || IsGroupExpanded(key)
                };
                result.Add(groupRow);
                if (groupRow.Expanded)
                    AddRows(result, view, indexes.GetRange(start, end - start), groups, level + 1, key, expandAll);
                start = end;
            }
        }

        private bool IsGroupExpanded(string key)
        {
            bool expanded = (bool?)ViewState["GroupsExpanded"] ?? SettingsBehavior.AutoExpandAllGroups;
            string[] toggled = (string[])ViewState["ToggledGroups"];
            return toggled != null && toggled.Contains(key) ? !expanded : expanded;
        }

        private void ToggleGroup(string key)
        {
            List<string> toggled = ((string[])ViewState["ToggledGroups"] ?? new string[0]).ToList();
            if (!toggled.Remove(key)) toggled.Add(key);
            ViewState["ToggledGroups"] = toggled.ToArray();
            LayoutChanged();
        }

        private int PageCount
        {
            get
            {
                if (SettingsPager.Mode == GridViewPagerMode.ShowAllRecords) return 1;
                int size = Math.Max(1, SettingsPager.PageSize);
                return Math.Max(1, (Layout.Count + size - 1) / size);
            }
        }

        private IEnumerable<GridRow> PageRows()
        {
            if (SettingsPager.Mode == GridViewPagerMode.ShowAllRecords) return Layout;
            int size = Math.Max(1, SettingsPager.PageSize);
            int page = Math.Min(PageIndex, PageCount - 1);
            return Layout.Skip(page * size).Take(size);
        }

        // ---- control tree ----

        protected override void CreateChildControls()
        {
            ChildControlsCreated = true;
            Controls.Clear();
            containers.Clear();
            headerCells.Clear();
            table = null;
            if (data == null) return;
            layoutDirty = false;
            table = new Table { ID = "t", CellSpacing = 0, CssClass = "dxgvTable" };
            table.Attributes["border"] = "1";
            Controls.Add(table);
            List<GridViewColumn> display = DisplayColumns;
            List<GridViewDataColumn> groups = GroupColumns;

            TableRow header = new TableRow { CssClass = "dxgvHeaderRow" };
            table.Rows.Add(header);
            foreach (GridViewColumn column in display)
            {
                // Header cells get only the caption text, with no click-to-sort; the DevExpress
                // grid sorts on a header click by default.
                TableHeaderCell cell = new TableHeaderCell { CssClass = "dxgvHeader" };
                header.Cells.Add(cell);
                headerCells.Add(new KeyValuePair<TableCell, GridViewColumn>(cell, column));
            }
            OnHtmlRowCreated(new GridRow { RowType = GridViewRowType.Header, VisibleIndex = -1 }, header);

            foreach (GridRow row in PageRows())
            {
                TableRow tableRow = new TableRow();
                table.Rows.Add(tableRow);
                if (row.RowType == GridViewRowType.Group)
                    CreateGroupRow(row, tableRow, display.Count);
                else
                    CreateDataRow(row, tableRow, display);
                OnHtmlRowCreated(row, tableRow);
            }
            if (PageRows().Count() == 0)
            {
                // Set after the row joins the table, so that the view state of a row that stood there before does not win.
                TableRow empty = new TableRow();
                table.Rows.Add(empty);
                TableCell cell = new TableCell();
                empty.Cells.Add(cell);
                empty.CssClass = "dxgvEmptyDataRow";
                cell.ColumnSpan = Math.Max(1, display.Count);
                cell.Text = "No data to display";
            }
        }

        private void CreateGroupRow(GridRow row, TableRow tableRow, int columnCount)
        {
            tableRow.CssClass = "dxgvGroupRow";
            TableCell cell = new TableCell { ColumnSpan = Math.Max(1, columnCount) };
            cell.Style["padding-left"] = (4 + 16 * row.GroupLevel) + "px";
            string toggle = PostBackScript("GROUP:" + row.VisibleIndex);
            cell.Text = "<a href=\"javascript:void(0)\" class=\"dxgvGroupToggle\" onclick=\"" + HttpUtility.HtmlAttributeEncode(toggle) + "\">"
                + (row.Expanded ? "[-]" : "[+]") + "</a> "
                + HttpUtility.HtmlEncode(row.GroupColumn.HeaderText + ": " + FormatValue(row.GroupValue))
                + " (Count=" + row.GroupRowCount + ")";
            tableRow.Cells.Add(cell);
        }

        private void CreateDataRow(GridRow row, TableRow tableRow, List<GridViewColumn> display)
        {
            tableRow.CssClass = "dxgvDataRow";
            foreach (GridViewColumn column in display)
            {
                TableCell cell = new TableCell();
                tableRow.Cells.Add(cell);
                GridViewCommandColumn command = column as GridViewCommandColumn;
                GridViewDataColumn dataColumn = column as GridViewDataColumn;
                if (command != null)
                {
                    if (command.ShowSelectCheckbox)
                        cell.Controls.Add(new SelectCheckBox(this, row.Key));
                    continue;
                }
                if (dataColumn == null) continue;
                if (dataColumn.DataItemTemplate != null)
                {
                    GridViewDataItemTemplateContainer container = new GridViewDataItemTemplateContainer(row, dataColumn);
                    container.ID = "r" + row.VisibleIndex + "c" + columns.IndexOf(dataColumn);
                    cell.Controls.Add(container);
                    dataColumn.DataItemTemplate.InstantiateIn(container);
                    container.DataBind();
                    containers[container.ID] = container;
                }
                else
                {
                    cell.Text = HttpUtility.HtmlEncode(FormatValue(row.GetValue(dataColumn.FieldName)));
                }
                if (HtmlDataCellPrepared != null)
                    HtmlDataCellPrepared(this, new ASPxGridViewTableDataCellEventArgs(row, dataColumn, cell));
            }
        }

        private void OnHtmlRowCreated(GridRow row, TableRow tableRow)
        {
            if (HtmlRowCreated != null)
                HtmlRowCreated(this, new ASPxGridViewTableRowEventArgs(row, tableRow));
        }

        private void Rebuild()
        {
            LayoutChanged();
            ChildControlsCreated = true;
            CreateChildControls();
        }

        // ---- data ----

        private IEnumerable ResolveData()
        {
            object source = dataSource;
            if (DataSourceID.Length > 0)
            {
                Control control = NamingContainer != null ? NamingContainer.FindControl(DataSourceID) : null;
                if (control == null && Page != null) control = Page.FindControl(DataSourceID);
                IDataSource dataSourceControl = control as IDataSource;
                if (dataSourceControl == null)
                    throw new HttpException("ASPxGridView '" + ID + "': DataSourceID '" + DataSourceID + "' is not a data source control.");
                IEnumerable selected = null;
                dataSourceControl.GetView(DataMember).Select(DataSourceSelectArguments.Empty, result => selected = result);
                source = selected;
            }
            DataSet dataSet = source as DataSet;
            if (dataSet != null)
            {
                if (dataSet.Tables.Count == 0) return null;
                return DataMember.Length > 0 && dataSet.Tables.Contains(DataMember) ? dataSet.Tables[DataMember].DefaultView : dataSet.Tables[0].DefaultView;
            }
            IListSource listSource = source as IListSource;
            if (listSource != null) return listSource.GetList();
            return source as IEnumerable;
        }

        // A copy of the bound rows (in their bound order) that the grid keeps in view state.
        private static DataTable ToTable(IEnumerable source)
        {
            if (source == null) return null;
            DataView view = source as DataView;
            if (view != null) return view.ToTable();
            DataTable result = new DataTable("Rows");
            PropertyDescriptorCollection properties = null;
            foreach (object item in source)
            {
                if (properties == null)
                {
                    properties = item is ICustomTypeDescriptor ? ((ICustomTypeDescriptor)item).GetProperties() : TypeDescriptor.GetProperties(item);
                    foreach (PropertyDescriptor property in properties)
                    {
                        Type type = Nullable.GetUnderlyingType(property.PropertyType) ?? property.PropertyType;
                        // Values of other property types become strings, so a DataItemTemplate or
                        // event handler sees text where DevExpress would give the bound object.
                        if (!type.IsPrimitive && type != typeof(string) && type != typeof(decimal) && type != typeof(DateTime) && type != typeof(TimeSpan) && type != typeof(Guid))
                            type = typeof(string);
                        result.Columns.Add(property.Name, type);
                    }
                }
                DataRow row = result.NewRow();
                foreach (PropertyDescriptor property in properties)
                {
                    object value = property.GetValue(item);
                    row[property.Name] = value == null ? DBNull.Value : result.Columns[property.Name].DataType == typeof(string) ? Convert.ToString(value) : value;
                }
                result.Rows.Add(row);
            }
            return result;
        }

        // The bound rows travel in view state as DataSet XML with its schema.
        private static string TableToXml(DataTable table)
        {
            if (table == null) return null;
            if (string.IsNullOrEmpty(table.TableName)) table.TableName = "Rows";
            using (System.IO.StringWriter writer = new System.IO.StringWriter(CultureInfo.InvariantCulture))
            {
                table.WriteXml(writer, XmlWriteMode.WriteSchema);
                return writer.ToString();
            }
        }

        private static DataTable TableFromXml(string xml)
        {
            if (xml == null) return null;
            DataTable table = new DataTable();
            using (System.IO.StringReader reader = new System.IO.StringReader(xml))
                table.ReadXml(reader);
            return table;
        }

        internal static string FormatValue(object value)
        {
            if (value == null || value == DBNull.Value) return string.Empty;
            return Convert.ToString(value, CultureInfo.CurrentCulture);
        }

        private void EnsureBound()
        {
            if (boundThisRequest) return;
            if (DataSourceID.Length > 0 || dataSourceAssigned)
                DataBind();
        }

        // The rows the exporter writes: all pages, all groups expanded, optionally only the selected data rows.
        internal List<GridRow> GetExportRows(bool selectedOnly)
        {
            EnsureBound();
            List<GridRow> rows = BuildLayout(true);
            if (!selectedOnly) return rows;
            return rows.Where(r => r.RowType == GridViewRowType.Group || Selection.IsKeySelected(r.Key)).ToList();
        }

        internal List<GridViewDataColumn> GroupColumnsForExport
        {
            get { return GroupColumns; }
        }

        // ---- page life cycle, state, postback ----

        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);
            if (Page != null) Page.RegisterRequiresPostBack(this);
        }

        protected override void OnPreRender(EventArgs e)
        {
            EnsureBound();
            if (layoutDirty && ChildControlsCreated) Rebuild();
            base.OnPreRender(e);
            if (Page == null) return;
            Page.RegisterRequiresPostBack(this);
            Page.ClientScript.GetPostBackEventReference(this, string.Empty);
            string css = Styles.CssFilePath;
            if (css.Length > 0)
            {
                string href = ResolveUrl(string.Format(css, "GridView"));
                if (Page.Header != null)
                {
                    HtmlLink link = new HtmlLink { Href = href };
                    link.Attributes["rel"] = "stylesheet";
                    link.Attributes["type"] = "text/css";
                    Page.Header.Controls.Add(link);
                }
                else
                {
                    inlineCss = href;
                }
            }
        }

        protected override void LoadViewState(object savedState)
        {
            Pair pair = savedState as Pair;
            if (pair == null) { base.LoadViewState(savedState); return; }
            base.LoadViewState(pair.First);
            object[] states = (object[])pair.Second;
            for (int i = 0; i < states.Length; i++)
            {
                object[] s = (object[])states[i];
                if (i >= columns.Count)
                {
                    if (!(bool)s[5]) break;
                    columns.Add(new GridViewDataTextColumn { FieldName = (string)s[0], AutoGenerated = true });
                }
                GridViewColumn column = columns[i];
                column.Caption = (string)s[1];
                column.Visible = (bool)s[2];
                column.VisibleIndex = (int)s[3];
                GridViewDataColumn dataColumn = column as GridViewDataColumn;
                if (dataColumn != null) dataColumn.GroupIndex = (int)s[4];
            }
            data = TableFromXml((string)ViewState["Data"]);
            LayoutChanged();
        }

        protected override object SaveViewState()
        {
            object[] states = new object[columns.Count];
            for (int i = 0; i < columns.Count; i++)
            {
                GridViewColumn c = columns[i];
                GridViewDataColumn d = c as GridViewDataColumn;
                states[i] = new object[] { d != null ? d.FieldName : string.Empty, c.Caption, c.Visible, c.VisibleIndex, d != null ? d.GroupIndex : -1, c.AutoGenerated };
            }
            return new Pair(base.SaveViewState(), states);
        }

        bool IPostBackDataHandler.LoadPostData(string postDataKey, System.Collections.Specialized.NameValueCollection postCollection)
        {
            string[] pageKeys = postCollection.GetValues(UniqueID + "$pk");
            if (pageKeys == null) return false;
            string[] checkedKeys = postCollection.GetValues(UniqueID + "$sel") ?? new string[0];
            HashSet<string> selected = new HashSet<string>(Selection.Keys);
            selected.ExceptWith(pageKeys);
            selected.UnionWith(checkedKeys);
            Selection.Keys = selected.ToArray();
            return false;
        }

        void IPostBackDataHandler.RaisePostDataChangedEvent() { }

        // Arguments: "CB:<parameter>" raises CustomCallback, "PAGE:<n>" goes to page n,
        // "GROUP:<visibleIndex>" expands/collapses a group row, "EXPANDALL", "COLLAPSEALL".
        void IPostBackEventHandler.RaisePostBackEvent(string eventArgument)
        {
            string argument = eventArgument ?? string.Empty;
            if (argument.StartsWith("CB:", StringComparison.Ordinal))
            {
                if (CustomCallback != null)
                    CustomCallback(this, new ASPxGridViewCustomCallbackEventArgs(argument.Substring(3)));
            }
            else if (argument.StartsWith("PAGE:", StringComparison.Ordinal))
            {
                PageIndex = int.Parse(argument.Substring(5), CultureInfo.InvariantCulture);
                if (PageIndexChanged != null) PageIndexChanged(this, EventArgs.Empty);
            }
            else if (argument.StartsWith("GROUP:", StringComparison.Ordinal))
            {
                int index = int.Parse(argument.Substring(6), CultureInfo.InvariantCulture);
                if (index >= 0 && index < Layout.Count && Layout[index].RowType == GridViewRowType.Group)
                    ToggleGroup(Layout[index].GroupKey);
            }
            else if (argument == "EXPANDALL") ExpandAll();
            else if (argument == "COLLAPSEALL") CollapseAll();
        }

        private string PostBackScript(string argument)
        {
            return "__doPostBack('" + HttpUtility.JavaScriptStringEncode(UniqueID) + "','" + HttpUtility.JavaScriptStringEncode(argument) + "')";
        }

        // ---- rendering ----

        protected override void AddAttributesToRender(HtmlTextWriter writer)
        {
            if (string.IsNullOrEmpty(CssClass)) writer.AddAttribute(HtmlTextWriterAttribute.Class, "dxgvControl");
            base.AddAttributesToRender(writer);
        }

        protected override void RenderContents(HtmlTextWriter writer)
        {
            if (inlineCss != null)
                writer.Write("<link rel=\"stylesheet\" type=\"text/css\" href=\"" + HttpUtility.HtmlAttributeEncode(inlineCss) + "\" />");
            // The title shows whenever Title is set; DevExpress shows it only when
            // Settings.ShowTitlePanel is true.
            if (SettingsText.Title.Length > 0)
                writer.Write("<div class=\"dxgvTitlePanel\">" + HttpUtility.HtmlEncode(SettingsText.Title) + "</div>");
            foreach (KeyValuePair<TableCell, GridViewColumn> header in headerCells)
            {
                if (header.Key.HasControls()) continue;
                header.Key.Text = HttpUtility.HtmlEncode(header.Value.HeaderText);
            }
            if (table != null)
                table.RenderControl(writer);
            else
                writer.Write("<div class=\"dxgvEmptyDataRow\">No data to display</div>");
            RenderPager(writer);
            string clientName = ClientInstanceName.Length > 0 ? ClientInstanceName : ClientID;
            string uid = HttpUtility.JavaScriptStringEncode(UniqueID);
            // The client object has only these four methods, and each one does a full postback.
            // The DevExpress client grid has a larger API and sends page and group requests as
            // callbacks without reloading the page.
            writer.Write("<script type=\"text/javascript\">window['" + HttpUtility.JavaScriptStringEncode(clientName) + "']={"
                + "PerformCallback:function(p){__doPostBack('" + uid + "','CB:'+(p==null?'':p));},"
                + "ExpandAll:function(){__doPostBack('" + uid + "','EXPANDALL');},"
                + "CollapseAll:function(){__doPostBack('" + uid + "','COLLAPSEALL');},"
                + "GotoPage:function(n){__doPostBack('" + uid + "','PAGE:'+n);}};</script>");
        }

        private void RenderPager(HtmlTextWriter writer)
        {
            int count = PageCount;
            if (count <= 1) return;
            int current = Math.Min(PageIndex, count - 1);
            StringBuilder html = new StringBuilder("<div class=\"dxgvPagerBottomPanel\">");
            if (current > 0) html.Append(PagerLink(current - 1, "&lt; Prev"));
            // Every page gets a numbered link; DevExpress shows a limited run of numbered buttons
            // (NumericButtonCount) when there are many pages.
            for (int i = 0; i < count; i++)
            {
                if (i == current) html.Append("<b class=\"dxp-current\">").Append(i + 1).Append("</b> ");
                else html.Append(PagerLink(i, (i + 1).ToString(CultureInfo.InvariantCulture)));
            }
            if (current < count - 1) html.Append(PagerLink(current + 1, "Next &gt;"));
            html.Append("</div>");
            writer.Write(html.ToString());
        }

        private string PagerLink(int page, string text)
        {
            return "<a href=\"javascript:void(0)\" class=\"dxp-num\" onclick=\"" + HttpUtility.HtmlAttributeEncode(PostBackScript("PAGE:" + page)) + "\">" + text + "</a> ";
        }
    }

    // The check box of a data row; renders the selection as it is at render time.
    internal class SelectCheckBox : Control
    {
        private readonly ASPxGridView grid;
        private readonly string key;

        public SelectCheckBox(ASPxGridView grid, string key)
        {
            this.grid = grid;
            this.key = key;
            EnableViewState = false;
        }

        protected override void Render(HtmlTextWriter writer)
        {
            string name = grid.UniqueID;
            writer.Write("<input type=\"checkbox\" class=\"dxgvSelectCheckbox\" name=\"" + name + "$sel\" value=\"" + HttpUtility.HtmlAttributeEncode(key) + "\""
                + (grid.Selection.IsKeySelected(key) ? " checked=\"checked\"" : string.Empty) + " />"
                + "<input type=\"hidden\" name=\"" + name + "$pk\" value=\"" + HttpUtility.HtmlAttributeEncode(key) + "\" />");
        }
    }

    // Selected rows, kept as key strings (KeyFieldName values, or row numbers without a key field).
    public class GridViewSelection
    {
        private readonly ASPxGridView grid;

        internal GridViewSelection(ASPxGridView grid)
        {
            this.grid = grid;
        }

        internal string[] Keys
        {
            get { return (string[])grid.State["SelectedKeys"] ?? new string[0]; }
            set { grid.State["SelectedKeys"] = value; }
        }

        internal bool IsKeySelected(string key)
        {
            return key != null && Keys.Contains(key);
        }

        public int Count { get { return Keys.Length; } }

        public bool IsRowSelected(int visibleIndex)
        {
            return IsKeySelected(grid.KeyOfVisibleRow(visibleIndex));
        }

        public void SelectRow(int visibleIndex)
        {
            string key = grid.KeyOfVisibleRow(visibleIndex);
            if (key != null && !IsKeySelected(key)) Keys = Keys.Concat(new[] { key }).ToArray();
        }

        public void UnselectAll()
        {
            Keys = new string[0];
        }
    }

    internal class ValueComparer : IComparer<object>
    {
        public static readonly ValueComparer Instance = new ValueComparer();

        public int Compare(object x, object y)
        {
            bool xNull = x == null || x == DBNull.Value, yNull = y == null || y == DBNull.Value;
            if (xNull || yNull) return xNull == yNull ? 0 : xNull ? -1 : 1;
            if (x.GetType() == y.GetType() && x is IComparable) return ((IComparable)x).CompareTo(y);
            return string.Compare(Convert.ToString(x, CultureInfo.InvariantCulture), Convert.ToString(y, CultureInfo.InvariantCulture), StringComparison.Ordinal);
        }
    }
}
