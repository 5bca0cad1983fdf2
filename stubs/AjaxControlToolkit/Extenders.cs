// Stand-in for the AjaxControlToolkit extenders the pages declare (ModalPopupExtender, AutoCompleteExtender):
// plain controls that render a small script of their own; no ScriptManager needed. Not the toolkit's code.
using System;
using System.ComponentModel;
using System.Web;
using System.Web.UI;

namespace AjaxControlToolkit
{
    public abstract class ExtenderControlBase : Control
    {
        [DefaultValue("")]
        public string TargetControlID { get; set; }

        // Name of the client object (window[name]); ClientID when empty.
        [DefaultValue("")]
        public string BehaviorID { get; set; }

        protected string ClientName
        {
            get { return string.IsNullOrEmpty(BehaviorID) ? ClientID : BehaviorID; }
        }

        // The ClientID of a control named by ID, looked up from this control's naming container.
        protected string ClientIdOf(string id)
        {
            if (string.IsNullOrEmpty(id)) return string.Empty;
            Control control = NamingContainer != null ? NamingContainer.FindControl(id) : null;
            if (control == null && Page != null) control = Page.FindControl(id);
            return control != null ? control.ClientID : id;
        }

        protected static string Js(string text)
        {
            return "'" + HttpUtility.JavaScriptStringEncode(text ?? string.Empty) + "'";
        }
    }

    // Hides the popup panel; clicking the target (or calling window[BehaviorID].show()) shows it over a
    // full-page background of BackgroundCssClass; OkControlID/CancelControlID and hide() close it.
    public class ModalPopupExtender : ExtenderControlBase
    {
        private bool showOnLoad;

        [DefaultValue("")]
        public string PopupControlID { get; set; }

        [DefaultValue("")]
        public string BackgroundCssClass { get; set; }

        [DefaultValue("")]
        public string OkControlID { get; set; }

        [DefaultValue("")]
        public string CancelControlID { get; set; }

        /// <summary>
        /// DropShadow is never read in this stub; in the toolkit, true draws a shadow under the
        /// popup.
        /// </summary>
        [DefaultValue(false)]
        public bool DropShadow { get; set; }

        public void Show()
        {
            showOnLoad = true;
        }

        public void Hide()
        {
            showOnLoad = false;
        }

        protected override void Render(HtmlTextWriter writer)
        {
            // Clicks on the target are not cancelled here, so a submit button used as target still
            // posts back; the toolkit's behavior cancels the target's click after showing the
            // popup.
            writer.Write("<script type=\"text/javascript\">(function(){"
                + "var p=document.getElementById(" + Js(ClientIdOf(PopupControlID)) + "),bg=null;"
                + "if(p)p.style.display='none';"
                + "var b={show:function(){if(!p)return;bg=document.createElement('div');bg.className=" + Js(BackgroundCssClass) + ";"
                + "bg.style.cssText='position:fixed;left:0;top:0;width:100%;height:100%;z-index:10000';document.body.appendChild(bg);"
                + "p.style.position='fixed';p.style.zIndex='10001';p.style.left='50%';p.style.top='50%';p.style.transform='translate(-50%,-50%)';p.style.display='';},"
                + "hide:function(){if(p)p.style.display='none';if(bg&&bg.parentNode)bg.parentNode.removeChild(bg);bg=null;}};"
                + "window[" + Js(ClientName) + "]=b;"
                + "function on(id,f){var e=document.getElementById(id);if(e)e.addEventListener('click',function(ev){f();if(id!==" + Js(ClientIdOf(TargetControlID)) + ")ev.preventDefault();});}"
                + "on(" + Js(ClientIdOf(TargetControlID)) + ",b.show);on(" + Js(ClientIdOf(OkControlID)) + ",b.hide);on(" + Js(ClientIdOf(CancelControlID)) + ",b.hide);"
                + (showOnLoad ? "b.show();" : string.Empty)
                + "})();</script>");
        }
    }

