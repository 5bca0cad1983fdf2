<%@ Page Language="C#" AutoEventWireup="true" CodeFile="AjaxShiftExchange.aspx.cs" Inherits="Transactions_AjaxShiftExchange" %>
