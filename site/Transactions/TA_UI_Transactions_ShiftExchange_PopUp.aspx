<%@ Page Language="C#" AutoEventWireup="true" CodeFile="TA_UI_Transactions_ShiftExchange_PopUp.aspx.cs" Inherits="Transactions_AjaxShiftExchangePopUp" %>