    // Suggests completions for the target text box: POSTs {"prefixText":..,"count":..[,"contextKey":..]} as JSON
    // to ServicePath/ServiceMethod (an ASMX or page [WebMethod]) and lists the strings of the answer ({"d":[..]}).
    public class AutoCompleteExtender : ExtenderControlBase
    {
        public AutoCompleteExtender()
        {
            MinimumPrefixLength = 3;
            CompletionSetCount = 10;
            CompletionInterval = 1000;
        }

        [DefaultValue("")]
        public string ServicePath { get; set; }

        [DefaultValue("")]
        public string ServiceMethod { get; set; }

        [DefaultValue(3)]
        public int MinimumPrefixLength { get; set; }

        [DefaultValue(10)]
        public int CompletionSetCount { get; set; }

        // Milliseconds after the last key stroke before asking.
        [DefaultValue(1000)]
        public int CompletionInterval { get; set; }

        /// <summary>
        /// EnableCaching is never read: each pause sends a new request, while the toolkit keeps
        /// answers per prefix when it is true.
        /// </summary>
        [DefaultValue(false)]
        public bool EnableCaching { get; set; }

        [DefaultValue(false)]
        public bool FirstRowSelected { get; set; }

        [DefaultValue("")]
        public string CompletionListCssClass { get; set; }

        [DefaultValue("")]
        public string CompletionListItemCssClass { get; set; }

        [DefaultValue("")]
        public string CompletionListHighlightedItemCssClass { get; set; }

        [DefaultValue(false)]
        public bool UseContextKey { get; set; }

        [DefaultValue("")]
        public string ContextKey { get; set; }

        protected override void Render(HtmlTextWriter writer)
        {
            string url = string.IsNullOrEmpty(ServicePath) ? Page.Request.Path : ResolveUrl(ServicePath);
            // The list reacts only to the mouse; the toolkit also moves through items with the
            // arrow keys and picks one with Enter.
            writer.Write("<script type=\"text/javascript\">(function(){"
                + "var t=document.getElementById(" + Js(ClientIdOf(TargetControlID)) + ");if(!t)return;t.setAttribute('autocomplete','off');"
                + "var l=document.createElement('ul');l.className=" + Js(CompletionListCssClass) + ";"
                + "l.style.cssText='position:absolute;z-index:10002;list-style:none;margin:0;padding:0;background:#fff;border:1px solid #999;display:none';"
                + "document.body.appendChild(l);var timer=null;"
                + "function pick(v){t.value=v;l.style.display='none';}"
                + "function fill(items){l.innerHTML='';if(!items||!items.length){l.style.display='none';return;}"
                + "items.forEach(function(v,i){var li=document.createElement('li');li.textContent=v;li.className=(" + (FirstRowSelected ? "i===0" : "false") + ")?" + Js(CompletionListHighlightedItemCssClass) + ":" + Js(CompletionListItemCssClass) + ";"
                + "li.style.cursor='pointer';li.onmousedown=function(){pick(v);};l.appendChild(li);});"
                + "var r=t.getBoundingClientRect();l.style.left=(r.left+window.pageXOffset)+'px';l.style.top=(r.bottom+window.pageYOffset)+'px';l.style.minWidth=r.width+'px';l.style.display='';}"
                + "function ask(){var v=t.value;if(v.length<" + MinimumPrefixLength + "){fill([]);return;}"
                + "var x=new XMLHttpRequest();x.open('POST'," + Js(url + "/" + ServiceMethod) + ",true);x.setRequestHeader('Content-Type','application/json; charset=utf-8');"
                + "x.onload=function(){try{var d=JSON.parse(x.responseText);fill(d.d||d);}catch(e){fill([]);}};"
                + "x.send(JSON.stringify({prefixText:v,count:" + CompletionSetCount + (UseContextKey ? ",contextKey:" + Js(ContextKey) : string.Empty) + "}));}"
                + "t.addEventListener('input',function(){clearTimeout(timer);timer=setTimeout(ask," + CompletionInterval + ");});"
                + "t.addEventListener('blur',function(){setTimeout(function(){l.style.display='none';},200);});"
                + "})();</script>");
        }
    }
}
