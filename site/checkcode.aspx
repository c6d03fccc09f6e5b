<%@ Page Language="C#" AutoEventWireup="false" Inherits="checkcode" %>
