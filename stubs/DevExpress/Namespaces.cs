// Stand-in for the DevExpress namespaces that a page imports but takes no type from
// (TA_UI_Transactions_PermissionBulkSanction_Angler: DevExpress.Data, DevExpress.Data.Filtering,
// DevExpress.Data.Linq, DevExpress.Data.Linq.Helpers, DevExpress.Web.Data). A `using` needs the
// namespace to hold a public type, so each holds one empty marker class. Not the vendor's code.
namespace DevExpress.Data { public static class DataNamespaceMarker { } }
namespace DevExpress.Data.Filtering { public static class FilteringNamespaceMarker { } }
namespace DevExpress.Data.Linq { public static class LinqNamespaceMarker { } }
namespace DevExpress.Data.Linq.Helpers { public static class LinqHelpersNamespaceMarker { } }
namespace DevExpress.Web.Data { public static class WebDataNamespaceMarker { } }
