<%@ Page Language="C#" AutoEventWireup="true" Inherits="job" %>
