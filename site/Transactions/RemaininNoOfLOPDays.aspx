<%@ Page Language="C#" AutoEventWireup="true" CodeFile="RemaininNoOfLOPDays.aspx.cs" Inherits="Transactions_AjaxRemainingNoOfLOPDays" %>
