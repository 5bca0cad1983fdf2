<%@ Page Language="C#" AutoEventWireup="true" CodeFile="NumberofRemainingHoursCount.aspx.cs" Inherits="Transactions_NumberofRemainingHoursCount" %>
