<%@ Page Language="C#" AutoEventWireup="true" CodeFile="TA_UI_Transaction_EmpShiftSingle.aspx.cs" Inherits="Transactions_EmpShiftSingle" %>
