<%@ Page Language="C#" AutoEventWireup="true" CodeFile="AjaxRemainingNoOfLeaves.aspx.cs" Inherits="Transactions_AjaxRemainingNoOfLeaves" %>
