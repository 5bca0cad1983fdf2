<%@ Page Language="C#" AutoEventWireup="true" CodeFile="AjaxShiftAllocation.aspx.cs" Inherits="Transactions_AjaxShiftAllocation" %>
