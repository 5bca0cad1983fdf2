<%@ Page Language="C#" AutoEventWireup="true" CodeFile="AjaxEmployeeForLeaveApplication.aspx.cs" Inherits="Transactions_AjaxEmployeeForLeaveApplication" %>
