<%@ Page Language="C#" Inherits="Business.VerifyImagePage" %>
