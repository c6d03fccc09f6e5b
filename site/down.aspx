<%@ Page Language="C#" AutoEventWireup="true" Inherits="down" %>
