<%@ Page Language="C#" AutoEventWireup="true" Inherits="leaveword" %>
