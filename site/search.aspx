<%@ Page Language="C#" AutoEventWireup="true" Inherits="search" %>
