<%@ Page Language="C#" AutoEventWireup="true" Inherits="placard" %>
