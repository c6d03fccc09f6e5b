<%@ Page Language="C#" AutoEventWireup="true" Inherits="user_login" %>
