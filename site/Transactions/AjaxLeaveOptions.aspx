<%@ Page Language="C#" AutoEventWireup="true" CodeFile="AjaxLeaveOptions.aspx.cs" Inherits="Transactions_AjaxLeaveOptions" %>
