<%@ Page Language="C#" AutoEventWireup="true" Inherits="share" %>
