<%@ Page Language="C#" AutoEventWireup="true" Inherits="admintop" %>
