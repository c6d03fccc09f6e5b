<%@ Page Language="C#" AutoEventWireup="true" Inherits="news" %>
